using UnityEngine;

/// <summary>
/// A pickup on the track; its type says what it adds to the Player's counter.
/// </summary>
public class Coins : MonoBehaviour
{
    public coin_type type;
}
