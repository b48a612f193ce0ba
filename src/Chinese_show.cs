/*
 * Shows or hides its own game object by language at Start and on every enable. A chinese_show
 * object stays visible only when LanguageManager.getLanguageType() returns 1, and an english_show
 * object only when it returns anything else.
 */
using UnityEngine;
using UnityEngine.UI;
public class Chinese_show : MonoBehaviour
{
   
    public enum showType
    {
        chinese_show,english_show
    }
    public showType chinaShow=showType.chinese_show;
    void Start()
    {
        showorhide();
    }

    void  OnEnable(){
        showorhide();
    }

    //显示控件物体
    public void showorhide()
    {
        if (chinaShow == showType.chinese_show)
        {
            if (LanguageManager.getLanguageType() == 1)
            {
                gameObject.SetActive(true);//显示图片了
            }
            else
            {
                gameObject.SetActive(false);//不显示图片了
            }


        }
        if (chinaShow == showType.english_show)
        {
            if (LanguageManager.getLanguageType() != 1)
            {
                gameObject.SetActive(true);//显示图片了
            }
            else
            {
                gameObject.SetActive(false);//不显示图片了
            }


        }

    }


    

}
