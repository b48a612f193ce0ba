/*
 * Collects UI strings for translation. partText walks a hierarchy and appends each new non-numeric
 * Text string once to a fixed file, and addRootText deletes that file so collection can start
 * over. The static addht set remembers strings across calls, and WriteFile writes only when
 * LanguageManager's printTextArrr flag is on.
 */
using UnityEngine.UI;
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class FileManager : MonoBehaviour
{
    
    public static Dictionary<string, string> addht = new Dictionary<string, string>();

    public static void addRootText(GameObject gopart)
    {
        string Path = "E:/languageconfig.txt";
        if (File.Exists(Path))
        
        {
            File.Delete(Path);
        }
    }   

    public static void partText(GameObject gopart)
    {

        //获取
        foreach (Transform item in gopart.transform.GetComponentsInChildren<Transform>(true))

        
        {
            // GetComponentsInChildren(true) includes inactive children and the root object itself.
            Text itex = item.GetComponent<Text>();

            if (itex)
            {
                string str = itex.text;

                if (!addht.ContainsKey(str)&&!IsNumeric(str))
                {

                    addht.Add(str, "");

                    // Example: a Text reading Start becomes the line {"1.0","","Start"},.
                    string prt = "{\"1.0\",\"\",\"" + str + "\"},";

                    WriteFile("E:/languageconfig.txt", prt);
                }
            }



        }

    }

    /// 创建一个文件，并每行写入字符串
    /// <summary>
    /// 创建一个文件，并每行写入字符串
    /// </summary>
    /// <param name="Path">路径</param>
    /// <param name="Strings">写入的字符串</param>
    public static void WriteFile(string Path, string Strings)
    {
        if (LanguageManager._instance != null && LanguageManager._instance.printTextArrr)
        {
            // Creates the file if it is absent, then appends one UTF-8 line for each call.
            if (!File.Exists(Path))
            {
                FileStream fs1 = File.Create(Path);
                fs1.Close();
                fs1.Dispose();
            }
            //StreamWriter测试时候用的，写字符流，写入数据到一个文本文件

            StreamWriter sw = new StreamWriter(Path, true, Encoding.UTF8);

            sw.WriteLine(Strings);
            //关闭此文件
            sw.Close();
            sw.Dispose();
        }

    }

    /// <summary>
    /// 是否数字字符串
    /// </summary>
    /// <param name="value">字符串</param>
    public static bool IsNumeric(string value)
    {
        // Matches an optional sign, digits, an optional dot and more digits, e.g. "-12.5" or "3";
        // an empty string or "." also matches, so such texts are skipped.
        return Regex.IsMatch(value, @"^[+-]?\d*[.]?\d*$");
    }


}
