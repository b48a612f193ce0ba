/// <summary>
/// Holds static default company, product and package names and app keys for overseas and Chinese
/// builds; AndroidMainfestScript copies them into its instance fields when it is constructed.
/// </summary>
public class AndroidMainfestConfig
{
    /// <summary>
    /// 修改这里
    /// </summary>
    public static string companeName = "aaaaaaaaaaa";

    public static string productName = "aaaaaaaaaaa";

    public static string packageName = "aaaaaaaaaaa";

    public static string umentKey = "aaaaaaaaaaa";

    public static string chinese_productName = "aaaaaaaaaaa";

    public static string chinese_packageName = "com.ttt.ttt";

    public static string chinese_umentKey = "aaaaaaaaaaa";
    /// <summary>
    /// 以上修改
    /// </summary>

}
