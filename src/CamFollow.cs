using UnityEngine;

/// <summary>
/// Follows the target at its start offset while is_active; once is_final it takes the final view.
/// </summary>
public class CamFollow : MonoBehaviour
{
    public bool is_active = true;
    public bool is_final;
    public Transform target;
    public Transform final_pos;
    Vector3 offset;

    void Start()
    {
        offset = transform.position - target.position;
    }
    void LateUpdate()
    {
        if (is_active)
        {
            transform.position = target.position + offset;
        }
        if (is_final)
        {
            transform.position = final_pos.position;
            transform.rotation = final_pos.rotation;
        }
    }
}
