using UnityEngine;

/// <summary>
/// The Main scene's start. Awake puts the scene's controllers into the statics every script reads;
/// Start restores, loads or begins a new game, then applies the traits and loads the stage.
/// enemyControl stays null until StageControl instantiates the first stage prefab.
/// </summary>
public class GameControl : MonoBehaviour {

    public static SceneControl sceneControl;
    public static DamageControl damageControl;
    public static EnemyControl enemyControl;
    public static ExpControl expControl;
    public static HPControl hpControl;
    public static StageControl stageControl;
    public static DiamondControl diamondControl;
    public static TicketControl ticketControl;
    public static MemberSoukoControl memberSoukoControl;
    public static MonsterGetControl monsterGetControl;
    public static DetailDialogControl detailDialogControl;
    public static GouseiControl gouseiControl;
    public static SkillControl skillControl;
    public static TokuseiControl tokuseiControl;
    public static JissekiControl jissekiControl;
    public static ZukanControl zukanControl;
    public static PrestageControl prestageControl;
    public static PlayerLevelControl playerLevelControl;
    public static TimeControl timeControl;
    public static SaveControl saveControl;
    public static SoundControl soundControl;
    public static MenuControl menuControl;
    public static TutorialControl tutorialControl;
    public static GooglePlayControl googlePlayControl;
    public static AdControl adControl;

    // パーティ6人のアイコン（membersIndex と同じ順）
    public static GameObject[] membersIconObject;
    // 画像エフェクトの付いたメインカメラ
    public static GameObject mainCam;
    // タイトルの「引き継ぎ」から来たときはクラウドのデータで復元する
    public static bool restoreData;

    // パーティのアイコン（インスペクターで設定）
    public GameObject[] membersIcon;
    // 新規ゲームの最初のモンスターのキャラクター番号
    public int firstCharacterNo = 1;

    void Awake() {
        sceneControl = FindObjectOfType<SceneControl>();
        damageControl = FindObjectOfType<DamageControl>();
        enemyControl = FindObjectOfType<EnemyControl>();
        expControl = FindObjectOfType<ExpControl>();
        hpControl = FindObjectOfType<HPControl>();
        stageControl = FindObjectOfType<StageControl>();
        diamondControl = FindObjectOfType<DiamondControl>();
        ticketControl = FindObjectOfType<TicketControl>();
        memberSoukoControl = FindObjectOfType<MemberSoukoControl>();
        monsterGetControl = FindObjectOfType<MonsterGetControl>();
        detailDialogControl = FindObjectOfType<DetailDialogControl>();
        gouseiControl = FindObjectOfType<GouseiControl>();
        skillControl = FindObjectOfType<SkillControl>();
        tokuseiControl = FindObjectOfType<TokuseiControl>();
        jissekiControl = FindObjectOfType<JissekiControl>();
        zukanControl = FindObjectOfType<ZukanControl>();
        prestageControl = FindObjectOfType<PrestageControl>();
        playerLevelControl = FindObjectOfType<PlayerLevelControl>();
        timeControl = FindObjectOfType<TimeControl>();
        saveControl = FindObjectOfType<SaveControl>();
        soundControl = FindObjectOfType<SoundControl>();
        menuControl = FindObjectOfType<MenuControl>();
        tutorialControl = FindObjectOfType<TutorialControl>();
        googlePlayControl = FindObjectOfType<GooglePlayControl>();
        adControl = FindObjectOfType<AdControl>();

        mainCam = Camera.main.gameObject;

        membersIconObject = membersIcon;
    }

    /// <summary>
    /// With restoreData the cloud save is restored (GooglePlayControl reloads Main when done).
    /// Otherwise the local save is loaded; with no save a new game starts with one monster,
    /// soukoIndex 0, in party slot 0, and the tutorial opens.
    /// </summary>
    void Start() {
        if (restoreData) {
            googlePlayControl.RestoreData();
        } else if (!saveControl.Load()) {
            NewGame();
            sceneControl.TutorialScene();
        }
        // クイック枠のアイコンを読み込んだ番号に合わせる
        memberSoukoControl.ReloadQuick();
        tokuseiControl.InitTokuseiControl(true);
        stageControl.LoadStage(stageControl.GetStageIndex());
    }

    // 新規ゲーム：最初のモンスターを倉庫番号0でパーティの先頭に入れる
    private void NewGame() {
        memberSoukoControl.soukoMaxNo = 0;
        SoukoLevelManagement slm = new SoukoLevelManagement(0, firstCharacterNo, 1, 0, 1, 0, false);
        memberSoukoControl.AddSoukoList(slm);
    }
}
