/*
 * The start: does the engine's part. Build makes the scene in code, as the scene file would hold it
 * (plain placeholders for art), and Main plays one run as a player would: tap start, drag through
 * chosen pickups and gates, reach the finish, double and continue, then hold and drag so the coins
 * drop into the zones until the win panel shows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Coordinates are local to the parent. SetParent runs while the new object still sits at the
    /// origin, and only then is localPosition set. So Make("coins_pos", coins_parent, 0.5f, 0.3f,
    /// -1) lands at the runner's position plus (0.5, 1.3, -1).
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Host.Physics raises OnTriggerEnter only when at least one of two overlapping boxes is a
    /// trigger and at least one sits on an object with a Rigidbody.
    /// </summary>
    static void Box(GameObject g, bool trigger, float width = 1, float height = 1, float depth = 1)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.isTrigger = trigger;
        box.size = new Vector3(width, height, depth);
    }

    /// <summary>
    /// A panel made hidden stays inactive at load, so its scripts get no Awake until
    /// SetActive(true) wakes them.
    /// </summary>
    static GameObject Panel(string name, Transform parent, bool shown)
    {
        GameObject g = Make(name, parent);
        g.SetActive(shown);
        return g;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Name and tag are the same string. The object has no parent, so x, y and z are world
    /// coordinates, and its trigger box is width wide, 2 high and 1 deep.
    /// </summary>
    static GameObject Pickup(string tag, float x, float z, float width = 2, float y = 0)
    {
        GameObject g = Make(tag, null, x, y, z);
        g.tag = tag;
        Box(g, true, width, 2, 1);
        return g;
    }

    static void Coin(coin_type type, float x, float z)
    {
        Pickup("coin", x, z).AddComponent<Coins>().type = type;
    }

    /// <summary>
    /// A gate's box is 4 wide and the runner's is 1, so they overlap only while the x gap is under
    /// 2.5. The gates at -6 and 6 are 12 apart, so one lane never reaches both.
    /// </summary>
    static OperationType Gate(type_operation type, int number, float x, float z)
    {
        OperationType gate = Pickup("opera", x, z, 4).AddComponent<OperationType>();
        gate.type = type;
        gate.number = number;
        return gate;
    }

    /// <summary>
    /// Host.Prefab takes the coin and its model child out of the scene until Instantiate copies
    /// them. Host.Physics never moves its kinematic Rigidbody, but the Rigidbody still makes its
    /// solid box one that is tested against trigger boxes.
    /// </summary>
    static GameObject CoinPrefab(coin_type type)
    {
        GameObject coin = Make("coin_" + type);
        Make("model", coin.transform);
        coin.AddComponent<Rigidbody>().isKinematic = true;
        Box(coin, false);
        coin.AddComponent<coinControl>().type = type;
        return Host.Prefab(coin);
    }

    /// <summary>Makes the scene and returns its runner; the first Host.Frame loads it.</summary>
    public static Player Build()
    {
        // The name matters: the Android stub answers its calls with UnitySendMessage to the
        // GameObject found as ADManager.
        GameObject ads = Make("ADManager");
        Transform canvas = Make("Canvas_AD", ads.transform).transform;
        Make("Image", canvas);
        Transform test = Make("ADTest", canvas).transform;
        foreach (string name in new[] { "native", "InsertTest", "videoTest", "InsertVideo", "gameCenterDialog" }) Make(name, test);
        Make("bannerTest", test, 0, 500).AddComponent<RectTransform>().rect = new Rect(0, 0, 720, 100);
        ads.AddComponent<ADManager>().Locale_area = ADManager.LocaleArea.EN;

        Transform ui = Make("Canvas").transform;
        // These fields are filled before the first Host.Frame, since UiManager's Start writes the
        // kept money into money_text.
        UiManager manager = ui.gameObject.AddComponent<UiManager>();
        manager.counter_text = Label("counter", ui, "");
        manager.money_text = Label("money", ui, "");
        manager.total_text = Label("total", ui, "");
        manager.start_panel = Panel("start_panel", ui, true);
        manager.tip_panel = Panel("tip_panel", ui, false);
        manager.win_panel = Panel("win_panel", ui, false);
        manager.lose_panel = Panel("lose_panel", ui, false);
        // win_panel starts hidden, so InertEnable gets its Awake and OnEnable only when the panel
        // is activated.
        manager.win_panel.AddComponent<InertEnable>();
        Make("ad_icon", ui).AddComponent<ADGGType>();
        Make("loading", ui).AddComponent<loadingEnable>();

        LanguageManager language = Make("LanguageManager", ui).AddComponent<LanguageManager>();
        language.isChinese = true;
        language.font = new Font { name = "english" };
        Label("chinese_tip", language.transform, "中文提示").gameObject.AddComponent<Chinese_show>();
        Label("start_label", language.transform, "开始游戏").gameObject.AddComponent<ItemTransalte>().transstr = "Start";
        Make("GameManager").AddComponent<GameManager>();

        // Gravity is off so the body is not pulled down. Its solid 1×1×1 box is tested against
        // every trigger box each physics step.
        GameObject runner = Make("Player");
        runner.AddComponent<Rigidbody>().useGravity = false;
        Box(runner, false);
        Player player = runner.AddComponent<Player>();
        player.speed_player = 10;
        player.horizontal_speed = 1;
        player.coins_parent = Make("coins_parent", runner.transform, 0, 1);
        player.coins_pos = new List<GameObject>();
        // Twenty slots, four to a row. x = i % 4 - 1.5 gives -1.5, -0.5, 0.5 and 1.5, and i / 4 is
        // integer division. So i = 6 sits at (0.5, 0.3, -1), and the fifth row is at y 1.2.
        for (int i = 0; i < 20; i++) player.coins_pos.Add(Make("coins_pos", player.coins_parent.transform, i % 4 - 1.5f, i / 4 * 0.3f, -1));
        player.list_coins = new List<GameObject>();
        player.list_coin_finish = new List<GameObject>();
        player.coin_pref = new[] { CoinPrefab(coin_type.coin_50), CoinPrefab(coin_type.coin_25), CoinPrefab(coin_type.coin_5) };
        player.pos_coin_finish = Make("pos_coin_finish", null, 0, 0, 70);
        player.pos_pref = Host.Prefab(Make("pos_pref"));

        // CamFollow takes its offset at Start, while the runner is at the origin, so it trails at
        // (0, 10, -10) from it.
        CamFollow cam = Make("Camera", null, 0, 10, -10).AddComponent<CamFollow>();
        cam.target = runner.transform;
        cam.final_pos = Make("final_view", null, 0, 30, 40).transform;

        // The track: 0.5 + 0.5 + 0.5 + 0.25, × 4 on the left lane (its linked gate on the right is
        // spent with it), + 0.05, then × 3 back in the middle.
        Coin(coin_type.coin_50, 0, 8);
        Gate(type_operation.increase, 50, 0, 14);
        Coin(coin_type.coin_25, 0, 20);
        OperationType left = Gate(type_operation.multi, 4, -6, 30);
        OperationType right = Gate(type_operation.decrease, 100, 6, 30);
        left.other_collider = right;
        right.other_collider = left;
        Coin(coin_type.coin_5, -6, 36);
        Pickup("barrell", 6, 40);
        Gate(type_operation.multi, 3, 0, 46);
        // The finish box is 30 wide, so the runner meets it from any lane.
        Pickup("finish", 0, 55, 30);
        // The three zones sit 20 below the track at z 70. Being 6 wide and 9 apart, they leave
        // 3-wide gaps between them.
        Pickup("mlt_2", -9, 70, 6, -20);
        Pickup("mlt_3", 0, 70, 6, -20);
        Pickup("mlt_5", 9, 70, 6, -20);
        return player;
    }

    /// <summary>Presses, drags the pointer by dx pixels over the given frames, and lets go.</summary>
    public static void Drag(float dx, int frames, bool release = true)
    {
        // The press lands on this first frame, when Input.down is set for that frame only. Each
        // later frame moves the pointer by dx / frames, so Drag(-300, 6) steps 50 pixels a frame.
        Host.Pointer(500, 100, true);
        Host.Frame();
        for (int i = 1; i <= frames; i++)
        {
            Host.Pointer(500 + dx * i / frames, 100, true);
            Host.Frame();
        }
        // No frame follows here. The release, or with release false the pointer held at 500 + dx,
        // takes effect on the caller's next frame.
        Host.Pointer(500 + dx, 100, !release);
    }

    public static void Main()
    {
        Player player = Build();
        // The first frame runs every Awake and OnEnable, then each Start, so the line printed next
        // shows the state right after load.
        Host.Frame();
        UiManager ui = UiManager.instance;
        System.Console.WriteLine("counter " + ui.counter_text.text + ", coins on the runner " + player.list_coins.Count);
        ui.start_game();
        // Play(2.2f) plays about 110 frames of 0.02 s.
        Host.Play(2.2f);
        Drag(-300, 6);
        Host.Play(1.5f);
        Drag(300, 6);
        // The loop stops once tip_panel shows, or after 500 frames if it never does.
        for (int i = 0; i < 500 && !ui.tip_panel.activeSelf; i++) Host.Frame();
        System.Console.WriteLine("finish reached, counter " + ui.counter_text.text);
        // tip_double comes before tip_continue, which hides the tip panel and calls Player.Finish.
        ui.tip_double();
        ui.tip_continue();
        Host.Play(1.1f);
        // With release false the pointer stays held at 950 after the drag. The wait below gives up
        // after 3000 frames if the win panel never shows.
        Drag(450, 9, false);
        for (int i = 0; i < 3000 && !ui.win_panel.activeSelf; i++) Host.Frame();
        System.Console.WriteLine("counter " + player.counter.ToString("0.00") + ", money " + ui.money_text.text + ", total " + ui.total_text.text);
        foreach (GameObject panel in new[] { ui.start_panel, ui.tip_panel, ui.win_panel, ui.lose_panel })
            if (panel.activeSelf) System.Console.WriteLine(panel.name + " is showing");
    }
}
