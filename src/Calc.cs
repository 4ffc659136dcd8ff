/// <summary>
/// The game's formulas, built on Index's constants: enemy HP, member damage, rebirth, prestige
/// tickets and experience.
/// </summary>
public static class Calc {

    // 経験値計算用：最大HPに対する割合と、ステージごとの上乗せ
    private const double expHpRate = 0.5;
    private const double expStageRate = 0.02;

    /// <summary>
    /// stage is the zero-based stage index. HP grows by baseHpRate1 per stage up to
    /// stageHpThreshold, then by baseHpRate2 per stage above it.
    /// </summary>
    public static double CalcHp(int stage) {
        if (stage <= Index.stageHpThreshold) {
            return Index.multiHp * System.Math.Pow(Index.baseHpRate1, stage);
        }
        return Index.multiHp * System.Math.Pow(Index.baseHpRate1, Index.stageHpThreshold)
            * System.Math.Pow(Index.baseHpRate2, stage - Index.stageHpThreshold);
    }

    // タップダメージ = 基本値 × 1.05^(Lv-1) × 転生倍率 × プレステージ倍率
    public static double CalcTapDamage(SoukoLevelManagement slm) {
        return slm.GetParameterManagement().tapDamage
            * System.Math.Pow(Index.tapDamageRate, slm.baseLevel - 1)
            * CalcTenseiRate(slm.tenseiLevel, slm.paramManIndex)
            * CalcPrestageRate();
    }

    // DPSダメージ = 基本値 × 1.05^(Lv-1) × 転生倍率 × プレステージ倍率
    public static double CalcDpsDamage(SoukoLevelManagement slm) {
        return slm.GetParameterManagement().dpsDamage
            * System.Math.Pow(Index.dpsDamageRate, slm.baseLevel - 1)
            * CalcTenseiRate(slm.tenseiLevel, slm.paramManIndex)
            * CalcPrestageRate();
    }

    /// <summary>
    /// 1 + tensei × tenseiRate; every species gets the same rate, so paramManIndex does not change
    /// the result.
    /// </summary>
    public static double CalcTenseiRate(int tensei, int paramManIndex) {
        return 1 + tensei * (double)Index.tenseiRate;
    }

    /// <summary>
    /// Rebirth level of a fusion result. Below 1000 the result is a new, stronger species and
    /// keeps half of its parents' levels; above 1000 results repeat (duplicates) and keep the
    /// whole sum.
    /// </summary>
    public static int CalcTensei(int tensei1, int tensei2, bool below1000) {
        if (below1000) {
            return (tensei1 + tensei2) / 2;
        }
        return tensei1 + tensei2;
    }

    /// <summary>
    /// Tickets a prestige pays at the current stage index: none below prestageStageNum, then one
    /// more every stageChangeNum stages (index 50 → 1, 55 → 2), times the trait's ticketMulti.
    /// </summary>
    public static int CalcTicket() {
        int stage = GameControl.stageControl.GetStageIndex();
        if (stage < Index.prestageStageNum) {
            return 0;
        }
        int num = (stage - Index.prestageStageNum) / Index.stageChangeNum + 1;
        return (int)System.Math.Floor(num * GameControl.tokuseiControl.ticketMulti);
    }

    /// <summary>
    /// Experience for one defeated enemy; stage counts from 1. It grows with the enemy's max HP
    /// and the stage, then the trait multipliers (total, enemy or boss, big enemy) and the skill
    /// ones (allUp, bossUp, chesterUp) apply. Rounded up to a whole number.
    /// </summary>
    public static double CalcExp(bool bossFlg, bool chesterFlg, double hpMax, int stage) {
        TokuseiControl tc = GameControl.tokuseiControl;
        SkillControl sc = GameControl.skillControl;
        double exp = hpMax * expHpRate * (1 + stage * expStageRate);
        exp *= tc.totalExpMulti * sc.allUp;
        if (bossFlg) {
            exp *= tc.bossExpMulti * sc.bossUp;
        } else {
            exp *= tc.enemyExpMulti;
            if (chesterFlg) {
                exp *= tc.chesterExpMulti * sc.chesterUp;
            }
        }
        return System.Math.Ceiling(exp);
    }

    // プレステージ倍率 = 1 + プレイヤーレベル × plvTimes
    private static double CalcPrestageRate() {
        int plv = GameControl.playerLevelControl != null ? GameControl.playerLevelControl.plv : 0;
        return 1 + plv * (double)Index.plvTimes;
    }
}
