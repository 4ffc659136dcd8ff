// Jobs 11 (achievements), 13 (prestige), 14 (save and load) and 21 (tutorial), played through the
// host, then the rules they rest on: each save category's round trip, the prestige figures, the
// one-off flags' three states and the achievement tiers' bounds.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the game through the host to check that play state survives a restart and that prestige,
/// tutorial unlocks and achievement claims move the state they should. Each test boots Main,
/// changes controller fields directly or calls game methods through Run, and then reads the
/// controllers back through the static shortcuts onto GameControl. Those shortcuts resolve again on
/// every read, so after a restart or a scene reload they reach the new scene's controllers. Restart
/// relaunches on the same save folder and waits for Main. Snapshot flattens each saved category to
/// one string, so two runs can be compared category by category, and a failure names the category
/// and both values.
/// </summary>
public class ProgressTests : Game
{
    /// <summary>
    /// Each read goes through GameControl, so after Restart or a prestige reload it returns the new
    /// scene's controller, while a reference kept in a local still points at the old one (the
    /// prestige test relies on this with Assert.Same and Assert.NotSame).
    /// </summary>
    static MemberSoukoControl Msc { get { return GameControl.memberSoukoControl; } }
    static JissekiControl Jc { get { return GameControl.jissekiControl; } }
    static TutorialControl Tc { get { return GameControl.tutorialControl; } }
    static int Gems { get { return GameControl.diamondControl.GetDiamond(); } }

    /// <summary>Quits and starts the app again on the same save folder, then taps the title and
    /// stops as soon as Main has loaded its save (before the party's first damage).</summary>
    void Restart()
    {
        Relaunch();
        Run("wait 2", "call TitleSceneManager.TouchTitile");
        // Polls in 0.1 s steps, at most 30 times (3 s). The scene name alone is not enough,
        // because the stage controller and its stage object must also be set before the saved
        // values can be read. If the loop runs out, the assertion below fails here, not later on a
        // null.
        for (int i = 0; i < 30 && (Engine.ActiveScene != "Main" || Stage == null || Stage.usingStageObject == null); i++) Run("wait 0.1");
        Assert.NotNull(Stage.usingStageObject);
    }

    /// <summary>Everything the save holds, one string per category, for comparing two runs.</summary>
    static Dictionary<string, string> Snapshot()
    {
        // Every category joins its values in a fixed order, so equal strings mean equal saved
        // data. Exp uses the "R" round-trip format so a change in the last bits still shows, and
        // the dates use "O", which keeps ticks and kind.
        var j = Jc;
        var sc = GameControl.soundControl;
        return new Dictionary<string, string>
        {
            ["souko"] = string.Join(" ", Msc.soukoList.Select(s => $"{s.soukoIndex}:{s.paramManIndex}:{s.baseLevel}:{s.skillLevel}:{s.tokuseiLevel}:{s.tenseiLevel}:{s.favorite}")),
            ["member"] = string.Join(",", Msc.membersIndex),
            ["quick"] = string.Join(",", Msc.quickIndex),
            ["exp"] = GameControl.expControl.GetExp().ToString("R"),
            ["etc"] = string.Join(",", Stage.GetStageIndex(), Stage.GetDestroyEnemyNum(), Gems, GameControl.googlePlayControl.connectAllow,
                sc.bgmSlider.value, sc.seSlider.value, GameControl.ticketControl.GetTicket(), Msc.soukoMaxNo,
                GameControl.playerLevelControl.plv, GameControl.tokuseiControl.imageEffectFlg, GameControl.adControl.payHistory),
            ["dates"] = string.Join(",", GameControl.skillControl.lastSkillUsedTime.Concat(GameControl.skillControl.skillUsableTime).Select(d => d.ToString("O"))),
            ["jisseki"] = string.Join(",", j.indexes),
            ["double"] = string.Join(",", j.maxStage, j.enemyNum, j.bossNum, j.tenseiNum, j.maxTapDamage, j.maxCurrentDps, j.tapNum,
                j.skillUseNum, j.levelUpNum, j.bigEnemyNum, j.criticalDamageNum, j.gouseiNum, j.gatyaNum, j.adPlayNum),
            ["zukan"] = string.Join(",", GameControl.zukanControl.getList),
            ["tutorial"] = string.Join(",", Tc.doneFlgs),
        };
    }

