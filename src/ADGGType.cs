/*
 * Hides its own game object 0.01 seconds after each enable when ADManager.ggtype is 0, which turns
 * ads off.
 */
using UnityEngine;

public class ADGGType : MonoBehaviour
{
    void Awake()
    {
        
    }
    void Start()
    {
        
    }

    void Update()
    {
        
    }
    private void OnEnable()
    {
        Invoke("iv",0.01f);
    }
    void iv()
    {
        if(ADManager._instance.ggtype==0)
        {
            gameObject.SetActive(false);//不显示图片了
        }
    }
}
