/*
 * Hides its own game object two seconds after Start, using Invoke.
 */
using UnityEngine;

public class loadingEnable : MonoBehaviour
{
    void Start()
    {
        Invoke("dispear", 2);
    }
    void dispear()
    {
        gameObject.SetActive(false);
    }
}
