/*
 * Counts enables of all instances in one static counter and requests an insert, at once or after
 * 0.01 seconds, once that count reaches ADManager.startAdtime.
 */
using UnityEngine;

public class InertEnable : MonoBehaviour
{
   public bool isdelay;
    static int intime;
    private void OnEnable()
    {
        intime++;
        if(isdelay)
        {

        Invoke("iv", 0.01f);
        }
        else
        {
            iv();
        }
    }
    void iv()
    {
        print(gameObject.name+ "==onenable"+ intime);
        if(intime>=ADManager._instance.startAdtime)
        ADManager._instance.showInsert();
    }
}
