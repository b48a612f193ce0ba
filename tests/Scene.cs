using com.game.common;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh world holding the example's scene, not yet loaded: the first Host.Frame
/// loads it, so a test may change the scene before that.
/// </summary>
public abstract class Scene
{
    protected readonly Player player;

    protected Scene()
    {
        Host.Clear();
        UnityMainActivity.ggtype = 1;
        Application.systemLanguage = SystemLanguage.English;
        player = Program.Build();
    }
}