    // ---- job 14: save and load -------------------------------------------------------------

    [Fact]
    public void APlayedGameComesBackAfterARestart_AndTheAbsencePaysThroughTheRewardIcon()
    {
        Boot();
        // Two won boss fights take the stage index from 0 to 2, so the save holds a stage other
        // than the default.
        for (int stage = 0; stage < 2; stage++) { TapToBoss(); TapUntil(() => !Stage.GetBossFlg()); }
        // Three kills on the new stage give the kill count a nonzero value to round-trip.
        TapUntil(() => Stage.destroyEnemyNum == 3);
        // Adds a captured monster, which becomes the second storage slot (Count 2 below), and 12
        // gems.
        Run("call MonsterGetControl.GetEnemy false", "call DiamondControl.AddDiamond 12");
        GameControl.tokuseiControl.dpsDamageMulti = 0;   // nothing changes while the save runs
        // Seven seconds covers the first periodic save, which comes at about 6 s after Main
        // starts, so the files on disk hold the values the snapshot takes next.
        Run("wait 7");
        var before = Snapshot();
        Assert.Equal(2, Stage.GetStageIndex());
        Assert.Equal(2, Msc.soukoList.Count);
        Assert.Equal(12, Gems);

        // the last save was two days ago: a whole day's absence is paid (TimeControl caps it there)
        var dates = ES2.LoadList<DateTime>("savedDate");
        // Only the first date is moved back. On the restart the game sees two days since the last
        // save, and the formula below uses the capped 86400 s.
        dates[0] = DateTime.Now.AddDays(-2);
        ES2.Save(dates, "savedDate");
        Restart();
        var after = Snapshot();
        // A mismatch reports the category name and its value before and after, e.g. "etc: 2,3,… →
        // 0,0,…".
        foreach (var category in before.Keys) Assert.True(before[category] == after[category], category + ": " + before[category] + " → " + after[category]);
        // Stage index 2 is shown one-based, as a full-width 3 from HanToZenNum.
        Assert.Contains("stageIndexText: ３", Screen());
        // Straight after the restart the reward is not offered yet; it appears after the wait
        // below.
        Assert.False(GameControl.timeControl.ExpRewardsIcon.activeSelf);
        Run("wait 3");

        double hpMax = GameControl.hpControl.GetHPMax(), dps = GameControl.damageControl.GetDpsDamage();
        // Half the DPS for 86400 s, divided by one enemy's HP, counts the enemies beaten. That
        // count is floored, capped at 50000, and multiplied by the experience of a normal enemy on
        // stage 3 (index 2 plus one). For example, dps 2 and hpMax 10 give floor(1 × 86400 / 10) =
        // 8640 enemies.
        double expected = Math.Min(Math.Floor(dps / 2 * 86400 / hpMax), 50000) * Calc.CalcExp(false, false, hpMax, 3);
        Assert.True(GameControl.timeControl.ExpRewardsIcon.activeSelf);
        Assert.Equal(expected, GameControl.timeControl.rewardExp, 6);
        double exp = GameControl.expControl.GetExp();
        Run("call TimeControl.GetRewardExp");
        // Collecting adds exactly rewardExp to the total and then hides the icon.
        Assert.Equal(exp + expected, GameControl.expControl.GetExp(), 6);
        Assert.False(GameControl.timeControl.ExpRewardsIcon.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ARewardWaitingOnTheIconIsSavedAgainstTheTimeTheAppLeft()
    {
        Boot();
        // Taken just before going to the background, so the stored date can be bounded to within a
        // second of it.
        DateTime left = DateTime.Now;
        Run("background 5", "wait 5");   // the reward waits on the icon through the timed saves
        Assert.True(GameControl.timeControl.ExpRewardsIcon.activeSelf);
        // The background save stamps the leaving time into savedDate[0]. The later timed saves,
        // run while the reward waits on the icon, leave it there.
        Assert.InRange(ES2.LoadList<DateTime>("savedDate")[0], left, left.AddSeconds(1));
        Restart();
        Run("wait 3");

        // the next start pays the seconds since the app left, not a day's
        double hpMax = GameControl.hpControl.GetHPMax(), seconds = (DateTime.Now - left).TotalSeconds;
        // This is an upper bound, because it measures from leaving until now, which is longer than
        // the span the next start measured. A whole day's pay would far exceed it, and the lower
        // bound of 1 shows something was paid.
        double most = Math.Floor(GameControl.damageControl.GetDpsDamage() / 2 * seconds / hpMax) * Calc.CalcExp(false, false, hpMax, Stage.GetStageIndex() + 1);
        Assert.True(GameControl.timeControl.ExpRewardsIcon.activeSelf);
        Assert.InRange(GameControl.timeControl.rewardExp, 1, most);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ThePeriodicSaveBeginsAfterItsDelay_AndEveryCategoryRoundTrips()
    {
        Boot();   // Main has run about 3 s: the first save comes at saveDelaySec + saveCycleSec = 6 s
        // About 5.8 s into Main there is no save yet; 0.4 s later, at about 6.2 s, all ten
        // categories exist, which pins the first save to the 6 s mark.
        Run("wait 2.8");
        Assert.False(ES2.Exists("etcData"));
        Run("wait 0.4");
        Assert.True(new[] { "soukoData", "memberData", "quickData", "expData", "etcData", "savedDate", "jissekiData", "doubleData", "zukanData", "tutorialData" }.All(ES2.Exists));
        // Two captures create storage slots 1 and 2, so slot 1's levels and the member and quick
        // lists can refer to entries other than the first.
        Run("call MonsterGetControl.GetEnemy false", "call MonsterGetControl.GetEnemy false");
        var slm = Msc.soukoList[1];
        slm.baseLevel = 7; slm.skillLevel = 3; slm.tokuseiLevel = 4; slm.tenseiLevel = 2; slm.favorite = true;
        Msc.membersIndex = new[] { 2, 0, -1, -1, -1, -1 };
        Msc.quickIndex = new[] { 1, -1, -1 };
        GameControl.expControl.SetExp(1234.5);
        Stage.SetStageIndex(7); Stage.SetDestroyEnemyNum(4);
        GameControl.diamondControl.SetDiamond(321);
        // These go through the game's own methods. ConnectGooglePlay is also what sets
        // googlePlayFlg, which is checked after the restart.
        Run("call GooglePlayControl.ConnectGooglePlay", "call TicketControl.SetTicket 9", "call TokuseiControl.SwitchImageEffectFlg");
        GameControl.soundControl.bgmSlider.value = 0.35f; GameControl.soundControl.seSlider.value = 0.8f;
        GameControl.playerLevelControl.plv = 6;
        GameControl.adControl.payHistory = true;
        // A usable time five minutes in the future makes the dates category hold a value that
        // differs from the defaults.
        GameControl.skillControl.skillUsableTime[2] = DateTime.Now.AddMinutes(5);
        Jc.indexes[1] = 2; Jc.indexes[17] = 1;
        // 1e20 puts a value far beyond the int range into the doubles category.
        Jc.maxStage = 8; Jc.enemyNum = 555; Jc.bossNum = 7; Jc.tenseiNum = 1; Jc.maxTapDamage = 1e20; Jc.maxCurrentDps = 12.5; Jc.tapNum = 300;
        Jc.skillUseNum = 4; Jc.levelUpNum = 11; Jc.bigEnemyNum = 2; Jc.criticalDamageNum = 3; Jc.gouseiNum = 1; Jc.gatyaNum = 5; Jc.adPlayNum = 6;
        Tc.doneFlgs[9] = true;
        // Saves at once, so the values above are written without waiting for the next timed cycle.
        Run("call SaveControl.Save");
        var before = Snapshot();
        Restart();
        var after = Snapshot();
        foreach (var category in before.Keys) Assert.True(before[category] == after[category], category + ": " + before[category] + " → " + after[category]);
        Assert.True(Jc.googlePlayFlg);   // the saved permission signs in again
        Assert.Empty(Engine.Errors);
    }

    // ---- job 13: prestige --------------------------------------------------------------------

    static string Label(UnityEngine.UI.Text t) { return t.text; }

    [Fact]
    public void PrestigeAtStage51PaysTicketsAndLevels_AndReloadsMainAtStage1()
    {
        Boot();
        Run("call MonsterGetControl.GetEnemy false");
        // Slot 1 gets levels and a favorite, so the result can show what prestige keeps (rebirth
        // level and favorite) and what it resets (base and skill levels).
        var kept = Msc.soukoList[1];
        kept.baseLevel = 20; kept.skillLevel = 4; kept.tenseiLevel = 3; kept.favorite = true;
        // Slot 0's base level 9 should come back as 1.
        Msc.soukoList[0].baseLevel = 9;
        // Two tickets and player level 1 give the dialog known "before" values.
        GameControl.ticketControl.SetTicket(2);
        GameControl.playerLevelControl.plv = 1;
        var pc = GameControl.prestageControl;
        Assert.False(pc.prestageMark.activeSelf);
        // Index 50 is displayed as stage 51, the first that allows prestige. The 5 s wait lets the
        // mark and the button update.
        Run("call StageControl.SetStageIndex 50", "call StageControl.LoadStage 50", "wait 5");
        Assert.True(pc.prestageMark.activeSelf);
        Assert.True(pc.stageButton.GetComponent<UnityEngine.UI.Button>().enabled);
        // At index 50 with the default ticket multiplier, prestige pays one ticket.
        int paid = Calc.CalcTicket();
        Assert.Equal(1, paid);
        // Experience that prestige is expected to clear (checked at the end).
        GameControl.expControl.SetExp(5000);

        Run("call PrestageControl.PrestageDialog true");
        Assert.True(pc.prestageDialog.activeSelf);
        // Tickets go from 2 to 3 and player level from 1 to 2, each rising by the one ticket paid.
        // The stage is shown one-based as 51.
        Assert.Equal(new[] { "2", "3", "51", "1", "2" },
            new[] { pc.ticketNumBefore, pc.ticketNumAfter, pc.stageNumBefore, pc.playerLevelBefore, pc.playerLevelAfter }.Select(Label));
        // the fade's hundred 0.01 s steps take a frame each (3.3 s at 30 fps), then 2 s of stage name
        Run("call PrestageControl.Prestage", "wait 5");
        // Five seconds in, the old scene is still live: the shortcut still returns the same
        // controller, and the white-out is fully opaque.
        Assert.Same(pc, GameControl.prestageControl);
        Assert.True(Stage.whiteOutImage.color.a >= 1f);   // white, still on the old scene
        Run("wait 1");
        Assert.Equal("Main", Engine.ActiveScene);
        Assert.NotSame(pc, GameControl.prestageControl);   // a new Main scene
        Assert.Equal(0, Stage.GetStageIndex());
        Assert.Contains("stageIndexText: １", Screen());
        // The paid ticket is added to the two held, the player level rises by one, and the rebirth
        // count records one prestige.
        Assert.Equal(3, GameControl.ticketControl.GetTicket());
        Assert.Equal(2, GameControl.playerLevelControl.plv);
        Assert.Equal(1, Jc.tenseiNum);
        // soukoIndex:base:skill:rebirth:favorite
        Assert.Equal(new[] { "0:1:0:0:False", "1:1:0:3:True" },
            Msc.soukoList.Select(s => $"{s.soukoIndex}:{s.baseLevel}:{s.skillLevel}:{s.tenseiLevel}:{s.favorite}"));
        // Experience starts again from zero.
        Assert.Equal(0, GameControl.expControl.GetExp());
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Indexes are zero-based, so 50 is stage 51. Indexes 50–54 pay one ticket and index 55 pays
    /// two. The skill bonus adds one ticket only when at least one is paid, so index 49 with the
    /// bonus still pays none.
    /// </summary>
    [Theory]
    [InlineData(49, false, 0)]
    [InlineData(50, false, 1)]
    [InlineData(54, false, 1)]
    [InlineData(55, false, 2)]
    [InlineData(50, true, 2)]   // SkillPrestage's bonus ticket
    [InlineData(49, true, 0)]   // no bonus without a ticket
    public void TheButtonOpensFromStage51_TheDialogAddsOneTicketAndLevelPerFiveStages(int index, bool bonus, int paid)
    {
        Boot();
        var pc = GameControl.prestageControl;
        pc.skillBonusFlg = bonus;
        Run($"call StageControl.SetStageIndex {index}", $"call StageControl.LoadStage {index}", "wait 5");
        // prestageStageNum is the threshold that both the button's enabled state and the mark
        // follow.
        Assert.Equal(index >= Index.prestageStageNum, pc.stageButton.GetComponent<UnityEngine.UI.Button>().enabled);
        Assert.Equal(index >= Index.prestageStageNum, pc.prestageMark.activeSelf);
        Run("call PrestageControl.PrestageDialog true");
        // Starting from zero tickets and player level 0, both "after" values equal the number
        // paid. For example, index 55 without the bonus shows 0 → 2 for both, and the stage is
        // shown as 56.
        Assert.Equal(new[] { "0", paid.ToString(), (index + 1).ToString(), "0", paid.ToString() },
            new[] { pc.ticketNumBefore, pc.ticketNumAfter, pc.stageNumBefore, pc.playerLevelBefore, pc.playerLevelAfter }.Select(Label));
        Run("call PrestageControl.PrestageDialog false");
        Assert.False(pc.prestageDialog.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    // ---- job 21: tutorial --------------------------------------------------------------------

    static bool[] Shown { get { return Tc.menuButtons.Select(b => b.activeSelf).ToArray(); } }

    [Fact]
    public void MenusUnlockAsTheStagesPass_TheCaptureChanceReturns_AndTheFlagsSurviveARestart()
    {
        // Starts the host directly instead of calling Boot, then taps the title itself. The
        // assertion below expects the first tutorial scene of a new game.
        host = new Host(output.Add);
        host.Start();
        Run("wait 2", "call TitleSceneManager.TouchTitile", "wait 3");
        Assert.Contains("TutorialPartner", Engine.LoadedScenes);   // a new game's first tutorial
        float chance = GameControl.monsterGetControl.chanceValue;
        // At the start no menu button is shown and the capture chance is zero.
        Assert.Equal(new bool[5], Shown);
        Assert.Equal(0f, chance);

        // stage index → menuButtons shown (0 level up, 1 storage, 2 fusion, 3 and 4 gacha and shop)
        var steps = new[] { (1, new[] { false, false, false, false, false }), (2, new[] { true, false, false, false, false }),
            (4, new[] { true, true, false, false, false }), (5, new[] { true, true, false, true, true }),
            (14, new[] { true, true, false, true, true }), (15, new[] { true, true, true, true, true }) };
        // Each step calls NextStage until the target index, waiting 0.6 s per stage so the
        // tutorial's check runs. It then compares the shown buttons. The capture chance is 0.05
        // exactly when the storage button (index 1) is shown, which happens from index 4 on.
        foreach (var (stage, shown) in steps)
        {
            while (Stage.GetStageIndex() < stage) Run("call StageControl.NextStage", "wait 0.6");
            // maxStage follows the highest index reached, so each step also checks the best stage.
            Assert.Equal(stage, Jc.maxStage);
            Assert.True(shown.SequenceEqual(Shown), "stage " + stage + ": " + string.Join(",", Shown));
            Assert.Equal(shown[1] ? 0.05f : 0f, GameControl.monsterGetControl.chanceValue);
        }
        Assert.Equal(new[] { true, true, true, true, false }, Tc.doneFlgs.Skip(4).Take(5));   // 4–7 done, prestige not yet
        foreach (var scene in new[] { "TutorialLevelUp", "TutorialGet", "TutorialGatya", "TutorialGousei" }) Assert.Contains(scene, Engine.LoadedScenes);
        // Copied, because the array read after the restart belongs to the new controller, and the
        // comparison needs the values from before.
        var flags = Tc.doneFlgs.ToArray();
        Run("call SaveControl.Save");
        Restart();
        Run("wait 2");
        Assert.Equal(flags, Tc.doneFlgs);
        Assert.Equal(new[] { true, true, true, true, true }, Shown);
        Assert.Equal(0.05f, GameControl.monsterGetControl.chanceValue);
        // The saved done flag keeps the first tutorial from running again.
        Assert.DoesNotContain("TutorialPartner", Engine.LoadedScenes);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AGameSavedOnReachingStage4BeforeItsTutorialStillCapturesAfterARestart()
    {
        Boot();
        while (Stage.GetStageIndex() < 3) Run("call StageControl.NextStage", "wait 0.6");
        // NextStage reaches index 4 and the save follows in the same Run, with no wait in between.
        // The stored game is therefore at stage 4 with that stage's tutorial flag still unset.
        Run("call StageControl.NextStage", "call SaveControl.Save");   // before the tutorial's next check
        Restart();
        Run("wait 2");
        // After the restart the capture tutorial runs and the chance is 0.05, so the game does not
        // stay at zero chance.
        Assert.Contains("TutorialGet", Engine.LoadedScenes);
        Assert.Equal(0.05f, GameControl.monsterGetControl.chanceValue);
    }

    [Theory]
    [InlineData(1, 9)]    // the first skill level-up: skillInfoPanel
    [InlineData(2, 10)]   // the first trait level-up: tokuseiInfoPanel
    public void TheFirstSkillOrTraitLevelUpShowsItsInfoPanelOnce(int kind, int flag)
    {
        Boot();
        var panel = kind == 1 ? Tc.skillInfoPanel : Tc.tokuseiInfoPanel;
        var other = kind == 1 ? Tc.tokuseiInfoPanel : Tc.skillInfoPanel;
        // Plenty of experience and tickets, so every level-up below can be paid for.
        GameControl.expControl.SetExp(1e6);
        GameControl.ticketControl.SetTicket(100);
        Run("call MenuControl.PressMenuButton 0", "wait 1");
        Assert.False(Tc.doneFlgs[flag]);
        Assert.False(panel.activeSelf);

        // The first level-up of this kind sets its done flag and opens its panel.
        Run($"call LvUp.LevelUp {kind}");
        Assert.True(Tc.doneFlgs[flag]);
        Assert.True(panel.activeSelf);
        panel.SetActive(false);   // the player closes it
        // A second level-up of the same kind does not open either panel again.
        Run($"call LvUp.LevelUp {kind}");
        Assert.False(panel.activeSelf);
        Assert.False(other.activeSelf);
        var first = Msc.soukoList[0];
        // From skill 0 and trait 1, two skill level-ups give 2 and 1, and two trait level-ups give
        // 0 and 3.
        Assert.Equal(kind == 1 ? new[] { 2, 1 } : new[] { 0, 3 }, new[] { first.skillLevel, first.tokuseiLevel });

        Run("call SaveControl.Save");
        Restart();
        Assert.True(Tc.doneFlgs[flag]);
        Run("call MenuControl.PressMenuButton 0", "wait 1", $"call LvUp.LevelUp {kind}");
        // A third level-up after the restart gives skill 3 or trait 4. Neither panel opens,
        // because the flag came back from the save.
        Assert.Equal(kind == 1 ? 3 : 4, kind == 1 ? Msc.soukoList[0].skillLevel : Msc.soukoList[0].tokuseiLevel);
        Assert.False(Tc.skillInfoPanel.activeSelf || Tc.tokuseiInfoPanel.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    // ---- job 11: achievements ----------------------------------------------------------------

    [Fact]
    public void A100thKillLightsTheEnemyRowAtTheCheck_AClickPaysItsGems_LinksOpen_SaveCheckShows()
    {
        Boot();
        // One short of the first enemy tier, so the next kill reaches 100.
        Jc.enemyNum = 99;
        int kills = Stage.destroyEnemyNum;
        TapUntil(() => Stage.destroyEnemyNum > kills);
        Assert.Equal(100, Jc.enemyNum);
        Assert.False(Jc.buttons[1].activeSelf);   // not before the timed check
        Assert.False(Jc.flashJissekiIcon.activeSelf);
        // startWaitSeconds covers the timed check that lights the row and the flashing icon.
        Run($"wait {Index.startWaitSeconds}");
        Assert.True(Jc.buttons[1].activeSelf);
        Assert.True(Jc.flashJissekiIcon.activeSelf);

        Run("call JissekiControl.Review", "call JissekiControl.Ralbeza");
        Assert.Equal(2, Engine.OpenedUrls.Distinct().Count());   // the store's review page and the site
        Run("call JissekiControl.EnableJissekiPanel true");
        // Calling Review lights the one-off review row.
        Assert.True(Jc.buttons[17].activeSelf);   // the review row
        int gems = Gems;
        Run("click JissekiButton[1]");
        // The gem count before the click is the baseline for both claims below.
        Assert.Equal(gems + 5, Gems);             // the first enemy tier pays 5
        Assert.Equal(1, Jc.indexes[1]);           // the next tier (500) is shown
        Assert.Equal("目標 500", Jc.indexText[1].text);
        Assert.False(Jc.buttons[1].activeSelf);
        // The review row adds 5 more, which makes 10 in total with the enemy tier.
        Run("click JissekiButton[17]");
        Assert.Equal(gems + 10, Gems);
        Assert.Equal(1, Jc.indexes[17]);
        // Claims whatever other rows the play lit, clicking the first lit row each time for at
        // most 50 clicks, so the flashing icon can go out.
        for (int n = 0; n < 50 && Jc.buttons.Any(b => b.activeSelf); n++)   // whatever else the play earned
            Run($"click JissekiButton[{Array.FindIndex(Jc.buttons, b => b.activeSelf)}]");
        Run("call JissekiControl.EnableJissekiPanel false");
        Assert.False(Jc.flashJissekiIcon.activeSelf);

        // SaveCheck opens the data check window (the service tests show it also logs the line that
        // is uploaded).
        Run("call JissekiControl.SaveCheck");
        Assert.True(Jc.dataCheckWindow.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheLastTierClaimedHidesItsRowForGood_AndOneOffRowsPayOnce()
    {
        Boot();
        Jc.indexes[1] = 10; Jc.enemyNum = 1e7;   // the last of eleven enemy-count tiers
        Jc.indexes[0] = 56;                        // every stage tier claimed
        // The social flag makes the one-off row 16 claimable.
        Jc.socialFlg = true;
        Run("call JissekiControl.EnableJissekiPanel true");
        Assert.True(Jc.buttons[1].activeSelf);
        Assert.True(Jc.buttons[16].activeSelf);
        int gems = Gems;
        Run("click JissekiButton[1]", "click JissekiButton[16]");
        // The last enemy tier pays 300 and the social row pays 5.
        Assert.Equal(gems + 300 + 5, Gems);
        // Index 11 is one past the last of the eleven tiers (0 to 10).
        Assert.Equal(11, Jc.indexes[1]);
        Assert.Equal(1, Jc.indexes[16]);
        // A far larger count, checked again, does not bring the finished row back.
        Jc.enemyNum = 1e9;
        Run("call JissekiControl.CheckAllJisseki", "call JissekiControl.EnableJissekiPanel false");
        Assert.False(Jc.buttons[0].activeSelf || Jc.buttons[1].activeSelf || Jc.buttons[16].activeSelf);
        // The row's text switches to the fixed text for a finished row instead of a next target.
        Assert.Equal("　達成済み", Jc.dataText[1].text);
        Assert.False(Jc.flashJissekiIcon.activeSelf);
        // No further gems were paid after the two claims.
        Assert.Equal(gems + 305, Gems);
        Assert.Empty(Engine.Errors);
    }
}
