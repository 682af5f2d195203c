/*
 * Assembles in code the object tree the game reads and hands its pieces to Host through public
 * fields and two dictionaries: buttons, keyed by the names click uses, and screens, keyed by the
 * names look prints. BuildAll creates the tagged camera, then keeps the Manager object inactive
 * while its state children, inspector values, sound clips, screens and board are attached, and
 * activates it last. Each screen starts with its Canvas and GraphicRaycaster off. Animation
 * behaviour is given as AddEvent calls, each keyed by an animator parameter and value, that send a
 * message to the object after a fixed delay.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using frame8.ScrollRectItemsAdapter.Util.GridView;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the game's Unity scene holds: the Manager with its managers and states, the
/// camera, every screen with its controls and inspector values, the board, and what the animation
/// clips do (their events and the controls they show).
/// </summary>
public class Scene
{
    /// <summary>Seconds a screen's show or hide clip lasts before its event.</summary>
    public const float ClipLength = 0.3f;
    /// <summary>
    /// Five bases in a row, indexed 0 to 4; BuildMap derives their positions and neighbours from
    /// this count.
    /// </summary>
    public const int BaseCount = 5;

    /// <summary>
    /// Filled only through Bt, so each key maps to one button and a repeated key would replace the
    /// earlier one; Host.Click looks buttons up here by keys such as "menu/play".
    /// </summary>
    public readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
    /// <summary>
    /// Filled by Screen&lt;T&gt;; its keys are the names Host.Look prints after "screen".
    /// </summary>
    public readonly Dictionary<string, BaseScreen> screens = new Dictionary<string, BaseScreen>();
    public GameObject manager;
    public UIManager ui;
    public MapManager map;
    public SpawnerController spawner;
    public BaseController[] bases;
    public CrossAdsPanel crossAds;
    public WarningMessage warning;
    /// <summary>
    /// True from the warning's Show event at 0 until the one at 1.0 seconds; Host.Look prints the
    /// warning only in that span.
    /// </summary>
    public bool warningShown;

    public static Scene Build()
    {
        var scene = new Scene();
        scene.BuildAll();
        return scene;
    }

    void BuildAll()
    {
        // Tagged MainCamera so Camera.main finds it, and carrying the Physics2DRaycaster that
        // Host.Tap checks; it sits at z = -10, back from the board's plane at z = 0.
        var camera = new GameObject("Main Camera", typeof(Camera), typeof(CameraController), typeof(Physics2DRaycaster)) { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);

        // Inactive while it is wired, so Awake runs once every inspector value is in place.
        manager = new GameObject("Manager");
        manager.SetActive(false);
        manager.AddComponent<Manager>();
        var states = Child(manager, "States");
        // Each state component gets its own child of States, named after its type, for example
        // States/GamePlayState.
        foreach (Type state in new[] { typeof(GameLoadState), typeof(MainMenuState), typeof(GamePlayState), typeof(GamePauseState),
            typeof(ContinueState), typeof(GameOverState), typeof(SliceState), typeof(GiftState), typeof(ReviewState) })
            Child(states, state.Name).AddComponent(state);
        // InputManager, LocalizationManager, NotifyManager and SoundMusicManager are fetched from
        // the Manager object, so they must be on it once Manager is added.
        manager.GetComponent<InputManager>().inputType = InputMethod.TouchInput;
        manager.GetComponent<LocalizationManager>().turkeyFont = new TMP_FontAsset { name = "turkey" };
        manager.GetComponent<NotifyManager>().LargeIcon = new Texture2D(192, 192) { name = "icon" };
        BuildSound(manager.GetComponent<SoundMusicManager>());

        // ui is read before the Build calls because each of them stores its screen in a field of
        // this UIManager.
        ui = manager.GetComponent<UIManager>();
        // A plain parent with no Canvas of its own; every screen adds its own Canvas, which Host's
        // Clickable finds as the nearest one.
        var canvas = new GameObject("Canvas");
        BuildLoad(canvas);
        BuildMainMenu(canvas);
        BuildGamePlay(canvas);
        BuildPause(canvas);
        BuildContinue(canvas);
        BuildGameOver(canvas);
        BuildGallery(canvas);
        BuildGift(canvas);
        BuildReview(canvas);
        BuildWarning(canvas);
        BuildCrossAds(canvas);

        // MapManager is fetched the same way, and camCtrl is set before BuildMap fills the rest of
        // it.
        map = manager.GetComponent<MapManager>();
        map.camCtrl = camera.GetComponent<CameraController>();
        BuildMap();
        // Activation comes after the map is built, so every field is already filled when the
        // object wakes.
        manager.SetActive(true);
    }

    static GameObject Child(GameObject parent, string name, params Type[] types)
    {
        var go = new GameObject(name, types);
        // worldPositionStays false keeps the new object's local transform as created, so later
        // localPosition values are relative to the parent.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    static TextMeshProUGUI Text(GameObject parent, string name) => Add<TextMeshProUGUI>(parent, name);
    static Image Img(GameObject parent, string name) => Add<Image>(parent, name);
    static ParticleSystem Effect(GameObject parent, string name) => Add<ParticleSystem>(parent, name);

    /// <summary>A button with its Image, registered for `click key`.</summary>
    Button Bt(GameObject parent, string key)
    {
        // The object takes the key's last path part, so "menu/play" is named "play"; a key with no
        // slash keeps its whole text, since LastIndexOf gives -1.
        var button = Child(parent, key.Substring(key.LastIndexOf('/') + 1), typeof(Image)).AddComponent<Button>();
        buttons[key] = button;
        return button;
    }

    /// <summary>A screen: Canvas, GraphicRaycaster and an Animator whose IsShow clips end in the screen's events.</summary>
    T Screen<T>(GameObject canvas, string key) where T : BaseScreen
    {
        var go = Child(canvas, key, typeof(Canvas), typeof(GraphicRaycaster), typeof(Animator));
        // Screens start hidden and take no input; the splash turns its Canvas back on, but its
        // raycaster stays off.
        go.GetComponent<Canvas>().enabled = false;
        go.GetComponent<GraphicRaycaster>().enabled = false;
        var animator = go.GetComponent<Animator>();
        // When IsShow is set to true or false, the screen receives OnShowAniComplete or
        // OnHideAniComplete through SendMessage ClipLength seconds later.
        animator.AddEvent("IsShow", true, ClipLength, () => go.SendMessage("OnShowAniComplete"));
        animator.AddEvent("IsShow", false, ClipLength, () => go.SendMessage("OnHideAniComplete"));
        T screen = go.AddComponent<T>();
        screens[key] = screen;
        return screen;
    }

    void BuildSound(SoundMusicManager sound)
    {
        sound.audioSourceSound = Add<AudioSource>(manager, "SoundSource");
        sound.audioSourceMusic = Add<AudioSource>(manager, "MusicSource");
        // Every public AudioClip field of SoundMusicManager gets a clip named after the field, so
        // a clip field added there is filled without changes here.
        foreach (FieldInfo f in typeof(SoundMusicManager).GetFields())
            if (f.FieldType == typeof(AudioClip)) f.SetValue(sound, new AudioClip { name = f.Name });
        // Must follow the loop above, which is what fills outsideTheme.
        sound.audioSourceMusic.clip = sound.outsideTheme;
    }

    void BuildLoad(GameObject canvas)
    {
        var load = Screen<GameLoadScreen>(canvas, "splash");
        // The splash gets a CanvasGroup starting at alpha 0 and a TransactionUI, and is the only
        // screen whose Canvas is enabled at start.
        load.gameObject.AddComponent<CanvasGroup>().alpha = 0;
        load.gameObject.AddComponent<TransactionUI>();
        load.GetComponent<Canvas>().enabled = true;
        ui.gameLoadScreen = load;
    }

    void BuildMainMenu(GameObject canvas)
    {
        var menu = ui.mainMenuScreen = Screen<MainMenuScreen>(canvas, "menu");
        var go = menu.gameObject;
        menu.playBt = Bt(go, "menu/play");
        menu.musicBt = Bt(go, "menu/music");
        menu.leaderBoardBt = Bt(go, "menu/leaderboard");
        menu.gameNameBt = Bt(go, "menu/gameName");
        menu.facebookBt = Bt(go, "menu/facebook");
        menu.refundBt = Bt(go, "menu/refund");
        menu.galleryBt = Bt(go, "menu/gallery");
        menu.removeAdsBt = Bt(go, "menu/removeAds");
        menu.slice = Img(go, "Slice");
        menu.star = Img(go, "Star");
        menu.bestScore = Text(go, "bestScore");
        Button gift = Bt(go, "menu/gift");
        // GiftButton sits on the same object as the "menu/gift" Button, and its time text and
        // effect are children of that object.
        menu.giftBt = gift.gameObject.AddComponent<GiftButton>();
        menu.giftBt.timeTx = Text(gift.gameObject, "giftTime");
        menu.giftBt.effect = Effect(gift.gameObject, "Effect");
    }

    void BuildGamePlay(GameObject canvas)
    {
        var play = ui.gamePlayScreen = Screen<GamePlayScreen>(canvas, "play");
        var go = play.gameObject;
        play.pauseBt = Bt(go, "play/pause");
        play.scoreText = Text(go, "score");
        play.scoreText.gameObject.AddComponent<ScoreTextChangeEffect>();
        play.bestScoreText = Text(go, "best");

        var rotate = play.rotateBt = Add<RotateButton>(go, "Rotate");
        rotate.useRotateBt = Bt(rotate.gameObject, "play/rotate");
        rotate.numberRotateTx = Text(rotate.gameObject, "rotations");
        // watchVideoBt holds a plain container, not the button; the "play/rotateVideo" button is
        // its child, so the container's active state decides whether that button passes Clickable.
        rotate.watchVideoBt = Child(rotate.gameObject, "WatchVideo");
        Bt(rotate.watchVideoBt, "play/rotateVideo");
        rotate.getOneMoreProgressImg = Img(rotate.gameObject, "Progress");
        rotate.activeEffect = Effect(rotate.gameObject, "ActiveEffect");
        rotate.useRotationEffect = Effect(rotate.gameObject, "UseEffect");
        rotate.getMoreEffect = Effect(rotate.gameObject, "GetMoreEffect");
        rotate.getMoreFlyEffect = Effect(rotate.gameObject, "GetMoreFlyEffect");
        rotate.getMoreDoneEffect = Effect(rotate.gameObject, "GetMoreDoneEffect");

        var bar = play.giftBar = Add<GiftBar>(go, "GiftBar");
        bar.progressBar = Img(bar.gameObject, "Progress");
        bar.giftBt = Bt(bar.gameObject, "play/gift");
        bar.effect = Effect(bar.gameObject, "Effect");
    }

    void BuildPause(GameObject canvas)
    {
        var pause = ui.gamePauseScreen = Screen<GamePauseScreen>(canvas, "pause");
        pause.resumeBt = Bt(pause.gameObject, "pause/resume");
        pause.goHomeBt = Bt(pause.gameObject, "pause/home");
        pause.restartBt = Bt(pause.gameObject, "pause/restart");
    }

    void BuildContinue(GameObject canvas)
    {
        var screen = ui.continueScreen = Screen<ContinueScreen>(canvas, "continue");
        var panel = screen.videoPanel = Add<WatchVideoPanel>(screen.gameObject, "VideoPanel");
        panel.watchBt = Bt(panel.gameObject, "continue/watch");
        panel.countDownTx = Text(panel.gameObject, "countDown");
    }

    void BuildGameOver(GameObject canvas)
    {
        var over = ui.gameOverScreen = Screen<GameOverScreen>(canvas, "gameOver");
        over.playBt = Bt(over.gameObject, "gameOver/play");
        over.goHomeBt = Bt(over.gameObject, "gameOver/home");
        over.shareBt = Bt(over.gameObject, "gameOver/share");
        over.scoreTx = Text(over.gameObject, "score");
        over.scoreTx.gameObject.AddComponent<ScoreTextChangeEffect>();
        over.bestScoreTx = Text(over.gameObject, "best");
    }

    void BuildGallery(GameObject canvas)
    {
        var gallery = ui.sliceScreen = Screen<SliceScreen>(canvas, "gallery");
        var go = gallery.gameObject;
        var animator = go.GetComponent<Animator>();
        // ApplySelectItem is sent to the gallery 0.1 seconds after ChangeSlice is triggered.
        animator.AddEvent("ChangeSlice", null, 0.1f, () => go.SendMessage("ApplySelectItem"));
        gallery.backBt = Bt(go, "gallery/back");
        gallery.useBt = Bt(go, "gallery/use");
        // The use button's object is shown by the animator's IsShowButton parameter.
        animator.ShowWith("IsShowButton", gallery.useBt.gameObject);
        gallery.secretUnlockAllBt = Bt(go, "gallery/secret");
        gallery.usedBtBaseImg = Img(go, "UsedBtBase");
        gallery.usedBtImg = Img(go, "UsedBt");
        gallery.unlockInformTx = Text(go, "unlockInform");
        gallery.unlockInformTx.text = "Open gifts to unlock";
        gallery.indexText = Text(go, "index");
        gallery.thumb = Img(go, "Thumb");
        gallery.usedMark = Img(go, "UsedMark");
        gallery.usedMarkTick = Img(go, "UsedMarkTick");

        var list = Child(go, "SliceList", typeof(ScrollRect));
        var content = Child(list, "Content");
        // The ScrollRect and SliceList's GridParams both point at the same Content transform,
        // which the grid uses together with the Cell prefab.
        list.GetComponent<ScrollRect>().content = (RectTransform)content.transform;
        gallery.sliceList = list.AddComponent<SliceList>();
        gallery.sliceList._Params = new GridParams { content = (RectTransform)content.transform, cellPrefab = (RectTransform)SliceCell().transform };
    }

    /// <summary>The grid's cell prefab, laid out as MyViewsHolder looks it up.</summary>
    static GameObject SliceCell()
    {
        // Built inactive and registered with PlayerLoop.MakeAsset before being activated; its
        // Views object holds the SliceButton and an Animator, with the Thumb's Image and Button as
        // the cell's select control.
        var cell = new GameObject("Cell");
        cell.SetActive(false);
        var views = Child(cell, "Views", typeof(Animator));
        var thumb = Child(views, "Thumb", typeof(Image), typeof(Button));
        var button = views.AddComponent<SliceButton>();
        button.thumb = thumb.GetComponent<Image>();
        button.selectBt = thumb.GetComponent<Button>();
        button.selectMark = Img(views, "SelectMark");
        button.border = Img(views, "Border");
        button.borderLock = Img(views, "BorderLock");
        button.usedMark = Img(views, "UsedMark");
        button.usedMarkTick = Img(views, "UsedMarkTick");
        button.animator = views.GetComponent<Animator>();
        PlayerLoop.MakeAsset(cell);
        cell.SetActive(true);
        return cell;
    }

    void BuildGift(GameObject canvas)
    {
        var gift = ui.giftScreen = Screen<GiftScreen>(canvas, "gift");
        var go = gift.gameObject;
        gift.okBt = Bt(go, "gift/open");
        gift.effect = Effect(go, "Effect");
        gift.slice = Img(go, "Slice");
        var animator = go.GetComponent<Animator>();
        // Opening sends three timed messages: StartEffect at 0.3 s, StopEffect at 0.9 s and
        // OpenBoxEvent at 1.0 s.
        animator.AddEvent("Open", null, 0.3f, () => go.SendMessage("StartEffect"));
        animator.AddEvent("Open", null, 0.9f, () => go.SendMessage("StopEffect"));
        animator.AddEvent("Open", null, 1.0f, () => go.SendMessage("OpenBoxEvent"));
        // The gift screen starts inactive, so Look skips it and its open button fails Clickable
        // until the object is activated.
        go.SetActive(false);
    }

    void BuildReview(GameObject canvas)
    {
        var review = ui.reviewScreen = Screen<ReviewScreen>(canvas, "review");
        review.okBt = Bt(review.gameObject, "review/ok");
        review.closeBt = Bt(review.gameObject, "review/close");
    }

    void BuildWarning(GameObject canvas)
    {
        // The warning is not built by Screen: it has no Canvas or registered button, and its
        // Animator sits on the text object rather than on the warning itself.
        warning = ui.warningMessage = Add<WarningMessage>(canvas, "Warning");
        warning.warningMsg = Text(warning.gameObject, "warning");
        var animator = warning.warningMsg.gameObject.AddComponent<Animator>();
        animator.AddEvent("Show", null, 0, () => warningShown = true);
        // One second after Show, warningShown is cleared before ShowAniComplete is sent to the
        // warning object.
        animator.AddEvent("Show", null, 1.0f, () =>
        {
            warningShown = false;
            warning.gameObject.SendMessage("ShowAniComplete");
        });
    }

    void BuildCrossAds(GameObject canvas)
    {
        // Unlike the screens, crossAds keeps its Canvas and GraphicRaycaster enabled; whether it
        // shows depends on the object's active state, which starts off.
        var go = Child(canvas, "crossAds", typeof(Canvas), typeof(GraphicRaycaster));
        crossAds = ui.crossAdsPanel = go.AddComponent<CrossAdsPanel>();
        crossAds.adsImg = Img(go, "Image");
        crossAds.openAdsBt = Bt(go, "crossAds/open");
        crossAds.closeBt = Bt(go, "crossAds/close");
        go.SetActive(false);
    }

    void BuildMap()
    {
        var root = new GameObject("Map");
        // The board starts 18 units below the origin; Host.Look prints it only once the root's y
        // rises above -1.
        root.transform.position = new Vector3(0, -18f, 0);
        map.map = root.transform;

        map.Bg = Child(root, "Bg", typeof(SpriteRenderer), typeof(ResolutionAdjust));
        // The background sprite uses a 1080 by 1920 texture with a centred pivot.
        map.Bg.GetComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(1080, 1920), new Rect(0, 0, 1080, 1920), new Vector2(0.5f, 0.5f));

        var next = Child(root, "NextSlices");
        map.nextSlicesCtrl = next.AddComponent<NextSlicesController>();
        // One renderer per slice position, six in all.
        map.nextSlicesCtrl.sliceList = new GameObject[Common.FULL_SLICES_SIZE];
        for (int i = 0; i < Common.FULL_SLICES_SIZE; i++)
            map.nextSlicesCtrl.sliceList[i] = Child(next, "Next" + i, typeof(SpriteRenderer));

        var spawnerGo = Child(root, "Spawner", typeof(Animator));
        // The spawner sits 2 units above the board's root, and its next-piece base is placed 3
        // units right and 1.5 up from the spawner.
        spawnerGo.transform.localPosition = new Vector3(0, 2f, 0);
        spawner = map.spawnerCtrl = spawnerGo.AddComponent<SpawnerController>();
        spawner.holder = Child(spawnerGo, "Holder", typeof(HolderController));
        spawner.nextBase = Child(spawnerGo, "NextBase");
        spawner.nextBase.transform.localPosition = new Vector3(3f, 1.5f, 0);
        spawner.nextHolder = Child(spawner.nextBase, "NextHolder", typeof(HolderController));
        spawner.rotateSign = Child(spawnerGo, "RotateSign", typeof(SpriteRenderer));
        spawner.slicePrf = SlicePrefab();

        // A row of bases, ids matching their index. A completed base blasts its neighbours; the
        // inner three pass the blast on, so a base two away from the completed one scores double.
        bases = new BaseController[BaseCount];
        map.baseSliceList = new GameObject[BaseCount];
        for (int i = 0; i < BaseCount; i++)
        {
            var go = Child(root, "Base" + i, typeof(Animator));
            // x = (i - 2) * 2.2 centres the row: the bases sit at -4.4, -2.2, 0, 2.2 and 4.4, all
            // 3 units below the root.
            go.transform.localPosition = new Vector3((i - 2) * 2.2f, -3f, 0);
            var b = bases[i] = go.AddComponent<BaseController>();
            b.id = i;
            // Only the inner bases 1, 2 and 3 pass a blast on.
            b.isSpread = i > 0 && i < BaseCount - 1;
            // Neighbour ids by index: base 0 gets [1], base 4 gets [3], and base 2 gets [1, 3].
            b.interBlastId = i == 0 ? new[] { 1 } : i == BaseCount - 1 ? new[] { i - 1 } : new[] { i - 1, i + 1 };
            b.holder = Child(go, "Holder", typeof(HolderController));
            b.acceptMergeRing = Child(go, "Ring", typeof(SpriteRenderer));
            b.clearEffect = Effect(go, "ClearEffect");
            b.multiOb = Child(go, "Multi", typeof(SpriteRenderer));
            b.pointOb = Child(go, "Point", typeof(SpriteRenderer));
            // baseSliceList holds each base's object at the index equal to its id.
            map.baseSliceList[i] = go;
        }
    }

    static GameObject SlicePrefab()
    {
        // Follows the same pattern as SliceCell: wired while inactive, registered with MakeAsset,
        // then activated.
        var slice = new GameObject("Slice", typeof(SpriteRenderer));
        slice.SetActive(false);
        var controller = slice.AddComponent<SliceController>();
        controller.mask = Child(slice, "Mask", typeof(SpriteRenderer));
        PlayerLoop.MakeAsset(slice);
        slice.SetActive(true);
        return slice;
    }
}
