using UnityEngine;

/// <summary>
/// A gate on the track. Player applies it once and then marks it and its other_collider spent.
/// </summary>
public class OperationType : MonoBehaviour
{
    public type_operation type;
    public int number;
    public bool active = true;
    public OperationType other_collider;

    void Start()
    {
        // A random gate becomes a tr or an fls gate, with even odds.
        if (type == type_operation.random)
        {
            type = Random.Range(0, 2) == 0 ? type_operation.tr : type_operation.fls;
        }
    }
}
