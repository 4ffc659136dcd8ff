// The rules the battle rests on: Calc's formulas and thresholds, the myriad units, criticals,
// the no-negative gem spend, and what a boss win or loss leaves.
using StandIn;
using Xunit;

/// <summary>
/// Checks the rules the battle numbers follow: Calc's HP growth, rebirth rate and prestige tickets,
/// UnitConversion's full-width digits and myriad units, critical taps, the floor on gem spending,
/// and what a boss win or loss leaves. The pure formulas are called without booting. The tests that
/// need controllers Boot first and pin the outcome by setting tokusei multipliers.
/// </summary>
public class RuleTests : Game
{
    /// <summary>
    /// Stage 0 has 17.5 HP and each stage multiplies it by 1.39, so stage 1 has 24.325.
    /// </summary>
    [Theory]
    [InlineData(0, 17.5)]
    [InlineData(1, 17.5 * 1.39)]
    public void EnemyHpStartsAtMultiHpAndGrowsByRate1(int stage, double hp)
    {
        Assert.Equal(hp, Calc.CalcHp(stage), 4);
    }

    /// <summary>
    /// The ratio of two consecutive stages shows the rate: 1.39 up to and including index 115, and
    /// 1.1297 from 116.
    /// </summary>
    [Theory]
    [InlineData(114, 1.39)]    // below the threshold
    [InlineData(115, 1.39)]    // at it: still rate 1
    [InlineData(116, 1.1297)]  // above it: rate 2
    [InlineData(200, 1.1297)]
    public void EnemyHpSwitchesToRate2AboveTheThreshold(int stage, double growth)
    {
        Assert.Equal(115, Index.stageHpThreshold);
        Assert.Equal(growth, Calc.CalcHp(stage) / Calc.CalcHp(stage - 1), 6);
    }

    /// <summary>
    /// Ten levels give 1 + 10 × 0.1 = 2.0. The paramManIndex makes no difference in these cases.
    /// </summary>
    [Theory]
    [InlineData(0, 5, 1.0)]
    [InlineData(3, 5, 1.3)]
    [InlineData(10, 200, 2.0)]
    public void RebirthRateIsOnePlusATenthPerLevel(int tensei, int paramManIndex, double rate)
    {
        Assert.Equal(rate, Calc.CalcTenseiRate(tensei, paramManIndex), 6);
    }

    /// <summary>
    /// Index 55 pays 2 tickets, and a ticket multiplier of 1.5 makes that 3.
    /// </summary>
    [Theory]
    [InlineData(49, 1, 0)]
    [InlineData(50, 1, 1)]
    [InlineData(54, 1, 1)]
    [InlineData(55, 1, 2)]
    [InlineData(55, 1.5, 3)]
    public void PrestigeTicketsStartAtStage50AndRiseEveryFiveStages(int stageIndex, double multi, int tickets)
    {
        Boot();
        Stage.SetStageIndex(stageIndex);
        GameControl.tokuseiControl.ticketMulti = multi;
        Assert.Equal(tickets, Calc.CalcTicket());
    }

    [Theory]
    [InlineData("Lv 1234567890", "Lv １２３４５６７８９０")]
    [InlineData("", "")]
    public void HalfWidthDigitsBecomeFullWidth(string from, string to)
    {
        Assert.Equal(to, UnitConversion.HanToZenNum(from));
    }

    /// <summary>
    /// ManConversion keeps only the largest unit. ManSenConversion adds the next unit down when it
    /// is nonzero, so 123456789 shows as 1億2345万 and drops the last four digits. Fractions are cut
    /// off, so 9999.9 shows as 9999.
    /// </summary>
    [Theory]
    [InlineData(0, "0", "0")]
    [InlineData(9999.9, "9999", "9999")]
    [InlineData(10000, "1万", "1万")]
    [InlineData(12345, "1万", "1万2345")]
    [InlineData(99999999, "9999万", "9999万9999")]
    [InlineData(100000000, "1億", "1億")]
    [InlineData(123456789, "1億", "1億2345万")]
    [InlineData(100010000, "1億", "1億1万")]
    [InlineData(3.2e12, "3兆", "3兆2000億")]
    [InlineData(1e16, "1京", "1京")]
    public void MyriadUnitsShowTheLargestUnitOrTheLargestTwo(double n, string man, string manSen)
    {
        Assert.Equal(man, UnitConversion.ManConversion(n));
        Assert.Equal(manSen, UnitConversion.ManSenConversion(n));
    }

