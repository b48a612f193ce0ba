/*
 * Drives ADManager inside the shared Scene world and checks which requests reach the Android side,
 * by counting the matching "[android]" lines in the captured console log with Shown. Each test
 * sets its inputs, such as UnityMainActivity.ggtype, Locale_area or screenOrientation, before the
 * first Host.Frame, because that frame loads the scene. Later frames and Host.Play advance the
 * timers that space banners and inserts. The rewarded-video tests follow answers back from the
 * Android side into ADCallback objects and plain actions, and the last test checks how the Android
 * manifest and project settings text files are rewritten on load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.game.common;
using UnityEngine;
using Xunit;

public class AdTests : Scene
{
    /// <summary>
    /// Records each ADCallback call as its name and index, so a test can compare the exact order of
    /// the callbacks and the index passed back.
    /// </summary>
    sealed class Recorder : ADCallback
    {
        public readonly List<string> calls = new List<string>();
        public void onVideoComplete(int i) => calls.Add("complete " + i);
        public void onVideoFailed(int i) => calls.Add("failed " + i);
        public void onVideoClose(int i) => calls.Add("close " + i);
        public void onVideoShow(int i) => calls.Add("show " + i);
    }

    [Fact]
    public void one_instance_a_bottom_banner_every_25_s_and_an_overseas_insert_every_30_s()
    {
        // Set before the first frame, which loads the scene; from an activity value of 1 the
        // manager is expected to end up with ggtype 3.
        UnityMainActivity.ggtype = 1;
        Host.Frame();
        ADManager first = ADManager._instance;
        // A second ADManager added after load must not replace the first, so _instance stays the
        // same object.
        new GameObject("ADManager").AddComponent<ADManager>();
        Host.Frame();
        Assert.Same(first, ADManager._instance);
        Assert.Equal(3, first.ggtype);
        // In this setup the banner test marker is expected at y 50 and the logo image hidden,
        // unlike the home case below, where the logo starts shown.
        Assert.Equal(50, first.transform.Find("Canvas_AD").Find("ADTest").Find("bannerTest").position.y);
        Assert.False(first.transform.Find("Canvas_AD").Find("Image").gameObject.activeSelf);
        // One banner is shown on load, and 25 more seconds bring a second. The first insert comes
        // only after 30 seconds in total, at 25 + 5.
        Assert.Equal(1, Shown("banner"));
        Host.Play(25);
        Assert.Equal(2, Shown("banner"));
        Assert.Equal(0, Shown("insert"));
        Host.Play(5);
        Assert.Equal(1, Shown("insert"));
    }

    /// <summary>
    /// Each row pairs a ggtype with the least gap expected between inserts: 60 s for 1, 20 s for 2
    /// and 1 s for 3. For ggtype 2, two requests 19.9 s apart give one insert, and a third request
    /// 0.2 s later, 20.1 s after the first, gives a second.
    /// </summary>
    [Theory]
    [InlineData(ADManager.LocaleArea.CN, 1, 60)]
    [InlineData(ADManager.LocaleArea.APP, 2, 20)]
    [InlineData(ADManager.LocaleArea.CN, 3, 1)]
    public void at_home_the_logo_shows_for_2_5_s_and_inserts_are_spaced_by_ggtype(ADManager.LocaleArea area, int ggtype, float spacing)
    {
        UnityMainActivity.ggtype = ggtype;
        ads.Locale_area = area;
        Host.Frame();
        GameObject logo = ads.transform.Find("Canvas_AD").Find("Image").gameObject;
        Assert.Equal(ggtype, ads.ggtype);
        Assert.True(logo.activeSelf);
        // The logo shown at load is expected to hide after 2.5 s.
        Host.Play(2.5f);
        Assert.False(logo.activeSelf);
        ads.showInsert();
        Host.Play(spacing - 0.1f);
        ads.showInsert();
        Assert.Equal(1, Shown("insert"));
        Host.Play(0.2f);
        ads.showInsert();
        Assert.Equal(2, Shown("insert"));
    }

    [Fact]
    public void ads_reach_the_activity_but_not_when_paid_off_or_with_ggtype_0()
    {
        Host.Frame();
        Action showAll = () =>
        {
            ads.showInsert();
            ads.showBanner();
            ads.showNative(1, 2, 3);
            ads.showFullScreenVideo();
        };
        showAll();
        ads.hideNative();
        // Each show call yields exactly one Android line and hideNative adds one more. The banner
        // count is 2 because one banner was already shown at load, as in the first test.
        Assert.Equal(new[] { 1, 2, 1, 1, 1 }, new[] { Shown("insert"), Shown("banner"), Shown("native at 1,2 size 3"), Shown("full screen video"), Shown("native hidden") });
        Host.Play(1.1f);
        PlayerPrefs.SetInt("pay_noad", 1);
        showAll();
        PlayerPrefs.SetInt("pay_noad", 0);
        ads.ggtype = 0;
        showAll();
        // The counts are unchanged, so neither pay_noad set to 1 nor ggtype 0 lets any further
        // request through.
        Assert.Equal(new[] { 1, 2, 1, 1 }, new[] { Shown("insert"), Shown("banner"), Shown("native at 1,2 size 3"), Shown("full screen video") });
    }

    [Fact]
    public void an_insert_after_a_pause_counts_real_time()
    {
        Host.Frame();
        ads.ShowInsertOfPause(1, true);
        // The pause insert sets timeScale to 0.0001, yet the insert arrives between 0.9 s and 1.1
        // s of played time, so its 1 s delay is counted in real time.
        Assert.Equal(0.0001f, Time.timeScale);
        Host.Play(0.9f);
        Assert.Equal(0, Shown("insert"));
        Host.Play(0.2f);
        Assert.Equal(1, Shown("insert"));
    }

    [Fact]
    public void a_rewarded_video_answers_the_callback_with_its_index_and_toasts_in_the_locale()
    {
        ads.Locale_area = ADManager.LocaleArea.CN;
        Host.Frame();
        Recorder recorder = new Recorder();
        ads.showVideo(recorder, 7);
        // The callback form answers show and then complete with the same index, 7. In the CN
        // locale the reward toast is the Chinese text.
        Assert.Equal(new[] { "show 7", "complete 7" }, recorder.calls);
        Assert.Equal(1, Shown("toast: 成功获得奖励"));
        int rewards = 0;
        ads.showVideo(() => rewards++);
        Assert.Equal(1, rewards);
        // The action form runs its reward once, and both requests count as a rewarded video on the
        // Android side.
        Assert.Equal(2, Shown("rewarded video"));
    }

    [Fact]
    public void failure_and_close_reach_both_callbacks_and_ggtype_0_or_paid_rewards_at_once()
    {
        Host.Frame();
        Recorder recorder = new Recorder();
        int refused = 0, rewards = 0;
        ads.showVideo(recorder, 2);
        ads.showVideo(() => rewards++, () => refused++);
        ads.onVideoFailed();
        ads.onVideoClose();
        // The recorder keeps the last index, 2, through the action-form request and the failed and
        // close answers that follow, and the refusal action runs for both answers, each with its
        // own English toast.
        Assert.Equal(new[] { "show 2", "complete 2", "show 2", "failed 2", "close 2" }, recorder.calls);
        Assert.Equal(2, refused);
        Assert.Equal(1, Shown("toast: No advertising for the time being"));
        Assert.Equal(1, Shown("toast: No reward for not watching full video"));
        ads.ggtype = 0;
        ads.showVideo(() => rewards++);
        PlayerPrefs.SetInt("pay_noad", 1);
        ads.ggtype = 3;
        ads.showVideo(recorder, 4);
        // The ggtype 0 request and the pay_noad request reward at once: rewards reaches 2, the
        // recorder gets only "complete 4" as its sixth call, and no third rewarded video line
        // appears.
        Assert.Equal(2, rewards);
        Assert.Equal("complete 4", recorder.calls[5]);
        Assert.Equal(2, Shown("rewarded video"));
    }

    [Fact]
    public void a_timeout_runs_once_after_its_real_seconds_and_can_set_itself_again()
    {
        Host.Frame();
        int runs = 0;
        ads.setTimeOut(() => runs++, 1);
        Time.timeScale = 0;
        Host.Play(0.9f);
        Assert.Equal(0, runs);
        // With timeScale 0 the action has still not run at 0.9 s but has run once by 2.9 s, so
        // setTimeOut counts real seconds and runs its action only once.
        Host.Play(2);
        Assert.Equal(1, runs);
        System.Action again = null;
        again = () => { runs++; ads.setTimeOut(again, 1); };
        ads.setTimeOut(again, 1);
        Host.Play(2.5f);
        // An action that sets itself again runs at 1 s and 2 s within 2.5 s, taking runs from 1 to
        // 3.
        Assert.Equal(3, runs);
    }

    [Fact]
    public void platform_calls_reach_the_activity_and_its_answers_come_back()
    {
        Host.Frame();
        bool entered = false, exited = false;
        ads.onEvent("level_1");
        ads.yizc();
        ads.more();
        ads.showslts(12, "rest");
        ads.androidToast("hi");
        ads.enterVivoGameCenter(() => entered = true);
        ads.reigstExitCb(() => exited = true);
        ads.exitGame();
        // Each call prints exactly one matching line, and exitGame also asks for an insert. The
        // game center and exit callbacks are expected to have run by the end.
        foreach (string line in new[] { "event level_1", "privacy policy", "more games", "age tip 12 rest", "toast: hi", "game center", "insert", "exit" })
            Assert.Equal(1, Shown(line));
        Assert.True(entered);
        Assert.True(exited);
    }

    [Fact]
    public void enabling_asks_for_an_insert_once_the_count_reaches_startAdtime()
    {
        Host.Frame();
        ads.startAdtime = int.MaxValue;
        // startAdtime is the count an enable must reach; at int.MaxValue showing the win panel
        // asks for nothing.
        ui.show_win();
        Assert.Equal(0, Shown("insert"));
        // The panel is hidden first so that show_win enables it again. With isdelay set, the
        // insert comes one frame after enabling, not at once.
        ui.win_panel.SetActive(false);
        ads.startAdtime = 0;
        ui.win_panel.GetComponent<InertEnable>().isdelay = true;
        ui.show_win();
        Assert.Equal(0, Shown("insert"));
        Host.Frame();
        Assert.Equal(1, Shown("insert"));
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(2, true)]
    public void an_ad_icon_hides_itself_when_ads_are_off(int ggtype, bool shown)
    {
        UnityMainActivity.ggtype = ggtype;
        ads.Locale_area = ADManager.LocaleArea.CN;
        Host.Play(0.1f);
        // GameObject.Find returns only active objects, so with ggtype 0 the icon is either
        // destroyed or inactive within 0.1 s.
        Assert.Equal(shown, GameObject.Find("ad_icon") != null);
    }

    [Theory]
    [InlineData(ADManager.LocaleArea.EN, ADManager.screenO.landscape, "aaaaaaaaaaa", "landscape")]
    [InlineData(ADManager.LocaleArea.CN, ADManager.screenO.portrait, "com.ttt.ttt", "portrait")]
    public void each_run_writes_the_names_and_orientation_into_the_android_files(ADManager.LocaleArea area, ADManager.screenO orientation, string package, string screen)
    {
        string manifest = Path.Combine("Assets", "Plugins", "Android", "AndroidManifest.xml");
        string settings = Path.Combine("ProjectSettings", "ProjectSettings.asset");
        // File.WriteAllText does not create folders, so both directories are made first.
        Directory.CreateDirectory(Path.GetDirectoryName(manifest));
        Directory.CreateDirectory("ProjectSettings");
        File.WriteAllText(manifest, "<activity android:screenOrientation=\"x\" />\n<meta-data android:name=\"Package_Name\" android:value=\"x\" />\n<meta-data android:name=\"UMENG_APPKEY\" android:value=\"x\" />\n");
        File.WriteAllText(settings, "  companyName: x\n  productName: x\n  bundleVersion: 2.3\n  applicationIdentifier:\n    Android: x\n  scriptingBackend:\n    Android: 1\n  AndroidBundleVersionCode: 7\n");
        ads.Locale_area = area;
        ads.screenOrientation = orientation;
        Host.Frame();
        // One frame after load, the orientation comes from screenOrientation and the package name
        // from the locale row, and the key is set to the fixed value.
        Assert.Equal($"<activity android:screenOrientation=\"{screen}\" />\n<meta-data android:name=\"Package_Name\" android:value=\"{package}\" />\n<meta-data android:name=\"UMENG_APPKEY\" android:value=\"aaaaaaaaaaa\" />\n", File.ReadAllText(manifest));
        // Company and product names take the fixed value, the bundle version resets to 1.0 and the
        // version code to 1, while the scripting backend lines stay as they were.
        Assert.Equal($"  companyName: aaaaaaaaaaa\n  productName: aaaaaaaaaaa\n  bundleVersion: 1.0\n  applicationIdentifier:\n    Android: {package}\n  scriptingBackend:\n    Android: 1\n  AndroidBundleVersionCode: 1\n", File.ReadAllText(settings));
        Assert.Equal(orientation == ADManager.screenO.landscape, ADManager.islandscape);
    }
}
