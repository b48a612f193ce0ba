/*
 * Rewrites Unity project files in place, one line at a time: the Android manifest's package, app
 * key and orientation values, and the ProjectSettings company, product, package, version name and
 * version code. ADManager.Awake gets the shared instance, sets islandscape, then calls
 * init_pkg_value and init_pkg_value1 with the values for its locale. Each rewrite reads the whole
 * file, edits the matching lines and writes everything back, and does nothing if the file does not
 * exist.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public class AndroidMainfestScript
{
    /// <summary>
    /// Must be set before init_pkg_value, which reads it to choose the orientation text.
    /// </summary>
    public bool islandscape = false;
    /// <summary>
    /// These defaults are copied from AndroidMainfestConfig once, when the single instance is
    /// constructed.
    /// </summary>
    public string companeName = AndroidMainfestConfig.companeName;
    public string productName = AndroidMainfestConfig.productName;
    public string packageName = AndroidMainfestConfig.packageName;
    public string umentKey = AndroidMainfestConfig.umentKey;

    public string chinese_productName = AndroidMainfestConfig.chinese_productName;

    public string chinese_packageName = AndroidMainfestConfig.chinese_packageName;

    public string chinese_umentKey = AndroidMainfestConfig.chinese_umentKey;

    //修改这里
    string manifestPath = Path.Combine(System.Environment.CurrentDirectory, "Assets", "Plugins", "Android", "AndroidManifest.xml");
    /// <summary>
    /// Both paths are built from the process working directory, so they point into the project only
    /// when that directory is the project root.
    /// </summary>
    string settingsPath = Path.Combine(System.Environment.CurrentDirectory, "ProjectSettings", "ProjectSettings.asset");//海外
    //下面修改
    static AndroidMainfestScript _instance;
    /// <summary>
    /// Creates the shared instance on the first call and returns the same one on later calls.
    /// </summary>
    public static AndroidMainfestScript getInstance()
    {
        if (_instance == null)
        {
            _instance = new AndroidMainfestScript();
        }
        return _instance;
    }
    public void Start()
    {

    }

    public void init_pkg_value(string packageName, string umentKey)
    {
        // Example: a line containing UMENG_APPKEY and android:value="x" has x replaced, and the
        // rest of the line stays as it was.
        ReplaceValue(manifestPath, "Package_Name", "android:value=\"", "\"", packageName);
        ReplaceValue(manifestPath, "UMENG_APPKEY", "android:value=\"", "\"", umentKey);
        if (islandscape)
            ReplaceValue(manifestPath, "android:screenOrientation", "\"", "\"", "landscape");
        else
            ReplaceValue(manifestPath, "android:screenOrientation", "\"", "\"", "portrait");
    }

    /// <summary>
    /// 修改project.asset
    /// </summary>
    /// <param name="gamename"></param>
    /// <param name="company"></param>
    /// <param name="pacakagename"></param>
    public void init_pkg_value1(string gamename, string company, string pacakagename)
    {
        ReplaceValue1(settingsPath, "companyName", ": ", company);
        ReplaceValue1(settingsPath, "productName", ": ", gamename);
        ReplaceValue1(settingsPath, "    Android:", ": ", pacakagename);//有3种label使用pacakagename
        // Version name and version code are always reset to 1.0 and 1.
        ReplaceValue1(settingsPath, "bundleVersion", ": ", "1.0");
        ReplaceValue1(settingsPath, "AndroidBundleVersionCode", ": ", "1");
    }
    /// <summary>
    /// 替换字符串并且把新的文件存进去
    /// </summary>
    /// <param name="fpath">文件路径</param>
    /// <param name="bjStr">定位起始标志</param>
    /// <param name="bfStr">后面到点击是的前置符 注意不要复制多次了</param>
    /// <param name="afStr">点击之前</param>
    /// <param name="rpconent">点击之间的内容</param>
    public void ReplaceValue(string fpath, string bjStr, string bfStr, string afStr, string rpconent)
    {
        MonoBehaviour.print(rpconent);
        // Every line that contains bjStr is edited, not just the first one.
        if (File.Exists(fpath))
        {
            string[] lines = File.ReadAllLines(fpath);
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Contains(bjStr))
                {
                    lines[i] = replace(lines[i], bjStr, bfStr, afStr, rpconent);
                }

            }
            File.WriteAllLines(fpath, lines);//写入
        }
    }

    public void ReplaceValue1(string fpath, string bjStr, string fgf, string rpconent)
    {
        MonoBehaviour.print(rpconent);
        string previousLine = "";
        if (File.Exists(fpath))
        {
            string[] lines = File.ReadAllLines(fpath);
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Contains(bjStr))
                {

                    // fgf is used as a case-insensitive regular expression. strs[1] is the text
                    // after its first match, e.g. "  productName: Old" gives Old, and every
                    // occurrence of Old in that line is replaced.
                    string[] strs = Regex.Split(lines[i], fgf, RegexOptions.IgnoreCase);
                    if (strs.Length>1)
                    {
                    // The Android line is rewritten only when the line before it contains
                    // applicationIdentifier; any other non-empty match is rewritten too.
                    if (strs[0].Equals("    Android")&& previousLine.Contains("applicationIdentifier"))
                        {
                            // The previous line holds applicationIdentifier, so only the package
                            // entry under that key is rewritten.
                            lines[i] = lines[i].Replace(strs[1], rpconent);
                        }
                    else if (lines[i]!="" && !strs[0].Equals("    Android"))
                        {
                            lines[i] = lines[i].Replace(strs[1], rpconent);
                        }
                    }
                }
                // Stored after any rewrite, so the next line's Android check sees this line in its
                // edited form.
                previousLine = lines[i];
            }
            File.WriteAllLines(fpath, lines);//写入
        }
    }

    /// <summary>
    /// 文档替换字符串并且返回总字符串所用
    /// </summary>
    /// <param name="totalStr">包含需要替换的文档总字符串</param>
    /// <param name="bjStr">定位起始标志</param>
    /// <param name="bfStr">后面到点击是的前置符 注意不要复制多次了</param>
    /// <param name="afStr">点击之前</param>
    /// <param name="rpconent">点击之间的内容</param>
    public string replace(string totalStr, string bjStr, string bfStr, string afStr, string rpconent)
    {
        // Keeps everything up to and including the first bfStr after the first bjStr, inserts
        // rpconent, and then keeps the text from the first afStr after that. The line must contain
        // bjStr, then bfStr, then afStr, in that order.
        int markerIndex = totalStr.IndexOf(bjStr);
        string beforeMarker = totalStr.Substring(0, markerIndex);
        string fromMarker = totalStr.Substring(markerIndex, totalStr.Length - markerIndex);
        int prefixIndex = fromMarker.IndexOf(bfStr);
        string throughPrefix = fromMarker.Substring(0, prefixIndex + bfStr.Length);
        string afterPrefix = fromMarker.Substring(prefixIndex + bfStr.Length, fromMarker.Length - (prefixIndex + bfStr.Length));
        int suffixIndex = afterPrefix.IndexOf(afStr);
        string fromSuffix = afterPrefix.Substring(suffixIndex, afterPrefix.Length - suffixIndex);
        // Example: screenOrientation="portrait"/>, with quotes as both delimiters and landscape as
        // the content, gives screenOrientation="landscape"/>.
        return beforeMarker + throughPrefix + rpconent + fromSuffix;
    }


}
