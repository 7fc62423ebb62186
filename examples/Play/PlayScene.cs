// The one scene of the game, built in code with the game's real classes, as the Unity scene would hold it: the
// managers, the canvas with every panel of TSUIController and its controller, and the prefabs (shot ball, coin,
// end point, level button, effect item, saw tooth, and a few levels). Every object is named after the field that
// holds it, unless the code looks it up under another name ("Sight", "BlockParent", "Endpoint_Particle",
// "centerball", "BlockArea", "SlideBlock", the prefabs' names). Button clicks, the GUIAnim end events and the
// animation events are wired as the scene would. The root "Scene" is built inactive; Activate wakes it all at once.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the game's single scene in code under an inactive root. The root holds prefab templates,
/// managers, a camera and a canvas, whose panels are assigned to TSUIController and whose level
/// data is assigned to GameManager. Build creates everything top down with the small helpers at the
/// end, wiring button listeners and animation end events as it goes. Activate must be called
/// afterwards so every Awake runs with all references already set. The number of levels, level
/// buttons and level-select pages follows LevelCount and PageLevels, which are also handed to
/// GameManager.
/// </summary>
public static class PlayScene
{
    /// <summary>The number of levels built (GameManager.designLevel[0]). Five, so that once they are all won the
    /// unlocked level reaches the remote config's ad_enable_level (5) and interstitials can show.</summary>
    public const int LevelCount = 5;

    /// <summary>The last level of each level-select page (GameManager.Chapter1_PageLevels).</summary>
    static readonly int[] PageLevels = { 3, LevelCount };

