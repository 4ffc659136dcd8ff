// Job 3 (stages) and the stage-group part of job 17 (sound), played through the host.
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test boots a fresh game, drives it by taps and host commands, and ends by checking the
/// engine logged no errors.
/// </summary>
public class StageTests : Game
{
    [Fact]
    public void TenKillsCallTheBossWithItsTimer_AWinMovesToStage2()
    {
        Boot();
        TapUntil(() => Stage.destroyEnemyNum == 9);
        Assert.False(Stage.GetBossFlg());
        TapToBoss();
        Assert.Equal(10, Stage.destroyEnemyNum);
        Assert.True(Stage.bossBattleObject.activeSelf);
        Assert.Equal(6, GameControl.enemyControl.GetEnemyIndex());
        Run("wait 1");
        // One waited second must have taken between 1 and 1.6 off the timer, allowing for frame
        // steps around the wait.
        Assert.InRange(Stage.bossTime, Stage.bossDefaultTime - 1.6f, Stage.bossDefaultTime - 1f);
        // Substring(14) drops the label, and the invariant culture reads the decimal point the
        // same on any locale; the shown value may trail the live timer by up to 0.2.
        var shown = Screen().Find(l => l.StartsWith("bossTimeText: ")).Substring(14);
        Assert.InRange(float.Parse(shown, System.Globalization.CultureInfo.InvariantCulture), Stage.bossTime, Stage.bossTime + 0.2f);

        TapUntil(() => !Stage.GetBossFlg());
        Run("wait 1");
        Assert.Equal(1, Stage.GetStageIndex());
        // The label shows the stage number as a full-width digit one above the index, so index 1
        // reads ２.
        Assert.Contains("stageIndexText: ２", Screen());
        Assert.Equal(0, Stage.destroyEnemyNum);
        Assert.False(Stage.bossBattleObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ABossTimeOutOffersRevenge_WhichRestartsTheBoss()
    {
        Boot();
        GameControl.tokuseiControl.bossHpMulti = 1e6;   // a boss the party cannot beat in time
        TapToBoss();
        Run($"wait {Stage.bossDefaultTime + 1}");
        Assert.False(Stage.GetBossFlg());
        Assert.True(Stage.bossRevengeButton.activeSelf);
        Assert.Equal(0, Stage.GetStageIndex());

        Run("call StageControl.RevengeBossBattle", "wait 0.5");
        Assert.True(Stage.GetBossFlg());
        Assert.False(Stage.bossRevengeButton.activeSelf);
        Assert.True(Stage.bossBattleObject.activeSelf);
        Assert.Equal(6, GameControl.enemyControl.GetEnemyIndex());
        // Revenge rebuilds the boss at full strength: stage 0 HP times the million-fold
        // multiplier, compared to six decimal places.
        Assert.Equal(Calc.CalcHp(0) * 1e6, GameControl.hpControl.GetHPMax(), 6);
        Assert.True(Stage.bossTime > Stage.bossDefaultTime - 1);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PassingStage5LoadsTheNextGroupsPrefabAndBgm()
    {
        Boot();
        var sound = GameControl.soundControl;
        Assert.Equal(sound.bgmStr[0], BgmManager.Instance.CurrentAudioSource.clip.name);
        var first = Stage.usingStageObject.GetComponent<EnemyControl>().stageName;
        // Each pass clears one boss, and the loop exits once stage index 4, the fifth stage, is
        // reached.
        while (Stage.GetStageIndex() < 4)
        {
            TapToBoss();
            TapUntil(() => !Stage.GetBossFlg());
        }
        TapToBoss();
        // Starting the fifth boss alone does not swap the stage prefab; only winning it does.
        Assert.Equal(first, Stage.usingStageObject.GetComponent<EnemyControl>().stageName);
        TapUntil(() => !Stage.GetBossFlg());
        Run("wait 5");
        Assert.Equal(5, Stage.GetStageIndex());
        var second = Stage.usingStageObject.GetComponent<EnemyControl>();
        Assert.NotEqual(first, second.stageName);
        Assert.Same(second, GameControl.enemyControl);
        Assert.Equal(sound.bgmStr[1], BgmManager.Instance.CurrentAudioSource.clip.name);
        Assert.Contains("stageIndexText: ６", Screen());
        Assert.Empty(Engine.Errors);
    }
}
