/*
 * Keeps one persistent ad controller that forwards banner, insert, native, video and other
 * requests to static methods of a Java class, and routes the Java side's video results back to the
 * caller. Awake sets the locale flag and rewrites project files. Start reads the ad strategy
 * ggtype from the Android activity, derives the insert spacing from it, and shows the first
 * banner. Update drives every timer: insert spacing, a pause countdown, banner refresh, the
 * overseas auto-insert and setTimeOut callbacks. Banner, insert, native and full-screen requests
 * are dropped when ggtype is 0 or PlayerPrefs pay_noad is 1, while video requests then report
 * completion at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ADManager : MonoBehaviour {

    [HideInInspector]
    public string calssl = "com.game.common.UnityMainActivity";
    public enum LocaleArea { EN, CN, APP }
    public enum screenO
    {
        landscape,//横屏
        portrait//竖屏
    }
    [Tooltip("heng横竖屏改为这里了,landscape为横屏，portrait竖屏；设置完需要 运行项目才会生效自动修改文件")]
    public screenO screenOrientation = screenO.landscape;
    [Tooltip("勾选每次都会清除数据，单次清除可选择菜单里的SDKTool,清除")]
    bool cleanData = false;
    [Tooltip("是否有更多精彩")]
    public bool hasMore = false;
    [Tooltip("是否是应用")]
    public bool isApplication = false;
    [Tooltip("广告策略，海外版会自动设置固定3")]
    public int ggtype;
    [HideInInspector]
    public int startAdtime = 0;
    /// <summary>
    /// Pending setTimeOut callbacks mapped to their remaining unscaled seconds; the delegate itself
    /// is the key, so one delegate can be pending only once at a time.
    /// </summary>
    Dictionary<Action, float> times = new Dictionary<Action, float>();
    [Tooltip("国家地区，cn：国内，en：海外，app应用")]
    public LocaleArea Locale_area;
    [HideInInspector]
    public bool isGuoNei = false;
    [Tooltip("是否开启自动弹插屏")]
    public bool hasInsert_Seconds = true;
    [Tooltip("自动弹插屏的间隔设置秒")]
    public int hasInsert_Seconds_time = 30;
    /// <summary>
    /// Set by the first instance's Awake; other scripts reach the manager through it.
    /// </summary>
    public static ADManager _instance;
    Action action;
    Action falsecb;
    /// <summary>
    /// Seconds left before another insert is allowed; showInsert sets it to insertTimeLimit and
    /// Update counts it down.
    /// </summary>
    float insertTimeCount = 0;
    /// <summary>
    /// Chosen from ggtype in Start; stays 0 for values outside 1 to 3, so inserts then have no
    /// spacing.
    /// </summary>
    int insertTimeLimit;
    GameObject logoimg;
    /// <summary>
    /// Recomputed in Awake from screenOrientation and handed to AndroidMainfestScript before it
    /// rewrites the manifest.
    /// </summary>
    public static bool islandscape = true;
    void Awake()
    {
        print("===awake==");
        // A later copy destroys its own game object and leaves the first registered.
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
        // Only EN counts as overseas; CN and APP both set isGuoNei, which picks the Chinese
        // project values and toast texts and turns off the overseas auto-insert.
        if (Locale_area == LocaleArea.EN)
        {
            isGuoNei = false;

        }
        else
        {
            isGuoNei = true;
        }
        // Writes the orientation and the names for this locale into the Android project files.
        islandscape = screenOrientation == screenO.landscape;
        AndroidMainfestScript ams = AndroidMainfestScript.getInstance();
        ams.islandscape = islandscape;
        if (isGuoNei)
        {
            ams.init_pkg_value(ams.chinese_packageName, ams.chinese_umentKey);
            ams.init_pkg_value1(ams.chinese_productName, ams.companeName, ams.chinese_packageName);
        }
        else
        {
            ams.init_pkg_value(ams.packageName, ams.umentKey);
            ams.init_pkg_value1(ams.productName, ams.companeName, ams.packageName);
        }
    }
    void Start()
    {
        print("===Start==");
        // getGGType also stores the value in ggtype and replaces it with 3 for overseas builds.
        ggtype = getGGType();

        // Example: with ggtype 2, two inserts must be at least 20 unscaled seconds apart.
        if (ggtype == 1)
        {
            insertTimeLimit = 60;
        }
        else if (ggtype == 2)
        {
            insertTimeLimit = 20;
        }
        else if (ggtype == 3)
        {
            insertTimeLimit = 1;
        }
        // Each of these children of Canvas_AD must exist; if one is missing, Find returns null and
        // the next chained Find throws.
        native = transform.Find("Canvas_AD").Find("ADTest").Find("native").gameObject;
        logoimg = transform.Find("Canvas_AD").Find("Image").gameObject;
        insertobj = transform.Find("Canvas_AD").Find("ADTest").Find("InsertTest").gameObject;
        banerobj = transform.Find("Canvas_AD").Find("ADTest").Find("bannerTest").gameObject;
        videoobj = transform.Find("Canvas_AD").Find("ADTest").Find("videoTest").gameObject;
        fullScreenVideo = transform.Find("Canvas_AD").Find("ADTest").Find("InsertVideo").gameObject;
        entergameCenter = transform.Find("Canvas_AD").Find("ADTest").Find("gameCenterDialog").gameObject;
        // Sets the banner test object's world y to half its rect height, e.g. a rect 100 units
        // tall gives y 50.
        float hei = banerobj.GetComponent<RectTransform>().rect.height;
        banerobj.transform.position = new Vector3(banerobj.transform.position.x, hei / 2, banerobj.transform.position.z);
        // Games, but not applications, show the logo image in domestic builds and hide it after
        // 2.5 seconds through logo; overseas builds hide it at once.
        if (!isApplication)
        {
            if (isGuoNei)
            {
                logoimg.SetActive(true);
                Invoke("logo", 2.5f);
            }
            else
            {
                logoimg.SetActive(false);
            }
        }
        // First banner request; Update repeats it every bannertimejg seconds.
        showBanner();
    }
    public void setTimeOut(Action acb,float time)
    {
        // Dictionary.Add throws if the same delegate is already pending, so a callback must not be
        // scheduled twice before it fires.
        times.Add(acb, time);
    }
    void logo()
    {
        logoimg.SetActive(false);
    }
    /// <summary>
    /// Unscaled seconds since the last banner refresh.
    /// </summary>
    float bjgcount;
    float insertcount = 0;//插屏设置间隔差
    float bannertimejg = 25;//banner延迟时间
    GameObject insertobj;
    GameObject banerobj;
    GameObject videoobj;
    GameObject entergameCenter;
    GameObject native;
    GameObject fullScreenVideo;
    /// <summary>
    /// Real-time seconds left before the queued pause insert, set by ShowInsertOfPause.
    /// </summary>
    public float Usertimescale = 0;
    /// <summary>
    /// True while a pause insert is queued; Update clears it before showing the insert, so the
    /// insert fires once.
    /// </summary>
    public bool IsShowinsert = false;
    Action acbb;
    float timet;
    void Update()
    {
        // All timers here use unscaled time, so they keep running while ShowInsertOfPause has
        // lowered Time.timeScale.
        if (insertTimeCount > 0)//横屏插屏倒计时
        {
            insertTimeCount -= Time.unscaledDeltaTime;
        }
        // The queued insert fires on the first frame the countdown drops below zero, e.g.
        // ShowInsertOfPause(3) fires once about 3 real seconds later, and showInsert may still
        // refuse it because of its gates or spacing.
        if(Usertimescale>0)
        {
            Usertimescale -= Time.unscaledDeltaTime;
        }
        else if(Usertimescale<0 && IsShowinsert == true)
        {
            IsShowinsert = false;
            showInsert();
        }
        {
            // Runs every frame in every locale; with bannertimejg 25, showBanner is called about
            // every 25 seconds.
            bjgcount += Time.unscaledDeltaTime;
            if (bjgcount >= bannertimejg)
            {
                bjgcount = 0;
                showBanner();
            }
        }
        // Overseas builds also push an insert every hasInsert_Seconds_time seconds, still limited
        // by the insertTimeCount spacing.
        if (!isGuoNei && hasInsert_Seconds)//海外插屏
        {
            insertcount += Time.unscaledDeltaTime;
            if (insertcount >= hasInsert_Seconds_time)
            {
                insertcount = 0;
                showInsert();
            }
        }

        //时间倒计时
        List<Action> keys = new List<Action>(times.Keys);
        // Iterates over a copy of the keys so entries can be removed, and callbacks can add new
        // ones, without breaking enumeration.
        for (int i = 0; i < keys.Count; i++)
        {
            Action key = keys[i];
            times[key] -= Time.unscaledDeltaTime;
            if (times[key] <= 0)
            {
                // The entry is removed before the callback runs, so the callback can reschedule
                // itself with setTimeOut without a duplicate-key exception.
                times.Remove(key);
                key();
            }
        }
    }

    Action evgcsuccb;
    /// <summary>
    /// Keeps only the latest succcb for enterVivoGameCenterSucccess, then asks the Java class to
    /// open the game center.
    /// </summary>
    public void enterVivoGameCenter(Action succcb)//进入游戏中心联系
    {
        evgcsuccb = succcb;
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("enterVivoGameCenter");
    }

    //当前游戏暂停倒计时打开插屏广告 time为打开的结束时间 暂停时间不计延迟 时间为真实时间
    public void ShowInsertOfPause(float time , bool IsPause = false)
    {
        if(IsPause)
        {
            // IsPause slows game time almost to a stop; the countdown uses real time, so it still
            // runs.
            Time.timeScale = 0.0001f;
        }
        Usertimescale = time;
        IsShowinsert = true;
    }
    public void enterVivoGameCenterSucccess()
    {
        if (evgcsuccb != null)
        {
            evgcsuccb();
        }
    }
    public void onEvent(string str)
    {
        print("====unit=====onEvent:" + str);
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("onEvent", str);
    }
    public void showFullScreenVideo()
    {
        // Skipped when PlayerPrefs pay_noad is 1 or ggtype is 0, the same gates the other ad
        // requests use.
        if(PlayerPrefs.GetInt("pay_noad")==1)
        {
            print("==haspaynoad==");
            return;
        }
        if(ggtype==0)
        {
            print("==ggtype == 0==");
            return;
        }
        print("====unit=====showFullScreenVideo");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("FullScreenVideo");
    }
    public void showNative(int x, int y, int size)
    {
        if (PlayerPrefs.GetInt("pay_noad") == 1)
        {
            print("==haspaynoad==");
            return;
        }
        if (ggtype == 0)
        {
            print("==ggtype == 0==");
            return;
        }
        print("====unit=====showNative");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        // Position and size are passed to Java unchanged.
        jc.CallStatic("showNative", x, y, size);
    }
    public void hideNative()
    {
        print("====unit=====hideNative");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("hideNative");
    }
    public void showInsert()
    {
        if(PlayerPrefs.GetInt("pay_noad")==1)
        {
            print("==haspaynoad==");
            return;
        }
        if (ggtype == 0)
        {
            print("==ggtype == 0==");
            return;
        }
        // The checks run in order: pay_noad, ggtype, then spacing. Only a call that passes all
        // three restarts the spacing timer, e.g. with a 20 second limit, a call 5 seconds after a
        // shown insert logs 15 and returns.
        if (insertTimeCount>0)
        {
            print("==插屏间隔未到==" + insertTimeCount);
            return;
        }
        insertTimeCount = insertTimeLimit;
        print("==showInsert==");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("showInsert");
    }
    public void showBanner()
    {
        // Banners have no spacing check, so every call that passes the gates reaches Java.
        if (ggtype == 0)
        {
            print("==ggtype=0=");
            return;
        }
        if (PlayerPrefs.GetInt("pay_noad") == 1)
        {
            print("==haspaynoad==");
            return;
        }
        print("==showBanner==");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("showBanner");
    }
    int ADIndex;
    ADCallback adcallback;
    /// <summary>
    /// Stores adc and index so that each later video callback reports this index back to adc.
    /// </summary>
    public void showVideo(ADCallback adc, int index)
    {
        // Clears the Action form and its failure callback so the video callbacks report through adc
        // instead.
        action = null;
        falsecb = null;
        print("==showVideo==");
        ADIndex = index;
        adcallback = adc;
        // With ads off or pay_noad set, the reward is granted at once through onVideoComplete and
        // Java is never called.
        if (ggtype == 0)
        {
            print("==ggtype=0=");
            onVideoComplete();
        }
        else if (PlayerPrefs.GetInt("pay_noad") == 1)
        {
            print("==haspaynoad==");
            onVideoComplete();
        }
        else
        {
            AndroidJavaClass jc = new AndroidJavaClass(calssl);
            jc.CallStatic("showVideo");
        }
    }
    public void yizc()
    {
        print("==yszc==");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("yszc");
    }
    public void more()
    {
        print("==more==");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("more");
    }

    #region
    /// <summary>
    /// In this form, action runs on completion and falsecb on failure or close. adcallback is left
    /// as an earlier ADCallback call set it, so that callback still hears failure and close events.
    /// </summary>
    public void showVideo(Action action1, Action falsecb = null)
    {
        action = action1;
        this.falsecb = falsecb;
        if (ggtype == 0)
        {
            onVideoComplete();
        }
        else if (PlayerPrefs.GetInt("pay_noad") == 1)
        {
            print("==haspaynoad==");
            onVideoComplete();
        }
        else
        {
            print("==showVideo==");
            AndroidJavaClass jc = new AndroidJavaClass(calssl);
            jc.CallStatic("showVideo");
        }
    }
    #endregion
    public void showslts(int age, string content = null)
    {
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        // age and content, which may be null, go to the Java slts method unchanged.
        jc.CallStatic("slts", age, content);
    }
    Action exitcb;
    int lianxfailedtime;
    /// <summary>
    /// Runs the callback registered through reigstExitCb; does nothing when none is registered.
    /// </summary>
    public void unityExitGame()
    {
        print("==unityExitGame==");
        if (exitcb != null)
            exitcb();
    }
    public void reigstExitCb(Action ecb)
    {
        exitcb = ecb;
    }
    public void exitGame()
    {
        // Tries an insert first, still subject to its gates and spacing, then asks Java to exit.
        showInsert();
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("exitGame");
    }
    public int getGGType()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Asks the current Unity Android activity for getGGtype and keeps the result in
                // ggtype as well as returning it.
                ggtype = jo.Call<int>("getGGtype");
            }
        }
        if (!isGuoNei)
        {
            ggtype = 3;
        }
        print("==ggtype==" + ggtype);
        return ggtype;
    }
    public void androidToast(string str)
    {
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("androidToast", str);
    }
    public void onVideoComplete()
    {
        // Returns with no callback and no toast when no active object named ADManager is found in
        // the scene.
        if (GameObject.Find("ADManager") == null)
        {
            print("ADManager");
            return;
        }
        print("==onVideoComplete==");
        //onvideoshow successe if callback is not right,do callback 
        if (action != null)
        {
            action();
        }
        else if (adcallback != null)
        {
            // Reached only when action is null, as it is after the ADCallback form of showVideo.
            adcallback.onVideoComplete(ADIndex);
        }
        // The toast language follows isGuoNei, not the device language.
        if (isGuoNei)
        {

            androidToast("成功获得奖励");
        }
        else
        {

            androidToast("Reward for success");
        }
    }
    /// <summary>
    /// Notifies both adcallback and falsecb when both are set, then shows a no-ad toast.
    /// </summary>
    public void onVideoFailed()
    {
        print("==onVideoFailed==");
        if (adcallback != null)
        {
            adcallback.onVideoFailed(ADIndex);
        }
        if (falsecb != null)
        {
            falsecb();
        }
        if (isGuoNei)
        {

            androidToast("暂时无广告");
        }
        else
        {

            androidToast("No advertising for the time being");
        }
    }
    /// <summary>
    /// Same routing as onVideoFailed; action is never run here, so closing grants no reward.
    /// </summary>
    public void onVideoClose()
    {
        print("==onVideoClose==");
        if (adcallback != null)
        {
            adcallback.onVideoClose(ADIndex);
        }
        if (falsecb != null)
        {
            falsecb();
        }
        if (isGuoNei)
        {

            androidToast("未观看完整视频无法获得奖励");
        }
        else
        {

            androidToast("No reward for not watching full video");
        }
    }
    /// <summary>
    /// Only ADCallback callers hear about the show; Action callers get only the toast.
    /// </summary>
    public void onVideoShow()
    {
        print("==onVideoShow==");
        if (adcallback != null)
        {
            adcallback.onVideoShow(ADIndex);
        }
        if (isGuoNei)
        {

            androidToast("观看完整视频可获得奖励");
        }
        else
        {

            androidToast("Watch the full video for a reward");
        }
    }
}