    /// <summary>Builds the whole scene under an inactive root "Scene"; nothing wakes until Activate.</summary>
    public static GameObject Build()
    {
        GameObject root = new GameObject("Scene");
        // Inactive from the start, so adding components below runs no Awake or OnEnable; the
        // scripts wake only in Activate, with their fields already filled.
        root.SetActive(false);

        // Prefab templates: active themselves, kept under an inactive holder, so copies are active and nothing here wakes.
        GameObject prefabs = Go(root, "Prefabs");
        prefabs.SetActive(false);
        // The ball is built first because the levels, the main menu and the level select all refer
        // to it.
        GameObject ball = BuildBall(prefabs);
        GameObject coin = Go(prefabs, "Coin");
        // The visible CoinPart carries the Coin tag, the trigger and the moving script. Its
        // parent, Coin, is the prefab handed to the levels.
        GameObject coinPart = Tag(Img(coin, "CoinPart").gameObject, "Coin");
        Trigger<CircleCollider2D>(coinPart);
        coinPart.AddComponent<CoinMoveController>();
        GameObject endpoint = Img(prefabs, "Endpoint").gameObject;
        // The saw tooth template is a trigger tagged for the saw collider; BuildSawBlock gives it
        // to each saw block.
        GameObject sawTooth = Tag(Img(prefabs, "sawTooth").gameObject, "Block_sawtooth_collider");
        Trigger<PolygonCollider2D>(sawTooth);
        GameObject effectItem = Img(prefabs, "EffectItem").gameObject;
        Txt(effectItem, "Value");
        GameObject wipe = Go(prefabs, "TransitionWipe");
        // The wipe starts from the right side.
        wipe.AddComponent<TransitionOrderSideWipe>()._startSide = TransitionStartSide.Right;
        GameObject halo = Go(prefabs, "Halo");
        Img(halo, "Ring").gameObject.AddComponent<GUIAnim>();
        // The template level button, numbered 0, becomes TSUIController.levelBtn. The numbered
        // buttons on the pages are built separately by BuildLevelPanel.
        Button levelBtnPrefab = LevelButton(prefabs, "LevelBtn", 0);
        GameObject[] levels = new GameObject[LevelCount];
        for (int i = 0; i < LevelCount; i++)
        {
            // Every level is a template under the inactive holder; the array is handed to
            // GameManager.levels1 at the end.
            levels[i] = BuildLevel(prefabs, i, ball, coin, endpoint, sawTooth);
        }

        // Managers, in the order their Awake and Start run.
        GameObject managers = Go(root, "Managers");
        Go(managers, "GameDataController").AddComponent<GameDataController>();
        Go(managers, "LocalizationService").AddComponent<LocalizationService>();
        Go(managers, "GUIAnimSystem").AddComponent<GUIAnimSystem>();
        FunctionSwitchController switches = Go(managers, "FunctionSwitchController").AddComponent<FunctionSwitchController>();
        // bUseAimAt is 1, while bDisplayLaser and bAccurateOperation are 0.
        switches.bUseAimAt = 1;
        switches.bDisplayLaser = 0;
        switches.bAccurateOperation = 0;
        Go(managers, "TSAppEventTrackerController").AddComponent<TSAppEventTrackerController>();
        // Every AudioClip field of the sound controller is filled here, before any Awake can read
        // it.
        BuildSound(managers);
        Go(managers, "ADSController").AddComponent<ADSController>();
        IAPController iap = Go(managers, "IAPController").AddComponent<IAPController>();
        Go(managers, "TSNotification").AddComponent<TSNotification>();
        CollectingEffectController effects = Go(managers, "CollectingEffectController").AddComponent<CollectingEffectController>();
        effects.obj_EffectItem = effectItem;
        Transitioner transitioner = Go(managers, "Transitioner").AddComponent<Transitioner>();
        transitioner._transitionOrderPrefab = wipe;
        GameManager gm = Go(managers, "GameManager").AddComponent<GameManager>();
        TSUIController ui = Go(managers, "TSUIController").AddComponent<TSUIController>();
        Go(managers, "EventSystem").AddComponent<EventSystem>();
        // The MainCamera tag lets Camera.main find this camera. PlayHost reads its background
        // colour for the snapshot.
        GameObject cam = Tag(Go(managers, "Main Camera"), "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<RandomCameraColor>();
        cam.AddComponent<kick>();

        // The canvas: screen coordinates run 0..1080 x 0..1920, its centre at (540, 960).
        GameObject canvasGo = Go(root, "Canvas", 540, 960);
        ((RectTransform)canvasGo.transform).sizeDelta = new Vector2(1080, 1920);
        Canvas canvas = canvasGo.AddComponent<Canvas>();
        CanvasScaler scaler = canvasGo.AddComponent<CanvasScaler>();
        // Scales with the screen against 1080 by 1920; a match of 0.5 weighs width and height
        // equally.
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        scaler.referenceResolution = new Vector2(1080, 1920);
        scaler.matchWidthOrHeight = 0.5f;
        canvasGo.AddComponent<GraphicRaycaster>();
        // Tagged Theme_Bg, so PlayHost finds this image and prints its colour on the theme line.
        Tag(Img(canvasGo, "Background").gameObject, "Theme_Bg");

        // Game, level select and main menu (the main menu is the one active at load).
        ui.gamePanel = BuildGamePanel(canvasGo, gm, ui);
        ui.levelSelectPanel = BuildLevelPanel(canvasGo, ball, halo, ui);
        ui.mainPanel = BuildMainPanel(canvasGo, ball, ui, iap);

        // The gold counter and the point the gold effects start from.
        GameObject goldGroup = Go(canvasGo, "obj_GoldGroup", 289, 1000);
        Tag(Img(goldGroup, "GoldIcon", -60, 0).gameObject, "Theme_Gold");
        gm.txt_GoldText = Txt(goldGroup, "txt_GoldText");
        gm.obj_GoldGroup = goldGroup;
        ui.obj_GoldGroup = goldGroup;
        // The popup point sits at the canvas centre, since Go places it at local (0, 0).
        gm.GemPopupPoint = Go(canvasGo, "GemPopupPoint");

        // Popups.
        ui.pausePanel = BuildPausePanel(canvasGo);
        ui.winPanel = BuildWinPanel(canvasGo);
        ui.losePanel = BuildLosePanel(canvasGo);
        ui.giftBoxPanel = BuildGiftBoxPanel(canvasGo);
        ui.shopPanel = BuildShopPanel(canvasGo, iap);
        ui.settingPanel = BuildSettingPanel(canvasGo, ui);
        ui.languagePanel = BuildLanguagePanel(canvasGo);
        ui.guidePanel = BuildGuidePanel(canvasGo);
        // Each of these panels has one close button that calls its matching Hide method on
        // TSUIController.
        ui.NewComerPanel = SimplePanel(canvasGo, "NewComerPanel", () => ui.HideNewComer());
        // The purchase id passed for each buy button is used as written.
        Btn(ui.NewComerPanel, "BuyBtn", () => iap.Purchase("special299"), 0, -200);
        ui.TimeLimitPanel = SimplePanel(canvasGo, "TimeLimitPanel", () => ui.HideTimeLimit());
        Btn(ui.TimeLimitPanel, "BuyBtn", () => iap.Purchase("sales499"), 0, -200);
        ui.creditsPanel = SimplePanel(canvasGo, "creditsPanel", () => ui.HideCredits());
        ui.sharePanel = SimplePanel(canvasGo, "sharePanel", () => ui.HideShare());
        ui.taskPanel = SimplePanel(canvasGo, "taskPanel", () => ui.HideTask());
        ui.debugColorPanel = SimplePanel(canvasGo, "debugColorPanel", () => ui.HideDebugColor());
        ui.optionPropPanel = SimplePanel(canvasGo, "optionPropPanel", () => ui.HideOptionProp());
        // Each name must be a public field of TSUIController, or GetField returns null and
        // SetValue throws. These panels close by hiding themselves.
        foreach (string name in new[] { "adsPanel", "soundPanel", "musicPanel", "skinPanel", "ratePanel", "rewardGuidePanel" })
        {
            GameObject panel = SimplePanel(canvasGo, name, null);
            typeof(TSUIController).GetField(name).SetValue(ui, panel);
        }
        ui.tipPanel = BuildTipPanel(canvasGo);
        ui.confirmPanel = BuildConfirmPanel(canvasGo);
        // The translate panel only holds its two fade images; TSUIController gets it through
        // translatePanel.
        GameObject translate = Panel(canvasGo, "translatePanel");
        Img(translate, "Fade1");
        Img(translate, "Fade2");
        ui.translatePanel = translate;

        // TSUIController's other references.
        ui.transitioner = transitioner;
        ui.levelBtn = levelBtnPrefab;
        // A fresh material named BgMaterial is handed to TSUIController.
        ui.BgMaterial = new Material { name = "BgMaterial" };
        ui.canvas_MainUICanvas = canvas;

        // GameManager's references.
        gm.designLevel = new int[] { LevelCount };
        // A copy, so writes into GameManager's array cannot change PageLevels.
        gm.Chapter1_PageLevels = (int[])PageLevels.Clone();
        gm.levels1 = levels;
        gm.mainCanvas = canvas;
        return root;
    }

    /// <summary>Sets the scene active: every Awake sees the whole scene, as a scene load does.</summary>
    public static void Activate(GameObject root)
    {
        // Activating the root wakes every active object below it, so each Awake runs after the
        // whole scene exists.
        root.SetActive(true);
    }

    // ---------------------------------------------------------------- managers and prefabs

    static TSSoundController BuildSound(GameObject parent)
    {
        GameObject go = Go(parent, "TSSoundController");
        TSSoundController s = go.AddComponent<TSSoundController>();
        // The music source loops at volume 0.5, which PlayHost prints as "music volume 0.5".
        s.mainAudioSource = Go(go, "mainAudioSource").AddComponent<AudioSource>();
        s.mainAudioSource.clip = Clip("music");
        s.mainAudioSource.loop = true;
        s.mainAudioSource.volume = 0.5f;
        s.secondAudioSource = Go(go, "secondAudioSource").AddComponent<AudioSource>();
        // Every public AudioClip field gets a clip named after the field, so recorded sounds can
        // be told apart by name.
        foreach (var f in typeof(TSSoundController).GetFields())
        {
            if (f.FieldType == typeof(AudioClip)) f.SetValue(s, Clip(f.Name));
        }
        // The hit sounds are one clip in an array.
        s.hitClips = new[] { Clip("hitClip") };
        return s;
    }

    /// <summary>The shot ball (also the menu's and the level select's ball): a solid collider to bounce off
    /// reflecting blocks, a trigger collider for the rest, the ball's script and the magnet.</summary>
    static GameObject BuildBall(GameObject parent)
    {
        GameObject ball = Tag(Img(parent, "ShootBall").gameObject, "PlayerTrigger");
        Rigidbody2D body = ball.AddComponent<Rigidbody2D>();
        // Gravity scale 0 keeps the ball from falling, so only its own motion moves it.
        body.gravityScale = 0;
        // The solid collider and the trigger have the same radius of 20.
        ball.AddComponent<CircleCollider2D>().radius = 20;
        Trigger<CircleCollider2D>(ball).radius = 20;
        ball.AddComponent<ShootBallController>();
        // The magnet's scope is set to 2000.
        ball.AddComponent<Magnet>().magnetScope = 2000;
        return ball;
    }

    /// <summary>A level: launcher, sight, end point, two coin places, blocks (a reflector, a saw block, a switch that
    /// flips the saws or fades the block); level 1 has the guide text, level 2 a movable block and a magnet, level 3
    /// a fading saw block and fire, level 4 another aim range, a fading reflector and a moving block, level 5 saws hidden
    /// until the switch.</summary>
    static GameObject BuildLevel(GameObject parent, int index, GameObject ball, GameObject coin, GameObject endpoint, GameObject sawTooth)
    {
        // Level 4 (index 3) aims within 10..80 degrees; every other level aims within -45..45.
        float min = index == 3 ? 10 : -45, max = index == 3 ? 80 : 45;
        // The Level tag is how PlayHost finds the level in play; only an active copy can be found
        // that way.
        GameObject level = Tag(Go(parent, "Level" + (index + 1)), "Level");
        LevelInfoController info = level.AddComponent<LevelInfoController>();

        GameObject launcher = Tag(Img(level, "Launcher", 0, -600).gameObject, "BallController");
        // The launcher starts at the middle of its range: 0 degrees, or 45 on level 4.
        launcher.transform.localRotation = Quaternion.Euler(0, 0, (min + max) / 2);
        Img(launcher, "centerball");
        GameObject laser = Go(launcher, "laserSys");
        laser.AddComponent<eageramoeba.Lasers.laser>();
        // The save object sits at the launcher's position.
        GameObject saveObject = Go(level, "saveObject", 0, -600);

        GameObject sight = Tag(Img(level, "Sight", 0, -600).gameObject, "Sight");
        sight.AddComponent<Animator>();
        GameObject areaMin = Img(sight, "obj_SightareaMin").gameObject;
        // The min and max markers show the range edges. The sight area starts at the min edge, and
        // PlayHost prints the markers as the aim window.
        areaMin.transform.localRotation = Quaternion.Euler(0, 0, min);
        GameObject areaMax = Img(sight, "obj_SightareaMax").gameObject;
        areaMax.transform.localRotation = Quaternion.Euler(0, 0, max);
        GameObject sightArea = Img(sight, "obj_SightArea").gameObject;
        sightArea.transform.localRotation = Quaternion.Euler(0, 0, min);
        GameObject sightBall = Img(sight, "obj_SightBall").gameObject;

        GameObject end = Tag(Img(level, "EndPoint", 0, 600).gameObject, "EndPoint");
        // The end point is a trigger with radius 40.
        Trigger<CircleCollider2D>(end).radius = 40;
        end.AddComponent<LookRotate>();
        Go(level, "Endpoint_Particle", 0, 600).AddComponent<ParticleSystem>();
        // Two coin slots, left and right. PlayHost counts a slot as collected when it has no
        // children.
        GameObject coin0 = Go(level, "CoinPos0", -250, 150);
        GameObject coin1 = Go(level, "CoinPos1", 250, 150);
        GameObject giftPos = Go(level, "GiftBoxPos", 0, 400);

        // The block holder is named BlockParent because the code looks it up under that name; the
        // launcher's BlockParent field also points at it.
        GameObject blocks = Go(level, "BlockParent");
        GameObject reflect = Tag(Img(blocks, "ReflectBlock", -300, -100).gameObject, "Block_reflect_collider");
        reflect.AddComponent<BoxCollider2D>();
        // Only level 3 (index 2) gets a saw block that fades.
        GameObject saw = BuildSawBlock(blocks, "SawBlock", 200, 0, sawTooth, index == 2);
        // Saw teeth start hidden only on level 5 (index 4).
        saw.GetComponent<SawToothSharpController>().isShowSaw = index != 4;
        GameObject sw = Tag(Img(blocks, "Switch", -200, 300).gameObject, "Switch");
        Trigger<BoxCollider2D>(sw);
        SwitchProperty prop = sw.AddComponent<SwitchProperty>();
        // Levels 1, 3 and 5 get Switch_reverse; levels 2 and 4 get Switch_fade.
        prop.str_SwitchName = index % 2 == 0 ? "Switch_reverse" : "Switch_fade";
        prop.img_Inner = Img(sw, "img_Inner");
        prop.img_Close = Img(sw, "img_Close");

        // Level 2 gets a movable block and a magnet item.
        if (index == 1)
        {
            GameObject mover = Go(blocks, "MoveBlock", 0, -100);
            GameObject area = Tag(Img(mover, "BlockArea").gameObject, "Block_reflect_collider");
            area.AddComponent<BoxCollider2D>();
            mover.AddComponent<MoveBlockController>().BlockArea = area;
            // The movable block's area is also listed on the level info.
            info.list_moveBlock.Add(area);
            GameObject magnet = Tag(Img(level, "MagnetItem", 0, 300).gameObject, "Magnet");
            Trigger<CircleCollider2D>(magnet);
        }
        // Level 3 gets a fire emitter trigger.
        if (index == 2)
        {
            GameObject fire = Tag(Img(blocks, "FireEmitter", 300, 300).gameObject, "FireEmitter");
            Trigger<BoxCollider2D>(fire);
        }
        // Level 4 makes its reflector fade and adds a block that moves on its own.
        if (index == 3)
        {
            // The fading script sits on the reflector and fades that same object.
            BlockReflectFading fading = reflect.AddComponent<BlockReflectFading>();
            fading.obj_BlockReflect = reflect;
            fading.speed = 0.5f;
            fading.fAlphaMin = 0.2f;
            GameObject moving = Tag(Img(blocks, "MovingBlock", -200, 0).gameObject, "Block_reflect_collider");
            moving.AddComponent<BoxCollider2D>();
            AutoMoveBlockController mover = moving.AddComponent<AutoMoveBlockController>();
            mover.BlockArea = moving;
            mover.speed = 2;
            mover.moveDistance = 200;
            mover.isLoop = true;
        }
        // Levels other than 1 get an empty guide array rather than null.
        GameObject[] guides = new GameObject[0];
        if (index == 0)
        {
            guides = new[] { Tag(Txt(level, "Guide", "Pull back from the launcher, then let go", 0, -350).gameObject, "Guide") };
        }

        BallController bc = launcher.AddComponent<BallController>();
        bc.shootball = ball;
        bc.laserSys = laser;
        bc.saveObject = saveObject;
        bc.BlockParent = blocks;
        // Both point lists are empty arrays, not null.
        bc.zhangaiPoints = new GameObject[0];
        bc.zhangaiPoints2 = new GameObject[0];
        bc.fArrowRotateRangeMin = min;
        bc.fArrowRotateRangeMax = max;
        // True whenever the aim range goes below zero, which is every level but level 4.
        bc.bHasMinus = min < 0;
        bc.obj_Sight = sight;
        bc.obj_SightArea = sightArea;
        bc.obj_SightBall = sightBall;
        launcher.AddComponent<AnimEvents>();
        // PlayHost's animator listing skips this animator because the object carries a
        // BallController.
        launcher.AddComponent<Animator>();

        // The maximum bounce count is 3 on every level.
        info.i_MaxBounceCount = 3;
        info.obj_EndPoint = end;
        info.obj_GiftBoxPos = giftPos;
        info.obj_CoinsPos = new[] { coin0, coin1 };
        info.prefab_Coin = coin;
        info.prefab_EndPoint = endpoint;
        info.obj_Switchs = new[] { sw };
        info.obj_NeedChange = new[] { saw };
        info.sightObject = sight;
        info.GuideObject = guides;
        info.GuideAnim = new GUIAnim[0];
        // The hint points to the middle of the aim range.
        info.HintRotation = (min + max) / 2;
        info.obj_SightareaMin = areaMin;
        info.obj_SightareaMax = areaMax;
        return level;
    }

    static GameObject BuildSawBlock(GameObject parent, string name, float x, float y, GameObject sawTooth, bool fading)
    {
        // The block is tagged Block_sawtooth, while its body is tagged as a reflecting collider,
        // so the body reflects.
        GameObject saw = Tag(Go(parent, name, x, y), "Block_sawtooth");
        GameObject body = Tag(Img(saw, "NormalArea").gameObject, "Block_reflect_collider");
        body.AddComponent<BoxCollider2D>();
        SawToothSharpController c = saw.AddComponent<SawToothSharpController>();
        c.iColorType = 1;
        c.m_normalArea = body;
        // Four empty holders, one per side, all under the block.
        c.upObject = Go(saw, "up");
        c.downObject = Go(saw, "down");
        c.leftObject = Go(saw, "left");
        c.rightObject = Go(saw, "right");
        c.sawTooth = sawTooth;
        // The body's width and height are set to 120 by 60.
        c.m_normalWidth = 120;
        c.m_normalHeight = 60;
        c.isShowSaw = true;
        // When fading, the fade covers the body and all four side holders.
        if (fading)
        {
            BlockSawtoothFading f = saw.AddComponent<BlockSawtoothFading>();
            f.obj_BlockReflect = body;
            f.objs_Sawtooths = new[] { c.upObject, c.downObject, c.leftObject, c.rightObject };
            f.speed = 0.5f;
            f.fAlphaMin = 0.2f;
        }
        return saw;
    }

    /// <summary>A level-select button: its number, the state panels LevelBtnController switches between
    /// (0 current, 1 locked, 2..4 passed with 0..2 coins, 5 skipped) and the saw ring.</summary>
    static Button LevelButton(GameObject parent, string name, int number, float x = 0, float y = 0)
    {
        Button b = Btn(parent, name, null, x, y);
        GameObject go = Tag(b.gameObject, "LevelBtn");
        Trigger<BoxCollider2D>(go);
        LevelBtnController c = go.AddComponent<LevelBtnController>();
        // The order matches PlayHost's ButtonState names: current, locked, passed with 0, 1 or 2
        // coins, then skipped.
        string[] states = { "Curr", "Cannot", "Pass0", "Pass1", "Pass2", "Skip" };
        c.obj_Panels = new GameObject[states.Length];
        for (int i = 0; i < states.Length; i++)
        {
            GameObject p = Img(go, states[i]).gameObject;
            // Pass0 to Pass2 each get a center image and a leap image numbered 0 to 2.
            if (i >= 2 && i <= 4)
            {
                Img(p, "center");
                Img(p, "leap" + (i - 2));
            }
            c.obj_Panels[i] = p;
        }
        // Only the current-level panel rotates.
        c.obj_Panels[0].AddComponent<RotatingOffset>();
        c.saw = Img(go, "saw").gameObject;
        // The button's text is its number, which PlayHost uses as the button's name.
        c.txt_Level = Txt(go, "txt_Level", number.ToString());
        // A click on the level button calls the controller's click handler.
        b.onClick.AddListener(c.LevelBtnClick);
        return b;
    }

    // ---------------------------------------------------------------- main menu, level select, game

    static GameObject BuildMainPanel(GameObject canvas, GameObject ball, TSUIController ui, IAPController iap)
    {
        GameObject panel = Go(canvas, "mainPanel");
        StartPanelController c = panel.AddComponent<StartPanelController>();
        c.obj_LogoGroup = Go(panel, "obj_LogoGroup", 0, 1000);
        Tag(Img(c.obj_LogoGroup, "Logo").gameObject, "Theme_Main");
        // The logo group's move-in end calls LogoMoveInEnd.
        Anim(c.obj_LogoGroup, c.LogoMoveInEnd);
        c.obj_GiftBtnGroup = Go(panel, "obj_GiftBtnGroup", -293, 1000);
        c.GiftBtn = Btn(c.obj_GiftBtnGroup, "GiftBtn", c.ShowGiftBox);
        c.GiftBtn.gameObject.AddComponent<Animation>();
        c.GiftCD = Txt(c.GiftBtn.gameObject, "GiftCD");
        c.secondGiftBtn = Btn(c.obj_GiftBtnGroup, "secondGiftBtn", c.ShowNewComerPackage, 120, 0);
        c.obj_NewComerPackage = c.secondGiftBtn.gameObject;
        c.obj_TimeLimitPackage = Btn(c.obj_GiftBtnGroup, "obj_TimeLimitPackage", c.ShowTimeLimit, 240, 0).gameObject;
        c.img_Banner = Img(panel, "img_Banner", 0, 800);
        c.img_Banner.gameObject.AddComponent<Button>().onClick.AddListener(c.BannerBtnClick);
        // The banner is clickable, and its move-out end calls BannerFadeOutEnd.
        Anim(c.img_Banner.gameObject, null, c.BannerFadeOutEnd);

        c.obj_BtnGroup = Go(panel, "obj_BtnGroup");
        // Both the start button and btn_1Btn call GotoMode.
        c.btn_StartBtn = Btn(c.obj_BtnGroup, "btn_StartBtn", c.GotoMode, 0, -700);
        c.btn_1Btn = Btn(c.obj_BtnGroup, "btn_1Btn", c.GotoMode, 0, -508);
        Tag(c.btn_1Btn.gameObject, "Theme_Button");
        // The rotating play image sits inside btn_1Btn.
        c.scri_Rotating_PlayImg = Img(c.btn_1Btn.gameObject, "PlayImg").gameObject.AddComponent<Rotating>();
        c.btn_2Btn = Btn(c.obj_BtnGroup, "btn_2Btn", c.ShowLeaderBoard, -155, -30);
        c.btn_3Btn = Btn(c.obj_BtnGroup, "btn_3Btn", c.ChangeTheme, 155, -30);
        c.btn_4Btn = Btn(c.obj_BtnGroup, "btn_4Btn", null, 0, -30);
        // The lambda reads c.btn_4Btn at click time, after the assignment, and passes that
        // button's image.
        c.btn_4Btn.onClick.AddListener(() => c.SoundToggleClick(c.btn_4Btn.image));

        c.tog_UseNotification = Img(panel, "tog_UseNotification").gameObject.AddComponent<Toggle>();
        // The settings group (opened by settingBtn) and the shop group (closed with it).
        c.settingBtn = Btn(panel, "settingBtn", c.SettingClick, -440, -860);
        c.m_SettingGroup = Go(panel, "m_SettingGroup", -440, -700);
        c.m_SettingGroup.AddComponent<Animator>();
        Image soundImg = null;
        // The lambda captures the variable soundImg, not its value. It is assigned on the next
        // line, before any click, so a click passes the button's image.
        Button soundBtn = Btn(c.m_SettingGroup, "SoundBtn", () => c.SoundToggleClick(soundImg), 0, 0);
        soundImg = soundBtn.image;
        Btn(c.m_SettingGroup, "ThemeBtn", c.ChangeTheme, 0, 100);
        Btn(c.m_SettingGroup, "InfoBtn", c.InfoBtnClick, 0, 200);
        Btn(c.m_SettingGroup, "LeaderBoardBtn", c.ShowLeaderBoard, 0, 300);
        Btn(c.m_SettingGroup, "SettingPanelBtn", c.SettingBtnClick, 0, 400);
        Btn(c.m_SettingGroup, "LanguageBtn", c.OpenLanguage, 0, 500);
        Btn(c.m_SettingGroup, "EmailBtn", c.ToggleButton_1, 0, 600);
        Btn(c.m_SettingGroup, "FacebookBtn", c.FbPraise, 0, 700);
        Btn(c.m_SettingGroup, "TwitterBtn", c.TwitterPraise, 0, 800);
        Btn(c.m_SettingGroup, "ShareBtn", c.ShowSharePanel, 0, 900);
        c.shopBtn = Btn(panel, "shopBtn", c.ShowShop, 440, -860);
        c.m_ShopGroup = Go(panel, "m_ShopGroup", 440, -700);
        c.m_ShopGroup.AddComponent<Animator>();
        Btn(c.m_ShopGroup, "ShopBtn", c.ShopBtnClick, 0, 0);
        Btn(c.m_ShopGroup, "NoAdsBtn", () => iap.Purchase("noads"), 0, 100);
        // Restore is wired straight to the IAP controller.
        Btn(c.m_ShopGroup, "RestoreBtn", iap.RestorePurchases, 0, 200);

        c.tran_ShootPos = Go(panel, "tran_ShootPos", 0, -300).transform;
        c.goTransform = Go(panel, "goTransform", 0, -300).transform;
        // goTransform sits with tran_ShootPos at (0, -300) and is turned -20 degrees.
        c.goTransform.localRotation = Quaternion.Euler(0, 0, -20);
        // The menu's ball is the shared ball template.
        c.shootball = ball;
        return panel;
    }

    static GameObject BuildLevelPanel(GameObject canvas, GameObject ball, GameObject halo, TSUIController ui)
    {
        GameObject panel = Panel(canvas, "levelSelectPanel");
        LevelPanelController c = panel.AddComponent<LevelPanelController>();
        panel.AddComponent<FingerEvent>();
        // The mask sits at y 1188 and holds the strip of pages.
        c.MaskObject = Go(panel, "MaskObject", 0, 1188);
        c.obj_Level_Pages_Parent = Go(c.MaskObject, "obj_Level_Pages_Parent");
        c.obj_Level_Pages = new GameObject[PageLevels.Length];
        int number = 0;
        for (int p = 0; p < PageLevels.Length; p++)
        {
            // Pages are laid side by side, 750 units apart.
            GameObject page = Go(c.obj_Level_Pages_Parent, "Page" + (p + 1), p * 750, 0);
            LevelPageProperty prop = page.AddComponent<LevelPageProperty>();
            prop.obj_PageBg = Img(page, "obj_PageBg").gameObject;
            // Page size is its last level minus the levels already placed: 3 - 0 = 3, then 5 - 3 =
            // 2.
            prop.obj_Levels = new GameObject[PageLevels[p] - number];
            for (int b = 0; b < prop.obj_Levels.Length; b++)
            {
                number++;
                // Buttons sit at x -250, 0 and 250, and their numbers continue across pages, so
                // page 2 holds 4 and 5.
                prop.obj_Levels[b] = LevelButton(page, "LevelBtn" + number, number, b * 250 - 250, 200).gameObject;
            }
            c.obj_Level_Pages[p] = page;
        }
        // obj_Page2 reads index 1, so PageLevels must have at least two entries.
        c.obj_Page1 = c.obj_Level_Pages[0];
        c.obj_Page2 = c.obj_Level_Pages[1];
        c.iTotalLevelsNum = LevelCount;
        // The first button of the first page.
        c.btn_LevelBtn = c.obj_Level_Pages[0].GetComponent<LevelPageProperty>().obj_Levels[0].GetComponent<Button>();
        c.txt_currChapter = Txt(panel, "txt_currChapter", "1", 0, 800);
        c.txt_CurrLevelMark = Txt(panel, "txt_CurrLevelMark", "", 0, -200);
        c.btn_BackBtn = Btn(panel, "btn_BackBtn", c.GotoMain, -295, 1165);
        // The previous and next buttons call MoveToNextPage with 0 and 1.
        Button prev = Btn(panel, "btn_PrevBtn", () => c.MoveToNextPage(0), -450, 200);
        c.btn_NextBtn = Btn(panel, "btn_NextBtn", () => c.MoveToNextPage(1), 450, 200);
        LevelMarkController marks = panel.AddComponent<LevelMarkController>();
        marks.objs_Mark = new GameObject[PageLevels.Length];
        // One mark per page, at x -20 and 20.
        for (int p = 0; p < PageLevels.Length; p++) marks.objs_Mark[p] = Img(panel, "Mark" + (p + 1), p * 40 - 20, -250).gameObject;
        // The arrows the marks use are the previous and next buttons' own images.
        marks.img_LeftArrow = prev.image;
        marks.img_RightArrow = c.btn_NextBtn.image;
        c.obj_Point0 = Go(panel, "obj_Point0");
        c.obj_Point1 = Go(panel, "obj_Point1");
        c.obj_Point2 = Go(panel, "obj_Point2");
        c.obj_Halo = halo;
        // An empty array rather than null.
        c.obj_LevelBtnPos = new GameObject[0];
        c.obj_LevelMaskPanel = Go(panel, "obj_LevelMaskPanel");
        c.tran_Shooter = Img(panel, "tran_Shooter", 0, -700).transform;
        c.obj_ShootBall = ball;
        c.RankingObject = Btn(panel, "RankingObject", c.LeaderBoardBtnClick, -770, -372).gameObject;
        c.TaskObject = Btn(panel, "TaskObject", c.taskClick, 770, -372).gameObject;
        // The red point sits on the task button's corner.
        c.RedPoint = Img(c.TaskObject, "RedPoint", 40, 40);
        c.ArchieveButton = Btn(panel, "ArchieveButton", c.ArchieveClick, 0, -850);
        // The achievement button moves the mode panel in and out.
        c.ArchieveObject = BuildModePanel(panel, ui);
        c.Sight = Img(panel, "SelectSight", 0, -700).gameObject;
        c.Sight.AddComponent<Animator>();
        c.Ball = Img(panel, "Ball", 0, -700).gameObject;
        c.img_Cover = Img(panel, "img_Cover");
        // The cover starts hidden.
        c.img_Cover.gameObject.SetActive(false);
        // grid is a GameObject field of TSUIController, so PlayHost skips it by name when listing
        // panels.
        ui.grid = Go(panel, "grid");
        return panel;
    }

    /// <summary>The chapter progress and hint countdown (ModePanelController), shown by the level select's
    /// achievement button (LevelPanelController.ArchieveClick moves it in and out).</summary>
    static GUIAnim BuildModePanel(GameObject parent, TSUIController ui)
    {
        GameObject go = Img(parent, "ArchieveObject", 0, -600).gameObject;
        GUIAnim anim = Anim(go);
        ModePanelController m = go.AddComponent<ModePanelController>();
        // Each array holds one entry, for the one chapter built.
        m.txt_ChapterPrg = new[] { Txt(go, "txt_ChapterPrg") };
        m.img_ChapterPrg = new[] { Img(go, "img_ChapterPrg") };
        m.img_ChapterLocker = new[] { Img(go, "img_ChapterLocker") };
        m.txt_DebugText = Txt(go, "txt_DebugText");
        m.btn_GetHintBtn = Btn(go, "btn_GetHintBtn", m.GetHintBtenClick, 0, -100);
        m.txt_GetHintText = Txt(m.btn_GetHintBtn.gameObject, "txt_GetHintText");
        Btn(go, "GotoStartBtn", m.GotoStart, 0, -200);
        // Deactivated only after every part is built, so it starts hidden.
        go.SetActive(false);
        return anim;
    }

    static GameObject BuildGamePanel(GameObject canvas, GameManager gm, TSUIController ui)
    {
        GameObject panel = Panel(canvas, "gamePanel");
        GamePanelController c = panel.AddComponent<GamePanelController>();
        c.txt_currCountDown = Txt(panel, "txt_currCountDown", "", 0, 300);
        c.txt_currChapter = Txt(panel, "txt_currChapter", "", -300, 850);
        c.txt_currLevel = Txt(panel, "txt_currLevel", "", 0, 850);

        // The play area: presses, drags and releases over the level go to AreaController, which hands them to
        // the launcher, a movable block ("BlockArea") or the precise slider ("SlideBlock").
        GameObject area = Img(panel, "PlayArea").gameObject;
        ((RectTransform)area.transform).sizeDelta = new Vector2(1080, 1920);
        area.AddComponent<AreaController>();
        // GameManager's level parent sits inside the play area.
        gm.levelParent = Go(area, "levelParent");
        c.PreciseShot = Go(area, "PreciseShot", -300, -750);
        c.PreciseShot.AddComponent<PreciseShotController>();
        Img(c.PreciseShot, "SlideTrack", 300, 0);
        c.slideObject = Img(c.PreciseShot, "SlideBlock", 300, 0).gameObject;

        gm.arrow = Tag(Img(panel, "arrow").gameObject, "Theme_Main");
        // Three path dots along the arrow, at 40, 80 and 120.
        gm.pathInArrow = new[] { Img(gm.arrow, "path0", 0, 40).gameObject, Img(gm.arrow, "path1", 0, 80).gameObject, Img(gm.arrow, "path2", 0, 120).gameObject };
        // The arrow takes the theme's slot-3 colour each time it shows; the dotted line, its fainter copy, at 40%.
        ArrowColor arrowColor = gm.arrow.AddComponent<ArrowColor>();
        arrowColor.isNormal = true;
        // The true flag includes inactive images; the list holds the arrow's own image and its
        // three path dots.
        arrowColor.ImageColor = gm.arrow.GetComponentsInChildren<Image>(true);
        // The arrow starts hidden; PlayHost lists it only while it is active.
        gm.arrow.SetActive(false);
        gm.dottedLine = Img(panel, "dottedLine").gameObject;
        gm.dottedLine.AddComponent<ArrowColor>().ImageColor = new[] { gm.dottedLine.GetComponent<Image>() };
        // The dotted line also starts hidden, and PlayHost lists it only while it is active.
        gm.dottedLine.SetActive(false);
        gm.laserSys2D = Go(panel, "laserSys2D");

        c.DownObject = Go(panel, "DownObject", 0, -952);
        c.btn_UseHint = Btn(c.DownObject, "btn_UseHint", c.DoHintAction, -400, 0);
        c.txt_HintCount = Txt(c.btn_UseHint.gameObject, "txt_HintCount");
        Btn(c.DownObject, "SublineBtn", c.CheckGetOrUseHint, -250, 0);
        c.watchVideoObject = Go(c.DownObject, "watchVideoObject", -100, 0);
        c.Btn_Watchvideo = Btn(c.watchVideoObject, "Btn_Watchvideo", c.WatchFreeVideo);
        c.txt_freecount = Txt(c.watchVideoObject, "txt_freecount");
        c.obj_AskFriend = Btn(c.DownObject, "obj_AskFriend", c.AskFriend, 100, 0).gameObject;
        // Nothing reads btn_SkipLevel; the skip confirm's Yes closes the lose panel, so skipping is the lose panel's SkipBtn.
        c.btn_SkipLevel = Btn(c.DownObject, "btn_SkipLevel", null, 250, 0);
        c.PauseBtn = Btn(c.DownObject, "PauseBtn", c.PauseClick, 400, 0).gameObject;
        // Asks for the quit-game confirmation.
        c.btn_Exitgame = Btn(panel, "btn_Exitgame", () => ui.ShowConfirm(TSConfirmPanel.CONFIRM_TYPE_QUITGAME), 440, 850);
        c.obj_GiftBox = Btn(panel, "obj_GiftBox", ui.ShowGiftBox, -440, 850).gameObject;
        c.img_ConverImg = Img(panel, "img_ConverImg");
        c.img_ConverImg.gameObject.SetActive(false);
        c.rigi_Rotate = Go(panel, "rigi_Rotate").AddComponent<Rigidbody2D>();
        // Kinematic, so physics forces do not move it.
        c.rigi_Rotate.isKinematic = true;
        return panel;
    }

    // ---------------------------------------------------------------- popups

    static GameObject BuildPausePanel(GameObject canvas)
    {
        GameObject panel = Panel(canvas, "pausePanel");
        PausePanelController c = panel.AddComponent<PausePanelController>();
        c.img_BlackBg = Img(panel, "img_BlackBg");
        // The black backdrop's animation is stored for the pause controller.
        c.m_BlackBg = Anim(c.img_BlackBg.gameObject);
        c.obj_PauseGroup = Go(panel, "obj_PauseGroup");
        Anim(c.obj_PauseGroup);
        GameObject g = c.obj_PauseGroup;
        Btn(g, "CloseBtn", c.CloseBtnClick, 400, 600);
        Btn(g, "RestartBtn", c.RestartGame, -200, 300);
        Btn(g, "MainBtn", c.BackToMain, 0, 300);
        Btn(g, "LevelsBtn", c.BackToLevel, 200, 300);
        Button soundSwitch = Btn(g, "SoundSwitchBtn", c.SoundButtonCkick, -200, 100);
        // On and off images for the sound switch, in that order; the vibrate switch below follows
        // the same order.
        c.SoundImage = new[] { Img(soundSwitch.gameObject, "SoundOn"), Img(soundSwitch.gameObject, "SoundOff") };
        Button vibrateSwitch = Btn(g, "VibrateSwitchBtn", c.VibrateButtonClick, 0, 100);
        c.VirateImage = new[] { Img(vibrateSwitch.gameObject, "VibrateOn"), Img(vibrateSwitch.gameObject, "VibrateOff") };
        c.GuideBtn = Btn(g, "GuideBtn", c.GuideBtnClick, 200, 100).gameObject;
        Btn(g, "ShopBtn", c.ShopBtnClick, -300, -100);
        Btn(g, "ThemeBtn", c.ThemeBtnClick, -100, -100);
        Btn(g, "ShooterBtn", c.ShooterBtnClick, 100, -100);
        Btn(g, "BallBtn", c.BallBtnClick, 300, -100);
        c.watchVideoObject = Go(g, "watchVideoObject", 0, -300);
        c.Btn_Watchvideo = Btn(c.watchVideoObject, "Btn_Watchvideo", c.WatchVideoBtnClick);
        c.txt_freecount = Txt(c.watchVideoObject, "txt_freecount");
        // No toggles, given as an empty array.
        c.ToggleBtn = new Toggle[0];
        return panel;
    }

    static GameObject BuildWinPanel(GameObject canvas)
    {
        GameObject panel = Panel(canvas, "winPanel");
        WinPanelController c = panel.AddComponent<WinPanelController>();
        // The backdrop's move-in end calls BlackBgMoveInEnd.
        c.m_BlackBg = Anim(Img(panel, "m_BlackBg").gameObject, c.BlackBgMoveInEnd);
        // The entrance animation starts the reward sequence (its animation event showSimpleGrabPassBlur).
        c.m_WinGroup = Anim(Go(panel, "m_WinGroup"), () => panel.SendMessage("showSimpleGrabPassBlur"));
        GameObject g = c.m_WinGroup.gameObject;
        c.WinText = Txt(g, "WinText", "", 0, 500);
        c.m_Holo = Img(g, "m_Holo", 0, 300);
        c.centerBall = Img(g, "centerBall", 0, 300);
        c.img_LogoEdge = Img(g, "img_LogoEdge", 0, 600);
        c.ps_VictoryPart = Go(g, "ps_VictoryPart").AddComponent<ParticleSystem>();
        c.img_Stars = new Image[3];
        c.PassIcon = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Three stars at x -150, 0 and 150; the pass icons below all sit at (0, 100).
            c.img_Stars[i] = Img(g, "img_Stars" + i, i * 150 - 150, 300);
            Anim(c.img_Stars[i].gameObject);
            c.PassIcon[i] = Img(g, "PassIcon" + i, 0, 100).gameObject;
        }
        c.m_Coin = new GUIAnim[2];
        c.m_CoinChild = new GUIAnim[2];
        c.getCoin = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Two coin spots at x -224 and 224.
            c.m_Coin[i] = Anim(Go(g, "m_Coin" + i, i * 448 - 224, 438));
            c.getCoin[i] = Img(c.m_Coin[i].gameObject, "getCoin" + i).gameObject;
            c.m_CoinChild[i] = Anim(Img(c.getCoin[i], "m_CoinChild" + i).gameObject);
        }
        c.obj_FirstShare = Img(g, "obj_FirstShare", 200, -300).gameObject;
        c.m_tipsView = Go(g, "m_tipsView");
        c.m_Riband = Anim(Img(panel, "m_Riband", 0, 700).gameObject);
        // When the button group finishes moving in, EnableBtns runs.
        c.m_btnGroup = Anim(Go(panel, "m_btnGroup", 0, -500), c.EnableBtns);
        c.btn_BackBtn = Btn(c.m_btnGroup.gameObject, "btn_BackBtn", c.BackBtnClick, -300, 0);
        c.btn_RestartBtn = Btn(c.m_btnGroup.gameObject, "btn_RestartBtn", c.RestartBtnClick, -100, 0);
        c.btn_NextBtn = Btn(c.m_btnGroup.gameObject, "btn_NextBtn", c.NextBtnClick, 100, 0);
        c.btn_ShareBtn = Btn(c.m_btnGroup.gameObject, "btn_ShareBtn", c.ShowShare, 300, 0);
        Btn(c.m_btnGroup.gameObject, "ShopBtn", c.showShopPanel, 0, -150);
        // The win texts are given as keys.
        c.WinStr1 = new[] { "Win1", "Win2", "Win3" };
        c.WinStr2 = new[] { "WinPerfect1", "WinPerfect2", "WinPerfect3" };
        return panel;
    }

    static GameObject BuildLosePanel(GameObject canvas)
    {
        GameObject panel = Panel(canvas, "losePanel");
        LosePanelController c = panel.AddComponent<LosePanelController>();
        c.m_BlackBg = Anim(Img(panel, "m_BlackBg").gameObject);
        c.m_LosePanelGroup = Anim(Go(panel, "m_LosePanelGroup"));
        GameObject g = c.m_LosePanelGroup.gameObject;
        c.m_loseText = Txt(g, "m_loseText", "", 0, 300);
        c.img_LogoEdge = Img(g, "img_LogoEdge", 0, 600);
        // Up to three losses in a row the first button set shows, after that the second (with skip and ask a friend).
        GameObject set1 = Go(g, "showBtns0", 0, -300);
        Btn(set1, "RestartBtn", c.RestartBtnClick, -150, 0);
        Btn(set1, "BackBtn", c.BackLevelBtnClick, 150, 0);
        GameObject set2 = Go(g, "showBtns1", 0, -300);
        Btn(set2, "RestartBtn2", c.RestartBtnClick, -300, 0);
        Btn(set2, "BackBtn2", c.BackLevelBtnClick, -100, 0);
        c.obj_SkipButton = Btn(set2, "SkipBtn", c.SkipBtnClick, 100, 0).gameObject;
        Btn(set2, "AskFriendBtn", c.AskFriend, 300, 0);
        c.showBtns = new[] { set1, set2 };
        c.loseStr1 = new[] { "Lose1", "Lose2", "Lose3" };
        c.loseStr2 = new[] { "LoseAgain1", "LoseAgain2", "LoseAgain3" };
        return panel;
    }

    static GameObject BuildGiftBoxPanel(GameObject canvas)
    {
        GameObject panel = Panel(canvas, "giftBoxPanel");
        GiftBoxPanelController c = panel.AddComponent<GiftBoxPanelController>();
        c.m_BlackBg = Anim(Img(panel, "m_BlackBg").gameObject);
        c.m_Bg = Anim(Img(panel, "m_Bg").gameObject, c.EnableBtns);
        GameObject g = c.m_Bg.gameObject;
        c.ChooseGiftObject = Img(g, "ChooseGiftObject").gameObject;
        c.GetGiftObject = Go(g, "GetGiftObject");
        c.GiftObject = Img(c.GetGiftObject, "GiftObject", 0, 200).gameObject;
        c.CountText = Txt(c.GetGiftObject, "CountText", "", 0, 50);
        c.GetCoinExplain = Txt(c.GetGiftObject, "GetCoinExplain", "", 0, -50);
        c.obj_BtnGroupFree = Go(g, "obj_BtnGroupFree", 0, -300);
        // Claims pass 1 for the free gift, 2 for the double and 3 for the daily.
        Btn(c.obj_BtnGroupFree, "GetBtn", () => c.getGiftClick(1), -150, 0);
        c.btnGetDouble = Btn(c.obj_BtnGroupFree, "btnGetDouble", () => c.getGiftClick(2), 150, 0);
        c.obj_BtnGroupDaily = Go(g, "obj_BtnGroupDaily", 0, -300);
        Btn(c.obj_BtnGroupDaily, "GetDailyBtn", () => c.getGiftClick(3));
        // Five coin amounts from 50 to 300.
        c.CoinCounts = new[] { 50, 100, 150, 200, 300 };
        return panel;
    }

    static GameObject BuildShopPanel(GameObject canvas, IAPController iap)
    {
        GameObject panel = Panel(canvas, "shopPanel");
        ShopPanelController c = panel.AddComponent<ShopPanelController>();
        string[] tabs = { "CoinsTab", "ThemesTab", "ShootersTab", "BallsTab" };
        c.obj_Tabs = new GameObject[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            // A copy of i per pass, so each tab's lambda keeps its own index instead of reading i
            // after the loop.
            int tab = i;
            Btn(panel, "Tab" + i, () => c.ShowTab(tab), i * 200 - 300, 700);
            c.obj_Tabs[i] = Go(panel, tabs[i]);
        }
        // The themes tab gets its own controller.
        c.obj_Tabs[1].AddComponent<ThemePanelController>();
        GameObject coins = c.obj_Tabs[0];
        Btn(coins, "Buy99Btn", () => iap.Purchase("99"), 0, 300);
        Btn(coins, "Buy299Btn", () => iap.Purchase("299"), 0, 150);
        Btn(coins, "Buy499Btn", () => iap.Purchase("499"), 0, 0);
        Btn(coins, "Buy999Btn", () => iap.Purchase("999"), 0, -150);
        Btn(coins, "NoAdsBtn", () => iap.Purchase("noads"), 0, -300);
        Btn(coins, "RestoreBtn", iap.RestorePurchases, 0, -450);
        GameObject sale = Go(coins, "SalePanel", 0, 500);
        c.script_SalePanelController = sale.AddComponent<SalePanelController>();
        // The sale item is the special purchase button.
        c.script_SalePanelController.obj_SaleItem = Btn(sale, "SpecialBtn", () => iap.Purchase("special299")).gameObject;
        c.txt_FreeCount = Txt(panel, "txt_FreeCount", "", 0, -700);
        Btn(panel, "CloseBtn", c.CloseBtnClick, 440, 850);
        return panel;
    }

    static GameObject BuildSettingPanel(GameObject canvas, TSUIController ui)
    {
        GameObject panel = Panel(canvas, "settingPanel");
        SettingPanelController c = panel.AddComponent<SettingPanelController>();
        Button noti = Btn(panel, "NotiBtn", c.NotiBtnClick, 0, 200);
        c.NotiImage = new[] { Img(noti.gameObject, "NotiOn"), Img(noti.gameObject, "NotiOff") };
        Button rate = Btn(panel, "RateBtn", null, 0, 0);
        c.txt_RateText = Txt(rate.gameObject, "txt_RateText");
        // Opens the language panel, then sets its m_type to 1.
        Btn(panel, "LanguageBtn", () => { ui.ShowLanguage(); LanguagePanelController.m_type = 1; }, 0, -200);
        // Closing only hides the panel.
        Btn(panel, "CloseBtn", () => panel.SetActive(false), 440, 850);
        return panel;
    }

    static GameObject BuildLanguagePanel(GameObject canvas)
    {
        GameObject panel = Panel(canvas, "languagePanel");
        LanguagePanelController c = panel.AddComponent<LanguagePanelController>();
        c.m_BlackBg = Anim(Img(panel, "m_BlackBg").gameObject);
        c.m_LanguageGroup = Anim(Go(panel, "m_LanguageGroup"), null, c.ClosePanel);
        // A copy of the language list, so the panel's array is its own.
        c.languages = (string[])LocalizationService.Languages.Clone();
        c.LanguageBtn = new Button[c.languages.Length];
        for (int i = 0; i < c.languages.Length; i++)
        {
            // Copied per pass for the same reason as the shop tabs. Buttons run down from y 300 in
            // steps of 150.
            int type = i;
            c.LanguageBtn[i] = Btn(c.m_LanguageGroup.gameObject, c.languages[i], () => c.chooseLanguage(type), 0, 300 - i * 150);
        }
        // The selection frame starts on the first language button.
        c.img_Frame = Img(c.LanguageBtn[0].gameObject, "img_Frame");
        // The language group's move-out end calls ClosePanel.
        Btn(c.m_LanguageGroup.gameObject, "CloseBtn", c.closeClick, 440, 850);
        return panel;
    }

    static GameObject BuildGuidePanel(GameObject canvas)
    {
        GameObject panel = Panel(canvas, "guidePanel");
        GuidePanelController c = panel.AddComponent<GuidePanelController>();
        c.obj_DescPanel = Img(panel, "obj_DescPanel").gameObject;
        c.obj_MoveBlockPanel = Img(panel, "obj_MoveBlockPanel").gameObject;
        // The two pages' art, as a text each so that show tells them apart.
        Txt(c.obj_DescPanel, "txt_Desc", "Drag to aim, let go to shoot, reach the end point");
        Txt(c.obj_MoveBlockPanel, "txt_MoveBlock", "Drag the movable blocks to clear a path");
        Btn(panel, "CloseBtn", c.closeClick, 440, 850);
        return panel;
    }

    static GameObject BuildTipPanel(GameObject canvas)
    {
        GameObject panel = Panel(canvas, "tipPanel");
        TipPanelController c = panel.AddComponent<TipPanelController>();
        c.img_BlackBg = Anim(Img(panel, "img_BlackBg").gameObject);
        // The tip panel's move-out end calls MoveOutEnd.
        c.img_TipPanel = Anim(Img(panel, "img_TipPanel").gameObject, null, c.MoveOutEnd);
        c.txt_TipText = Txt(c.img_TipPanel.gameObject, "txt_TipText");
        Btn(c.img_TipPanel.gameObject, "OkBtn", c.HideTip, 0, -200);
        return panel;
    }

    static GameObject BuildConfirmPanel(GameObject canvas)
    {
        GameObject panel = Panel(canvas, "confirmPanel");
        TSConfirmPanel c = panel.AddComponent<TSConfirmPanel>();
        c.blackBg = Anim(Img(panel, "blackBg").gameObject);
        // The inner backdrop's move-in and move-out ends call the dialog's own handlers.
        c.blackBg1 = Anim(Img(panel, "blackBg1").gameObject, c.MoveInEnd, c.MoveOutEnd);
        c.bg = Img(c.blackBg1.gameObject, "bg");
        c.txt_Content = Txt(c.bg.gameObject, "txt_Content");
        // The dialog adds the listeners of its Yes and No buttons itself.
        c.yesBtn = Btn(c.bg.gameObject, "yesBtn", null, 150, -200);
        c.noBtn = Btn(c.bg.gameObject, "noBtn", null, -150, -200);
        return panel;
    }

    /// <summary>A panel with nothing but a close button (or none).</summary>
    static GameObject SimplePanel(GameObject canvas, string name, UnityAction close)
    {
        GameObject panel = Panel(canvas, name);
        // Without a close action, the button hides the panel; the lambda captures panel, which is
        // already set.
        Btn(panel, "CloseBtn", close ?? (() => panel.SetActive(false)), 440, 850);
        return panel;
    }

    // ---------------------------------------------------------------- building blocks

    static GameObject Go(GameObject parent, string name, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        // Added before parenting, so every object has a RectTransform that the casts and sizes
        // elsewhere rely on.
        go.AddComponent<RectTransform>();
        // The false flag keeps local values; the position is then set explicitly in the parent's
        // space.
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>An inactive full-screen panel with a backdrop image.</summary>
    static GameObject Panel(GameObject canvas, string name)
    {
        GameObject panel = Img(canvas, name).gameObject;
        ((RectTransform)panel.transform).sizeDelta = new Vector2(1080, 1920);
        // Panels start inactive; only the main menu, built with Go, is shown at load.
        panel.SetActive(false);
        return panel;
    }

    static Image Img(GameObject parent, string name, float x = 0, float y = 0)
    {
        return Go(parent, name, x, y).AddComponent<Image>();
    }

    static Text Txt(GameObject parent, string name, string text = "", float x = 0, float y = 0)
    {
        Text t = Go(parent, name, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button Btn(GameObject parent, string name, UnityAction click, float x = 0, float y = 0)
    {
        Image img = Img(parent, name, x, y);
        Button b = img.gameObject.AddComponent<Button>();
        // The button uses its own image as its target graphic.
        b.targetGraphic = img;
        if (click != null) b.onClick.AddListener(click);
        return b;
    }

    static GUIAnim Anim(GameObject go, UnityAction moveInEnded = null, UnityAction moveOutEnded = null)
    {
        GUIAnim a = go.AddComponent<GUIAnim>();
        // Listeners are added only for the ends that are given.
        if (moveInEnded != null) a.m_MoveInEnded.AddListener(moveInEnded);
        if (moveOutEnded != null) a.m_MoveOutEnded.AddListener(moveOutEnded);
        return a;
    }

    static T Trigger<T>(GameObject go) where T : Collider2D
    {
        T c = go.AddComponent<T>();
        // Marked as a trigger, so it reports overlaps instead of blocking.
        c.isTrigger = true;
        return c;
    }

    static GameObject Tag(GameObject go, string tag)
    {
        // Returns the same object so tagging can be chained around a build call.
        go.tag = tag;
        return go;
    }

    static AudioClip Clip(string name)
    {
        // A clip carrying only a name, which is how sounds are told apart in the records.
        return new AudioClip { name = name };
    }
}
