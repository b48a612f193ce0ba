/*
 * Checks the language-driven parts of the scene: the loading cover's lifetime, Chinese_show hiding
 * objects that don't match the system language, and ItemTransalte swapping the text, font and
 * images of a label. It also checks that LanguageManager exports the distinct scene texts to a
 * file.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests : Scene
{
    [Fact]
    public void the_loading_cover_hides_after_2_s()
    {
        Host.Play(1.9f);
        Assert.NotNull(GameObject.Find("loading"));
        Host.Play(0.2f);
        Assert.Null(GameObject.Find("loading"));
    }

    [Theory]
    [InlineData(SystemLanguage.English, Chinese_show.showType.chinese_show, false)]
    [InlineData(SystemLanguage.ChineseSimplified, Chinese_show.showType.chinese_show, true)]
    [InlineData(SystemLanguage.English, Chinese_show.showType.english_show, true)]
    [InlineData(SystemLanguage.Chinese, Chinese_show.showType.english_show, false)]
    public void objects_show_by_language_at_start_and_on_each_enable(SystemLanguage language, Chinese_show.showType type, bool shown)
    {
        // Chinese_show keeps an object only when its showType matches whether the system language
        // is Chinese. ChineseSimplified counts as Chinese and English does not, and in the plain
        // Chinese row the english_show tip is hidden. Re-enabling the object applies the same rule
        // again.
        Application.systemLanguage = language;
        GameObject tip = GameObject.Find("chinese_tip");
        tip.GetComponent<Chinese_show>().chinaShow = type;
        Host.Frame();
        Assert.Equal(shown, tip.activeSelf);
        tip.SetActive(false);
        tip.SetActive(true);
        Assert.Equal(shown, tip.activeSelf);
    }

    [Theory]
    [InlineData(SystemLanguage.English, true, "Start")]
    [InlineData(SystemLanguage.ChineseTraditional, false, "Start")]
    [InlineData(SystemLanguage.ChineseTraditional, true, "开始游戏")]
    [InlineData(SystemLanguage.English, false, "开始游戏")]
    public void items_are_translated_when_the_language_differs_from_the_scene(SystemLanguage language, bool isChinese, string text)
    {
        Application.systemLanguage = language;
        LanguageManager manager = GameObject.Find("LanguageManager").GetComponent<LanguageManager>();
        manager.isChinese = isChinese;
        GameObject label = GameObject.Find("start_label");
        Sprite sprite = new Sprite { texture = new Texture() };
        label.GetComponent<ItemTransalte>().trancsprite = sprite;
        label.AddComponent<Image>();
        label.AddComponent<RawImage>();
        Host.Frame();
        // Translation happens when the system language being Chinese, traditional included,
        // differs from isChinese. In those rows the label becomes "Start" and takes the manager's
        // font, the sprite and its texture; in matching rows everything stays as loaded.
        bool translated = text == "Start";
        Assert.Equal(text, label.GetComponent<Text>().text);
        Assert.Equal(translated, label.GetComponent<Text>().font == manager.font);
        Assert.Equal(translated, label.GetComponent<Image>().sprite == sprite);
        Assert.Equal(translated, label.GetComponent<RawImage>().texture == sprite.texture);
    }

    [Fact]
    public void the_export_lists_each_distinct_non_numeric_text_once()
    {
        Directory.CreateDirectory("E:");
        File.WriteAllText("E:/languageconfig.txt", "old\n");
        GameObject.Find("LanguageManager").GetComponent<LanguageManager>().printTextArrr = true;
        Transform root = GameObject.Find("LanguageManager").transform;
        foreach (string text in new[] { "12.5", "-3", "中文提示", "Score" })
        {
            GameObject g = new GameObject("extra");
            g.transform.SetParent(root);
            g.AddComponent<Text>().text = text;
        }
        Host.Frame();
        // Each distinct non-numeric Text under LanguageManager is written once, replacing the old
        // file contents. "12.5" and "-3" are dropped as numbers, while "1a" is not treated as a
        // number.
        Assert.Equal(new[] { "{\"1.0\",\"\",\"中文提示\"},", "{\"1.0\",\"\",\"开始游戏\"},", "{\"1.0\",\"\",\"Score\"}," }, File.ReadAllLines("E:/languageconfig.txt"));
        Assert.False(FileManager.IsNumeric("1a"));
    }
}
