// The host's scene builders and placeholder assets: what Unity's scene and prefab files would
// hold. Objects are named after their main component; engine references left null become blank
// placeholders (stand-in engine). Placeholder content only, made by short loops; no game rule.
using System;
using System.Collections;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Each builder creates a scene's objects in code when Engine loads that scene by name. Add names
/// each object after its component type, which is how Host's commands find them.
/// </summary>
public static class Scenes
{
    public const int FirstCharacter = 1;

    public static void Register()
    {
        Engine.RegisterScene("Title", Title);
        Engine.RegisterScene("Main", MainScene);
        Engine.RegisterScene("Gatya", Gatya);
        // The Get and Gousei scenes each hold one component; Gousei's four rare clips are empty
        // slots.
        Engine.RegisterScene("Get", () => Add<GetAnimationControl>());
        Engine.RegisterScene("Gousei", () => Add<GouseiAnimation>().rare = new AudioClip[4]);
        Engine.LeaveEmpty("StageControl.usingStageObject");
        Engine.LeaveEmpty("EnemyControl.instantiateEnemys");
        // Prefabs register after the scenes, in the same call Host makes at start.
        Prefabs.Register();
    }

    /// <summary>
    /// Without a name, the object takes the type's simple name, so Add&lt;HPControl&gt;() gives an
    /// object called HPControl. It is parented with worldPositionStays false, so its local values
    /// are kept.
    /// </summary>
    static T Add<T>(string name = null, bool active = true, Transform parent = null) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name);
        // Activity is set before the component is added, so a component meant for an inactive
        // object is added to one that is already inactive.
        go.SetActive(active);
        if (parent != null) go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    static GameObject Node(string name, bool active = true, Transform parent = null)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static void Title()
    {
        var title = Add<TitleSceneManager>();
        title.ol = Add<ObbLoader>();
        title.ol.nextSceneName = "Main";
        title.adTop = Add<AdMobTop>();
        title.restoreDialog = Dialog("restoreDialog");
    }

    static void MainScene()
    {
        // This object's name contains a space, and Host splits commands on whitespace, so commands
        // can reach it only by its type name, Camera.
        Add<Camera>("Main Camera");
        var scene = Add<SceneControl>();
        scene.offlineDialog = Dialog("offlineDialog");
        scene.bossGetDialog = Dialog("bossGetDialog");
        Add<DamageControl>().outRange = 400f;
        var stage = Add<StageControl>();
        stage.stars = new GameObject[5];
        Add<HPControl>();
        Add<ExpControl>();
        Add<DiamondControl>();
        Add<TicketControl>().notEnoughDialog = Dialog("notEnoughDialog");
        Add<TokuseiControl>();
        Add<SaveControl>();
        Add<TimeControl>();
        Add<PlayerLevelControl>();
        Add<PrestageControl>();
        Add<GooglePlayControl>();
        Add<Purchaser>().UninstallDialog = Dialog("UninstallDialog");
        Add<SocialConnector.SocialConnect>();

        var get = Add<MonsterGetControl>();
        get.chanceValue = 0.05f;
        get.rarityImage = new Sprite[6];

        var sound = Add<SoundControl>();
        // One name per stage, stage_bgm_1 up to stage_bgm_N, where N is Index.stageNum; with 3
        // stages the names run from 1 to 3.
        sound.bgmStr = Enumerable.Range(1, Index.stageNum).Select(i => "stage_bgm_" + i).ToArray();
        sound.bgmSlider = Add<Slider>("bgmSlider");
        sound.seSlider = Add<Slider>("seSlider");
        // Both values are set before the listeners are added, so setting them to 1 calls neither
        // SetBGMVolume nor SetSEVolume.
        sound.bgmSlider.value = sound.seSlider.value = 1f;
        sound.bgmSlider.onValueChanged.AddListener(sound.SetBGMVolume);
        sound.seSlider.onValueChanged.AddListener(sound.SetSEVolume);

        var skill = Add<SkillControl>();
        // Six reuse timers live on objects SkillReuseTime[0] to SkillReuseTime[5], each index
        // matching its array slot; the tap and DPS multipliers below all start at 1.
        skill.skillReuseTime = Enumerable.Range(0, 6).Select(i => { var r = Add<SkillReuseTime>("SkillReuseTime[" + i + "]"); r.index = i; return r; }).ToArray();
        skill.skillTapTimes = Enumerable.Repeat(1d, 6).ToArray();
        skill.skillDpsTimes = Enumerable.Repeat(1d, 6).ToArray();
        // These arrays hold six null slots, as many as there are timers.
        skill.quizText = new Text[6];
        skill.particles = new GameObject[6];
        skill.flashes = new Image[6];
        skill.sfa = Add<SkillFlashAnimation>();
        skill.sfa.skillFlash = new GameObject[6];
        // Created inactive; only its GameObject is kept.
        skill.nothingObject = Add<SkillNothingAnimation>("nothingObject", false).gameObject;

        var ad = Add<AdControl>();
        // A null name falls back to the type name, so this inactive object is named
        // RouletteAnimation.
        ad.rouletteAnimation = Add<RouletteAnimation>(null, false);
        ad.rouletteAnimation.numbers = new Sprite[6];

        // メニュー：0 強化、1 倉庫、2 ガチャ・ショップ、3 合成、4 倉庫の共通エリア
        var menu = Add<MenuControl>();
        menu.partyArea = Node("partyArea");
        menu.damageLabel = Node("damageLabel");
        // Only slot 0 is filled here, with the inactive LvUp object; slots 1 to 4 stay null.
        menu.menuArea = new GameObject[5];
        var lvUp = Add<LvUp>("LvUp", false);
        menu.menuArea[0] = lvUp.gameObject;
        menu.levelUpObject = lvUp;
        // The labels are children of LvUp and named like nameText[0], so they hide with it and
        // stay distinct from the detail panel's plain nameText.
        lvUp.nameText = Texts("nameText", 3, lvUp.transform); lvUp.damageText = Texts("damageText", 3, lvUp.transform);
        lvUp.descriptionText = Texts("descriptionText", 2, lvUp.transform); lvUp.lvText = Texts("lvText", 3, lvUp.transform);
        lvUp.nextExpText = Texts("nextExpText", 3, lvUp.transform); lvUp.cooldownText = Add<Text>("cooldownText", true, lvUp.transform);
        lvUp.lvUpButtons = new GameObject[3];
        menu.menuButtons = new Image[5];
        menu.menuButtonEnable = new Sprite[5];
        menu.menuButtonDisable = new Sprite[5];

        var tutorial = Add<TutorialControl>();
        // Twelve tutorial flags, all false at the start.
        tutorial.doneFlgs = new bool[12];
        tutorial.menuButtons = Enumerable.Range(0, 5).Select(i => Node("menuButtons[" + i + "]")).ToArray();

        // パーティ6人（スキルボタンとドロップ先）、クイック3枠、倉庫1箱24枠
        var msc = Add<MemberSoukoControl>();
        msc.soukoAlert = Dialog("soukoAlert");
        // Every party and quick slot starts at -1, the same value Icon gives each icon's index.
        msc.membersIndex = Enumerable.Repeat(-1, 6).ToArray();
        msc.quickIndex = Enumerable.Repeat(-1, 3).ToArray();
        // The six party icons sit under partyArea and are also handed to GameControl.membersIcon,
        // whose object is created on the next line.
        var members = Enumerable.Range(0, 6).Select(i => Icon("PartyIcon[" + i + "]", i, menu.partyArea.transform, member: true)).ToArray();
        Add<GameControl>().membersIcon = members;
        msc.quickPanelObject = Node("quickPanelObject");
        for (int i = 0; i < 3; i++) Icon("QuickIcon[" + i + "]", i, msc.quickPanelObject.transform, quick: true);
        msc.soukoPanelObject = Node("soukoPanelObject");
        // One box's worth of warehouse icons, Index.monsterPerBox of them, each with an iconIndex
        // equal to its position.
        for (int i = 0; i < Index.monsterPerBox; i++) Icon("SoukoIcon[" + i + "]", i, msc.soukoPanelObject.transform);
        msc.soukoText = new Text[8];
        msc.sortButtons = new Button[7];

        var gousei = Add<GouseiControl>();
        gousei.invalidDialog = Dialog("invalidDialog");
        gousei.index1Image = Add<Image>("index1Image");
        gousei.index2Image = Add<Image>("index2Image");
        // The two compose slots each get a DropObject, like the icons built by Icon.
        gousei.index1Image.gameObject.AddComponent<DropObject>();
        gousei.index2Image.gameObject.AddComponent<DropObject>();
        gousei.checkDialog = Dialog("checkDialog");
        gousei.gouseiIcon = new Image[3]; gousei.lvText = new Text[3]; gousei.tsText = new Text[3];

        // 実績19行：受け取りボタンはパネルのスクロールビューの中
        var jisseki = Add<JissekiControl>();
        jisseki.dataCheckWindow = Dialog("dataCheckWindow");
        // The panel starts hidden, and its 19 buttons start inactive under the scroll view; button
        // i gets index i, its row.
        jisseki.jissekiPanel = Node("jissekiPanel", false);
        var jissekiScroll = Add<ScrollRectEx>("JissekiScroll", true, jisseki.jissekiPanel.transform);
        jisseki.buttons = Enumerable.Range(0, 19).Select(i =>
        {
            var b = Add<ScrollRectButton>("JissekiButton[" + i + "]", false, jissekiScroll.transform);
            b.index = i;
            return b.gameObject;
        }).ToArray();
        // ラベルは X を次の段階・現在の値に置き換えるひな形
        jisseki.indexText = Texts("indexText", 19, jissekiScroll.transform);
        jisseki.dataText = Texts("dataText", 19, jissekiScroll.transform);
        foreach (var label in jisseki.indexText) label.text = "目標 X";
        foreach (var label in jisseki.dataText) label.text = "現在 X";

        // 図鑑：パネルの中に各モンスターの枠（押されるのはアイコンの子の画像）、詳細は共通
        var zukan = Add<ZukanControl>();
        zukan.zukanPanel = Node("zukanPanel", false);
        var zukanScroll = Add<ScrollRectEx>("ZukanScroll", true, zukan.zukanPanel.transform);
        var zukanDetail = Node("zukanDetail", false);
        var detailImage = Add<Image>("detailImage", true, zukanDetail.transform);
        // Four shared detail labels, named from the inline array by position: 0 is the name, 1 the
        // rarity, 2 the skill and 3 the tokusei.
        var detailTexts = Enumerable.Range(0, 4).Select(i => Add<Text>(new[] { "detailNameText", "detailRarityText", "detailSkillText", "detailTokuseiText" }[i], true, zukanDetail.transform)).ToArray();
        // Entries 1 to 252 go under the hidden zukanPanel. All of them point at the same
        // zukanDetail and its four labels, so whichever entry was pressed last decides what the
        // detail shows.
        for (int no = 1; no <= 252; no++)
        {
            var item = Add<ZukanItemIcon>("ZukanItem[" + no + "]", true, zukanScroll.transform);
            // ZukanItemIcon reloads in OnEnable by loading Character/<no>, so under Unity's rules
            // each entry fills in once the panel becomes active.
            item.characterNo = no;
            item.iconImage = Add<Image>("ZukanImage[" + no + "]", true, item.transform);
            item.nameText = Add<Text>("ZukanName[" + no + "]", true, item.transform);
            item.detailPanel = zukanDetail;
            item.detailImage = detailImage;
            item.detailNameText = detailTexts[0];
            item.detailRarityText = detailTexts[1];
            item.detailSkillText = detailTexts[2];
            item.detailTokuseiText = detailTexts[3];
        }

        var detail = Add<DetailDialogControl>();
        // The detail dialog starts hidden. Its image and nine labels are its children, so they
        // show and hide with it.
        detail.detailPanel = Dialog("detailPanel");
        var panel = detail.detailPanel.transform;
        detail.characterImage = Add<Image>("characterImage", true, panel);
        detail.nameText = Add<Text>("nameText", true, panel);
        detail.rarityText = Add<Text>("rarityText", true, panel);
        detail.tenseiText = Add<Text>("tenseiText", true, panel);
        detail.tapDamageText = Add<Text>("tapDamageText", true, panel);
        detail.dpsDamageText = Add<Text>("dpsDamageText", true, panel);
        detail.skillNameText = Add<Text>("skillNameText", true, panel);
        detail.skillDescriptionText = Add<Text>("skillDescriptionText", true, panel);
        detail.tokuseiNameText = Add<Text>("tokuseiNameText", true, panel);
        detail.tokuseiDescriptionText = Add<Text>("tokuseiDescriptionText", true, panel);
    }

    /// <summary>A dialog, hidden until shown, with its close button (DialogControl).</summary>
    static GameObject Dialog(string name) { return Add<DialogControl>(name, false).gameObject; }

    /// <summary>A panel's labels, inside it so that they hide with it.</summary>
    static Text[] Texts(string name, int n, Transform panel)
    {
        return Enumerable.Range(0, n).Select(i => Add<Text>(name + "[" + i + "]", true, panel)).ToArray();
    }

    /// <summary>
    /// memberFlg and partyFlg both follow member, and quickFlg follows quick. iconIndex is the slot
    /// within its own group, so PartyIcon[2] and QuickIcon[2] both have 2. Every icon gets both
    /// DragObject and DropObject.
    /// </summary>
    static GameObject Icon(string name, int i, Transform parent, bool member = false, bool quick = false)
    {
        var icon = Add<SoukoIconControl>(name, true, parent);
        icon.iconIndex = i;
        icon.memberFlg = member;
        icon.partyFlg = member;
        icon.quickFlg = quick;
        icon.index = -1;
        icon.gameObject.AddComponent<DragObject>();
        icon.gameObject.AddComponent<DropObject>();
        return icon.gameObject;
    }

    /// <summary>
    /// openImage starts on Gatya/item_0; GatyaOpenClip, on the same object as the animation, later
    /// swaps it to item_46.
    /// </summary>
    static void Gatya()
    {
        Add<GatyaControl>();
        var open = Add<GatyaOpenAnimation>();
        open.clips = new AudioClip[4];
        open.KiraParent = Node("KiraParent");
        open.openImage = Add<Image>("openImage");
        open.openImage.sprite = Resources.Load<Sprite>("Gatya/item_0");
        open.gameObject.AddComponent<GatyaOpenClip>().target = open.openImage;
        // The builder runs inside Engine.CreateAsset. Each Kira has a Kirakira component and one
        // child named KirakiraImage.
        open.KiraPrefab = Engine.CreateAsset(() =>
        {
            var kira = new GameObject("Kira");
            kira.AddComponent<Kirakira>();
            new GameObject("KirakiraImage").transform.SetParent(kira.transform, false);
            return kira;
        });
    }
}

/// <summary>The Gatya opening's placeholder clip: after the "Open" trigger its frames reach the
/// one the script waits for, the sprite item_46.</summary>
public class GatyaOpenClip : MonoBehaviour
{
    public Image target;

    /// <summary>
    /// Assigning onTrigger replaces any listener already on this object's Animator. Each "Open"
    /// trigger starts its own Play, and other triggers are ignored.
    /// </summary>
    void Awake() { GetComponent<Animator>().onTrigger = t => { if (t == "Open") StartCoroutine(Play()); }; }

    IEnumerator Play()
    {
        // The sprite changes after 1.5 seconds of game time, as counted by WaitForSeconds.
        yield return new WaitForSeconds(1.5f);
        target.sprite = Resources.Load<Sprite>("Gatya/item_46");
    }
}
