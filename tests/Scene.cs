using System;
using System.IO;
using System.Text.RegularExpressions;
using com.game.common;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh world holding the example's scene, not yet loaded: the first Host.Frame
/// loads it, so a test may change the scene before that. What is printed is kept in log.
/// </summary>
public abstract class Scene
{
    protected readonly Player player;
    protected readonly StringWriter log = new StringWriter();

    protected Scene()
    {
        Host.Clear();
        Console.SetOut(log);
        UnityMainActivity.ggtype = 1;
        Application.systemLanguage = SystemLanguage.English;
        player = Program.Build();
    }

    protected static ADManager ads => GameObject.Find("ADManager").GetComponent<ADManager>();
    protected static UiManager ui => UiManager.instance;

    /// <summary>How many times the Android side was asked to show this.</summary>
    protected int Shown(string what) => Regex.Matches(log.ToString(), "^\\[android\\] " + Regex.Escape(what) + "\\r?$", RegexOptions.Multiline).Count;

    /// <summary>A trigger on the runner; it touches it on the next physics step.</summary>
    protected GameObject Touch(string tag)
    {
        GameObject g = new GameObject(tag) { tag = tag };
        g.transform.position = player.transform.position;
        g.AddComponent<BoxCollider>().isTrigger = true;
        return g;
    }

    protected OperationType Gate(type_operation type, int number)
    {
        OperationType gate = Touch("opera").AddComponent<OperationType>();
        gate.type = type;
        gate.number = number;
        return gate;
    }

    /// <summary>Reaches the finish with this counter and continues.</summary>
    protected void Finish(float counter)
    {
        Host.Frame();
        player.counter = counter;
        Touch("finish");
        Host.Frame();
        ui.tip_continue();
        Host.Play(1.1f);
    }
}
