/// <summary>
/// Holds static tuning values shared across the game: ad timing, critical chance and multiplier,
/// damage-effect and enemy-spawn bounds, HP growth, level-up cost factors, and menu and save
/// timings. They are plain mutable fields, so any class can read or change them at run time. LvUp,
/// for example, uses baseLvExp, multiLvExp and multiSkillLvExp in its cost formulas.
/// </summary>
public static class Index {

    //// 広告表示時間
    public static int adSpanRange1 = 180;
    public static int adSpanRange2 = 300;

    //// 広告間隔
    public static int adSpanInter = 900;

    //// 連続終了時間
    public static float adShort = 0.8f;

    //// 広告連動インスタントダイヤ個数
    public static int adDiamondRange1 = 1;
    public static int adDiamondRange2 = 6;

    // DPS計算頻度
    public static int dpsCalcTime = 2;

    // クリティカル ---------
    public static float baseCriticalChance = 0.002f; //会心率
    public static float baseCriticalTimes = 6.5f; //会心倍率
    public static float plvTimes = 1.5f; // プレステージ倍率

    // ダメージエフェクト -------
    public static float d_x1 = -160f;
    public static float d_x2 = 160f;
    public static float d_y1 = -120f;
    public static float d_y2 = 195f;
    public static float damageTime = 0.05f;

    public static float appearTime = 3f; //クリスタルフライの時間

    // 敵出現位置 -------------
    public static float increaseSpan = 0.2f;
    public static float e_x1 = 4.5f;
    public static float e_x2 = 5.5f;
    public static float e_y1 = -4f;
    public static float e_y2 = 4f;

    // ガチャ -----------------
    public static int gatyaDiamond = 5;

    // HP計算用の定数 ---------
    public static float multiHp = 17.5f;
    public static float baseHpRate1 = 1.39f;
    public static int stageHpThreshold = 115; // これを超えるとbaseHpRate2に切り替わる
    public static float baseHpRate2 = 1.1297f;

    // ボス待ち時間、チェック時間 -----
    public static float startWaitSeconds = 5f;
    public static float loopCheckSeconds = 60f;

    // 暗くするレベル
    public static float brightness = 150f;

    public static int monsterPerBox = 24;

    // ガチャ画面のダイヤ獲得数 ----------
    public static int getDiamond = 5;

    // ステージ数
    public static int stageNum = 42;

    // ステージ変化数
    public static int stageChangeNum = 5;

    // プレステージ_ステージ数
    public static int prestageStageNum = 50;

    //// Message -------
    public static float messageTime = 1.5f;

    // Lv -----------
    public static float baseLvExp = 1.075f;
    /// <summary>
    /// LvUp's base-level cost is baseLvExp raised to the level, times multiLvExp and a trait
    /// multiplier. At level 10 that is about 1.075^10 × 50 ≈ 103.
    /// </summary>
    public static float multiSkillLvExp = 75f;
    public static float multiLvExp = 50f;

    public static float maxDistance = 20f;

    public static float moveYto = 262.3f;
    public static float menuHeight = 191f;
    public static float menuSpeed = 15f;
    public static float stageSpeed = 0.1f;

    public static float damageSpeed = 3.6f;
    public static float hpSpeed = 7.3f;

    /// <summary>
    /// These doubles are set from float literals, so each holds the float nearest 1.05 widened to
    /// double.
    /// </summary>
    public static double tapDamageRate = 1.05f;
    public static double dpsDamageRate = 1.05f;

    public static float tenseiRate = 0.1f;

    //// SaveData -------
    public static float saveDelaySec = 5f;
    public static float saveCycleSec = 1f;

}
