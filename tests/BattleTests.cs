// Jobs 1 (start from the title), 2 (battle) and 15 (offline experience), played through the host.
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class BattleTests : Game
{
    [Fact]
    public void TappingTheTitleStartsMainAtStage1WithTheFirstMonsterInSlot0()
    {
        Boot();
        var screen = Screen();
        Assert.Contains("stageIndexText: １", screen);
        Assert.Contains(screen, l => l.StartsWith("enemyText: モンスター"));
        Assert.Contains(screen, l => l.StartsWith("hpText: "));
        // Six party entries: the first holds storage index 0 and the other five hold -1.
        Assert.Equal("[0, -1, -1, -1, -1, -1]", Get("MemberSoukoControl.membersIndex"));
        // Storage index 0 is the starting monster, Scenes.FirstCharacter.
        Assert.Equal(Scenes.FirstCharacter, GameControl.memberSoukoControl.soukoList.Single(s => s.soukoIndex == 0).paramManIndex);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Percent p should reach the mixer as 20·log10(p/100) dB: 100 gives 0, 50 gives -6.0206 and 10
    /// gives -20, while 0 gets the -80 dB floor in place of minus infinity.
    /// </summary>
    [Theory]
    [InlineData(0, 100, -80f, 0f)]
    [InlineData(50, 10, -6.0206f, -20f)]   // saved as percent (SaveControl.SaveEtcData)
    public void SavedVolumesReachTheTitleMixer(int bgmPercent, int sePercent, float bgmDb, float seDb)
    {
        // etcData: 4 BGM, 5 SE, 10 the purchase flag
        ES2.Save(new List<int> { 0, 0, 0, 0, bgmPercent, sePercent, 0, 0, 0, 1, 0 }, "etcData");
        // The host is built only after the save is written, so the title scene finds these volumes
        // when it loads.
        host = new Host(output.Add);
        host.Start();
        Run("wait 1");
        Mixer(Object.FindObjectOfType<TitleSceneManager>().mixer, bgmDb, seDb);
    }

    [Fact]
    public void TapsLowerHpAndKill_ExperienceArrivesAfterItsFlight()
    {
        Boot();
        GameControl.tokuseiControl.dpsDamageMulti = 0;   // taps only
        GameControl.tokuseiControl.tapDamageMulti = 0.25;
        // Read after the multipliers change, so this is the amount each tap now removes.
        double tap = GameControl.damageControl.GetTapDamage();
        TapUntil(() => Stage.destroyEnemyNum == 1);      // the first enemy falls
        Run("wait 1");
        var hp = GameControl.hpControl;
        // A second after the kill, the next enemy is at the full HP of Calc.CalcHp(0), since
        // damage per second is switched off.
        Assert.Equal(Calc.CalcHp(0), hp.GetHP());
        Run("tap");
        Assert.Equal(Calc.CalcHp(0) - tap, hp.GetHP(), 6);
        // The kill's experience is still in flight, so nothing has been added yet.
        Assert.Equal(0, GameControl.expControl.GetExp());

        // Counting the wait 1 after the kill, this checks at appearTime − 0.3 s that no experience
        // has come, and 0.3 s later, at appearTime, that it has.
        Run($"wait {Index.appearTime - 1.3f}");
        Assert.Equal(0, GameControl.expControl.GetExp());
        Run("wait 0.3");
        Assert.Equal(Calc.CalcExp(false, false, Calc.CalcHp(0), 1), GameControl.expControl.GetExp());
        TapUntil(() => Stage.destroyEnemyNum == 2);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ThePartysDpsDamagesAndKillsWithoutTaps()
    {
        Boot();
        double dps = GameControl.damageControl.GetDpsDamage();
        Assert.True(dps > 0);
        Run("wait 1.5");
        var hp = GameControl.hpControl;
        double before = hp.GetHP();
        Run("wait 1");
        // After the first 1.5 s, one more second of waiting lowers HP by exactly one GetDpsDamage
        // value, to six decimal places.
        Assert.Equal(before - dps, hp.GetHP(), 6);
        Run("wait 10");
        Assert.True(Stage.destroyEnemyNum >= 3, "kills: " + Stage.destroyEnemyNum);
        // No tap was counted, so the kills came from damage per second alone.
        Assert.Equal(0, GameControl.jissekiControl.tapNum);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnAbsencePaysExperienceThroughTheRewardIcon()
    {
        Boot();
        Run("background 5", "wait 4");
        var time = GameControl.timeControl;
        Assert.True(time.ExpRewardsIcon.activeSelf);
        double reward = time.rewardExp, exp = GameControl.expControl.GetExp();
        Assert.True(reward >= 1);
        Run("call TimeControl.GetRewardExp");
        // Collecting adds the whole reward once and hides the icon.
        Assert.Equal(exp + reward, GameControl.expControl.GetExp());
        Assert.False(time.ExpRewardsIcon.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AShortAbsenceLeavesTheNextAbsencePaying()
    {
        Boot();
        // An absence of 0 comes first, and the checks show that it does not stop the absence of 5
        // after it from paying.
        Run("background 0", "wait 4", "background 5", "wait 4");
        Assert.True(GameControl.timeControl.ExpRewardsIcon.activeSelf);
        Assert.True(GameControl.timeControl.rewardExp >= 1);
        Assert.Empty(Engine.Errors);
    }
}
