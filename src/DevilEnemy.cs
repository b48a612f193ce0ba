using UnityEngine;

/// <summary>
/// An enemy that ends the run while active, playing its attack animation.
/// </summary>
public class DevilEnemy : MonoBehaviour
{
    public bool active;
    public Animator anim;
}
