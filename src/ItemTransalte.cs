/*
 * At Start, replaces this object's text, font, sprite or texture with the translated values set in
 * the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTransalte : MonoBehaviour
{    
    public string transstr;
    public Sprite trancsprite;
    private void Start()//找组件
    {
        // Swapping happens only when language type 1 and isChinese disagree, e.g. type 1 with
        // isChinese false, or any other type with isChinese true.
        if(LanguageManager.getLanguageType() != 1 && !LanguageManager._instance.isChinese)//英文情况下 或者检测有isChinese则不切换
        {
            return;
        }
        if (LanguageManager.getLanguageType() == 1 && LanguageManager._instance.isChinese)
        {
            return;
        }

        if(gameObject.GetComponent<Text>())
        {
            Text t = gameObject.GetComponent<Text>();
            // The font changes only when LanguageManager has a font set and it differs from the
            // current one.
            if(t.font!=LanguageManager._instance.font&&LanguageManager._instance.font)
            {
                t.font= LanguageManager._instance.font;
            }
            t.text = transstr;

        }
        // Image and RawImage are updated only when trancsprite is set; a RawImage gets that
        // sprite's whole texture.
        if (gameObject.GetComponent<Image>()&&trancsprite)
        {
           
            gameObject.GetComponent<Image>().sprite = trancsprite;
         
        }
        if (gameObject.GetComponent<RawImage>() && trancsprite)
        {            
            gameObject.GetComponent<RawImage>().texture = trancsprite.texture;
        }
    }
}