    /// <summary>
    /// A chance of 1 makes every tap a critical, and a chance of 0 makes none.
    /// </summary>
    [Theory]
    [InlineData(0, 1.0, 0)]
    [InlineData(1, 6.5, 1)]   // Index.baseCriticalTimes
    public void ACriticalTapHitsForBaseCriticalTimesTheDamage(double chance, double times, int criticals)
    {
        Boot();
        var tc = GameControl.tokuseiControl;
        // With DPS at zero, only the tap changes the HP. The hundredfold HP keeps the enemy alive
        // through a critical, so the HP drop can be measured.
        tc.dpsDamageMulti = 0;
        tc.enemyHpMulti = 100;                          // the next enemy outlasts a critical
        TapUntil(() => Stage.destroyEnemyNum == 1);
        Run("wait 0.5");
        var hp = GameControl.hpControl;
        double before = hp.GetHP(), tap = GameControl.damageControl.GetTapDamage(), count = GameControl.jissekiControl.criticalDamageNum;
        Assert.Equal(Calc.CalcHp(0) * 100, before, 6);
        tc.criticalChance = chance;
        Run("tap");
        Assert.Equal(before - tap * times, hp.GetHP(), 6);
        Assert.Equal(count + criticals, GameControl.jissekiControl.criticalDamageNum);
        // The damage text shows the amount, followed by "!" only for a critical.
        Assert.Contains("damageTextPrefab(Clone): " + (tap * times) + (criticals > 0 ? "!" : ""), Screen());
    }

    [Fact]
    public void AGemSpendNeverGoesBelowZero()
    {
        Boot();
        var gems = GameControl.diamondControl;
        gems.SetDiamond(3);
        // A spend larger than the balance returns false and leaves the balance unchanged, while
        // spending exactly the balance reaches 0.
        Assert.False(gems.AddDiamond(-5));
        Assert.Equal(3, gems.GetDiamond());
        Assert.True(gems.AddDiamond(-3));
        Assert.Equal(0, gems.GetDiamond());
        Assert.True(gems.AddDiamond(2));
        Assert.Contains("diamondNum: 2", Screen());
    }

    /// <summary>
    /// A win moves to the next stage and counts a boss. A loss, with DPS at zero and the boss timer
    /// run out, keeps stage 0.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ABossWinMovesOnWhileALossStaysAndSpawnsNormalEnemies(bool win)
    {
        Boot();
        TapToBoss();
        var hp = GameControl.hpControl;
        Assert.Equal(Calc.CalcHp(0), hp.GetHPMax(), 6);
        if (win) TapUntil(() => !Stage.GetBossFlg());
        else
        {
            GameControl.tokuseiControl.dpsDamageMulti = 0;
            Run($"wait {Stage.bossDefaultTime + 0.5f}");
        }
        Run("wait 1");
        Assert.False(Stage.GetBossFlg());
        Assert.Equal(win ? 1 : 0, Stage.GetStageIndex());
        Assert.Equal(win ? 1 : 0, GameControl.jissekiControl.bossNum);
        Assert.Equal(Calc.CalcHp(win ? 1 : 0), hp.GetHPMax(), 6);
        Assert.NotEqual(6, GameControl.enemyControl.GetEnemyIndex());

        // Taps until eleven kills in all. The stage kill count then shows that after a loss the
        // kills stay at 10 without the boss returning.
        TapUntil(() => GameControl.jissekiControl.enemyNum == 11);   // a kill after the loss does not call the boss back
        Run("wait 1");
        Assert.False(Stage.GetBossFlg());
        Assert.Equal(win ? 1 : 10, Stage.destroyEnemyNum);
        Assert.Empty(Engine.Errors);
    }
}
