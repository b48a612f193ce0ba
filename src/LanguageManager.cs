using UnityEngine;

/// <summary>
/// Holds the scene's own language and the translation font; with printTextArrr set it exports the
/// UI strings under it through FileManager.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public static LanguageManager _instance;
    public bool isChinese;
    public Font font;
    public bool printTextArrr;

    void Awake()
    {
        _instance = this;
    }
    void Start()
    {
        if (printTextArrr)
        {
            FileManager.addRootText(gameObject);
            FileManager.partText(gameObject);
        }
    }
    /// <summary>
    /// 1 for a Chinese system language, 0 for any other.
    /// </summary>
    public static int getLanguageType()
    {
        SystemLanguage language = Application.systemLanguage;
        if (language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional)
        {
            return 1;
        }
        return 0;
    }
}
