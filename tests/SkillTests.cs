// Jobs 6 (skills) and 7 (traits), played through the host: each Skill family pressed from a party
// slot, each Tokusei family joining and leaving the party, then the rules they rest on.
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// Drives each Skill and Tokusei family through the game host and checks the values they change.
/// The helpers at the top build party members and stored monsters by adding SoukoLevelManagement
/// entries. Each entry uses the first monster whose prefab carries the wanted class. Tests then
/// press party buttons or drag storage icons through Run commands, and read back HP, experience,
/// use counts, camera effects and TokuseiControl fields. Every test starts with Boot. Member fills
/// consecutive party slots, because each call raises soukoMaxNo by one, so calling order decides
/// which member sits beside which.
/// </summary>
public class SkillTests : Game
{
    /// <summary>
    /// Shorthands over GameControl's controls, evaluated on every access so they follow whatever
    /// Boot has set up.
    /// </summary>
    static MemberSoukoControl Msc { get { return GameControl.memberSoukoControl; } }
    static SkillControl Sc { get { return GameControl.skillControl; } }
    static TokuseiControl Tc { get { return GameControl.tokuseiControl; } }
    static HPControl Hp { get { return GameControl.hpControl; } }
    /// <summary>
    /// Tests compare this count after each press to tell a skill that fired from a press that was
    /// refused or only selected a member.
    /// </summary>
    static double Uses { get { return GameControl.jissekiControl.skillUseNum; } }
    static double Exp { get { return GameControl.expControl.GetExp(); } }
    /// <summary>
    /// Tap damage credited to a party slot, used as the unit for tap-scaled skills.
    /// </summary>
    static double Tap(int slot) { return GameControl.damageControl.GetTapDamage(slot); }

    // The first monster of 1–252 whose placeholder carries the class (turn = number - 1).
    static int Carrier(Type type)
    {
        // Tries monster numbers 1 to 252 in order and looks up each prefab at index no - 1. First
        // throws when no monster carries the class, so an unknown type fails the test at setup.
        return Enumerable.Range(1, 252).First(no => Prefabs.SkillOf(no - 1) == type || Prefabs.TokuseiOf(no - 1) == type);
    }

    /// <summary>
    /// Loads monster no's prefab from Resources, so tests can read or set a skill's or trait's
    /// fields directly, as with stopFlg, random or toNo.
    /// </summary>
    static T Part<T>(int no) where T : Component { return Resources.Load<GameObject>("Character/" + no).GetComponent<T>(); }

    // As PlayerLevelControl's test hook: the next entry fills party slot soukoMaxNo.
    static int Member(Type skill, int level = 1)
    {
        // The pre-increment gives each call the next storage number, and the assert checks that
        // AddSoukoList put that number in the party slot of the same index, so the return value is
        // both slot and storage number. As Store's use of the same constructor shows, the fourth
        // argument carries the skill level and the fifth the trait level.
        Msc.AddSoukoList(new SoukoLevelManagement(++Msc.soukoMaxNo, Carrier(skill), 1, level, 1, 0, false));
        Assert.Equal(Msc.soukoMaxNo, Msc.membersIndex[Msc.soukoMaxNo]);
        return Msc.soukoMaxNo;
    }

    // A monster into storage only (soukoIndex 9 on).
    static int Store(Type trait, int traitLevel = 1)
    {
        // Lifts soukoMaxNo to at least 9, so stored entries never take numbers 1 to 8 that Member
        // uses for party slots. For example, from 2 it jumps to 9, and from 9 to 10.
        Msc.soukoMaxNo = Math.Max(Msc.soukoMaxNo, 8) + 1;
        // Skill level 0 with the given trait level. A trait level of 0 gives the fillers the trait
        // tests rely on.
        Msc.AddSoukoList(new SoukoLevelManagement(Msc.soukoMaxNo, Carrier(trait), 1, 0, traitLevel, 0, false));
        return Msc.soukoMaxNo;
    }

    // The storage icon that shows entry soukoIndex (box 0 lists soukoList in order).
    static string Icon(int soukoIndex) { return "SoukoIcon[" + Msc.soukoList.FindIndex(s => s.soukoIndex == soukoIndex) + "]"; }

    /// <summary>
    /// Goes from slot to storage entry through membersIndex. Single throws if the slot maps to no
    /// entry or to two.
    /// </summary>
    static SoukoLevelManagement In(int slot) { return Msc.soukoList.Single(s => s.soukoIndex == Msc.membersIndex[slot]); }

    // The party icon's button; the skill fires 0.5 s later.
    void Use(int slot, float wait = 0.6f) { Run("call SkillControl.UseSkill " + slot, $"wait {wait}"); }

    /// <summary>
    /// Puts the slot's usable time one second in the past, so the next press is not refused by the
    /// cooldown.
    /// </summary>
    static void Ready(int slot) { Sc.skillUsableTime[slot] = DateTime.Now.AddSeconds(-1); }

    // No DPS and a tough enemy, so a skill's damage reads exactly.
    static void Tough() { Tc.dpsDamageMulti = 0; Hp.SetHPMax(1e9); Hp.SetHP(1e9); }

    static void CoolingDown(int slot)
    {
        // The time left must lie between cooldown - 5 and cooldown seconds, allowing for time
        // spent since the press. For example, a 10 s cooldown checked 0.6 s after the press reads
        // about 9.4.
        int cooldown = In(slot).GetParameterManagement().GetSkillCooldown();
        Assert.InRange((Sc.skillUsableTime[slot] - DateTime.Now).TotalSeconds, cooldown - 5, cooldown);
    }

    // Skill families

    [Theory]
    [InlineData(typeof(SkillKoteiAttack), 4, 8, 8, 0)]            // 2^(4 - 1), fixed
    [InlineData(typeof(SkillDoubleAttack), 2, 210, 210, 1)]       // × the slot's tap damage: 70 × (2 + 1)
    [InlineData(typeof(SkillRandomAttack), 2, 20, 200, 1)]        // 10..100 × 2
    [InlineData(typeof(SkillGravityAttack), 2, 0.102, 0.102, 2)]  // × the HP: 10 % + 0.2 % a level
    public void DamageSkillsLowerTheEnemysHp(Type skill, int level, double low, double high, int of)
    {
        Boot();
        int slot = Member(skill, level);
        Tough();
        // of picks the unit the expected range is scaled by: 1 for a fixed amount, the slot's tap
        // damage, or the enemy's 1e9 HP. For example, GravityAttack at level 2 expects 0.102 × 1e9
        // = 1.02e8 HP lost.
        double unit = of == 0 ? 1 : of == 1 ? Tap(slot) : 1e9;
        Use(slot);
        // The 1e-6 relative slack on both ends absorbs floating-point rounding. Where low equals
        // high, the check is effectively exact.
        Assert.InRange(1e9 - Hp.GetHP(), low * unit * (1 - 1e-6), high * unit * (1 + 1e-6));
        Assert.Equal(1, Uses);
        CoolingDown(slot);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void JisaAttackHitsAfterItsDelay()
    {
        Boot();
        int slot = Member(typeof(SkillJisaAttack), 2);
        Tough();
        double tap = Tap(slot);
        // The wait ends at 11.3 s, 0.2 s before the hit at 0.5 + 11 s, so HP must still be
        // untouched.
        Use(slot, 11.3f);                     // fires at 0.5 s, hits 10 + 2 - 1 s later
        Assert.Equal(1e9, Hp.GetHP());
        Run("wait 0.4");
        // Tap is read before the press. The hit is 100 × (level + 2) taps, 400 at level 2, and
        // lands by 11.7 s.
        Assert.Equal(1e9 - tap * 100 * (2 + 2), Hp.GetHP(), 3);
    }

    [Fact]
    public void HpUpAndDoubleHealStrengthenTheEnemy()
    {
        Boot();
        int up = Member(typeof(SkillHpUp), 2), heal = Member(typeof(SkillDoubleHeal));
        Tough();
        Use(up);
        // At level 2 the maximum rises by 20 %, so it reads 1.2 of the old 1e9.
        Assert.Equal(1.2, Hp.GetHPMax() / 1e9, 6);   // + 10 % a level
        // HP is lowered to 1000 so the heal's gain shows below the maximum. DoubleHeal at level 1
        // adds 70 × 3 = 210 times the slot's tap damage.
        Hp.SetHP(1000);
        Use(heal);
        Assert.Equal(1000 + Tap(heal) * 70 * (1 + 2), Hp.GetHP(), 3);
    }

    // A SkillControl value, a StageControl one ("Stage."), the slot's tap times or the time scale.
    static double Buff(string name, int slot)
    {
        // Time scale and per-slot tap times are not plain fields, so they are read directly.
        if (name == "timeScale") return Time.timeScale;
        if (name == "skillTapTimes") return Sc.skillTapTimes[slot];
        object on = name.StartsWith("Stage.") ? Stage : Sc;
        return Convert.ToDouble(on.GetType().GetField(name.Replace("Stage.", "")).GetValue(on));
    }

    [Theory]
    [InlineData(typeof(SkillDoubleRush), "skillTapTimes", 1, 30, 1.9, 1)]  // the slot's tap × 1 + (50 + 40) %
    [InlineData(typeof(SkillCriticalRush), "skillCriticalChance", 1, 30, 0.17, 0)]  // 3 % a level + 14 %
    [InlineData(typeof(SkillTapRush), "tapRushKeisuu", 2, 30, 0.4, 0)]  // 0.2 a level
    [InlineData(typeof(SkillSwipeRush), "swipeEnabled", 1, 10, 1, 0)]
    [InlineData(typeof(SkillSwipeRush), "swipeEnabled", 11, 11, 1, 0)]  // 0.1 s a level above 1
    [InlineData(typeof(SkillExpRush), "expRushKeisuu", 3, 30, 0.25, 0)]  // 15 % + 5 % a level above 1
    [InlineData(typeof(SkillExpUp), "allUp", 1, 30, 1.7, 1)]  // 1.4 + 0.3 a level
    [InlineData(typeof(SkillChesterUp), "Stage.chesterUp", 2, 30, 20, 0)]  // 10 % a level
    [InlineData(typeof(SkillBossStop), "Stage.bossStopFlg", 1, 5, 1, 0)]
    [InlineData(typeof(SkillTimeControl), "timeScale", 2, 60, 1.5, 1)]  // 0.5 + 1 a level above 1, scaled seconds
    public void TimedSkillsLastTheirSeconds_ASecondUseRestartsTheTimer(Type skill, string value, int level, float seconds, double on, double off)
    {
        Boot();
        // no is the monster number in the slot, used to reach its prefab.
        int slot = Member(skill, level), no = In(slot).paramManIndex;
        // settings that play/Prefabs.cs leaves at defaults (SkillExpUp's do nothing)
        if (skill == typeof(SkillBossStop)) Part<SkillBossStop>(no).stopFlg = true;
        // TimeControl's seconds run in game time, so dividing by its scale gives real seconds: 60
        // / 1.5 = 40.
        float real = skill == typeof(SkillTimeControl) ? seconds / (float)on : seconds;
        Assert.Equal(off, Buff(value, slot), 4);
        Use(slot);                            // on from 0.5 s
        Assert.Equal(on, Buff(value, slot), 4);
        // The first use fires at 0.5 and ends at real + 0.5. This wait brings the clock to real -
        // 0.4, and the second use fires at about real + 0.1, before that end.
        Run($"wait {real - 1}");
        Ready(slot);
        Use(slot);                            // again about 0.5 s before its end
        // At real + 1.2, past the first use's end, the value must still be on, showing that the
        // second use restarted the timer.
        Run("wait 1");
        Assert.Equal(on, Buff(value, slot), 4);
        // 2 × real - 0.3 is just before the restarted end at 2 × real + 0.1. The 0.8 s after it
        // lands past that end, where the value must be off.
        Run($"wait {real - 1.5f}");
        Assert.Equal(on, Buff(value, slot), 4);
        Run("wait 0.8");
        Assert.Equal(off, Buff(value, slot), 4);
        // Two uses, so the press during the running effect was not refused.
        Assert.Equal(2, Uses);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ExperienceSkills_Get_Change_LevelUp_LevelReset()
    {
        Boot();
        int get = Member(typeof(SkillExpGet)), change = Member(typeof(SkillExpChange));
        int up = Member(typeof(SkillLevelUp)), reset = Member(typeof(SkillLevelReset));
        Tc.dpsDamageMulti = 0;
        // Experience of one kill at the current HP max, the unit all experience checks scale by.
        double one = Calc.CalcExp(false, false, Hp.GetHPMax(), 1);
        Use(get, 3.3f);                       // a drop every 0.1 s, each paid after its flight
        // Drops are paid only after their flight, so nothing has arrived yet. Waiting appearTime +
        // 0.2 s more lets all 30 land.
        Assert.Equal(0, Exp);
        Run($"wait {Index.appearTime + 0.2f}");
        Assert.Equal(30 * one, Exp, 3);

        var exchange = Part<SkillExpChange>(In(change).paramManIndex);
        exchange.random = 1;                  // a success: × 2, saved 0.1 s later
        Use(change);
        // The doubled amount must be both in memory and in the ES2 save, which the 0.6 s wait of
        // Use leaves time for.
        Assert.Equal(60 * one, Exp, 3);
        Assert.Equal(60 * one, ES2.Load<double>("expData"), 3);
        exchange.random = 0;                  // a failure: none left
        // Clears the first exchange's cooldown so the second press fires.
        Ready(change);
        Use(change);
        Assert.Equal(0, Exp);

        // Tap is read before LevelUp so the new tap can be checked as that value times
        // Index.tapDamageRate after one added level.
        double tap = Tap(up);
        Use(up);
        Assert.Equal(2, In(up).baseLevel);
        Assert.Equal(tap * Index.tapDamageRate, Tap(up), 6);
        // Level 7 shows the reset falls back to 1, while the LevelUp member keeps level 2, so only
        // the reset's own slot changes.
        In(reset).baseLevel = 7;
        Use(reset);
        Assert.Equal(1, In(reset).baseLevel);
        Assert.Equal(2, In(up).baseLevel);
    }

    [Theory]
    [InlineData(typeof(SkillGravityAttack), 0.1, 0.12)]   // HP lost: 10 % + 0.2 % a level above 1
    [InlineData(typeof(SkillExpChange), 2, 3)]            // exp × 2 + 0.1 a level above 1
    [InlineData(typeof(SkillLevelUp), 1, 2)]              // levels: floor(1 + 0.1 a level above 1)
    public void TheMendedSkillsUseTheirLevel(Type skill, double atLevel1, double atLevel11)
    {
        Boot();
        int s1 = Member(skill, 1), s11 = Member(skill, 11);
        // Both members are the same carrier monster, so setting random on one prefab covers both
        // levels.
        if (skill == typeof(SkillExpChange)) Part<SkillExpChange>(In(s1).paramManIndex).random = 1;
        Tough();
        foreach (var (slot, expected) in new[] { (s1, atLevel1), (s11, atLevel11) })
        {
            double hp = Hp.GetHP(), level = In(slot).baseLevel;
            // Experience is set to 100 before each use so Exp / 100 reads the multiplier directly:
            // 2 at level 1, 3 at level 11.
            GameControl.expControl.SetExp(100);
            Use(slot);
            // Picks what the skill changes: the share of HP lost, the experience multiplier, or
            // levels gained. Gravity at level 11 removes 10 % + 10 × 0.2 % = 12 %.
            double effect = skill == typeof(SkillGravityAttack) ? 1 - Hp.GetHP() / hp
                : skill == typeof(SkillExpChange) ? Exp / 100 : In(slot).baseLevel - level;
            Assert.Equal(expected, effect, 4);
        }
    }

    [Theory]
    [InlineData(1, 2)]
    [InlineData(11, 1)]                       // 0.1 a level: two stages back from level 11
    public void StageControlMovesStagesBack(int level, int stage)
    {
        Boot();
        int slot = Member(typeof(SkillStageControl), level);
        // Stage 3 gets 3 s to settle before the press. Level 1 goes back to index 2 and level 11
        // to index 1, and a kill there must still count.
        Stage.LoadStage(3);
        Run("wait 3");
        Use(slot, 3);
        Assert.Equal(stage, Stage.GetStageIndex());
        TapUntil(() => Stage.destroyEnemyNum == 1);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EnemySkillsChangeTheEnemy_CountKills_AndRaiseTheCaptureChance()
    {
        Boot();
        int change = Member(typeof(SkillChangeEnemy)), num = Member(typeof(SkillEnemyNum)), get = Member(typeof(SkillEnemyGet), 2);
        Tc.dpsDamageMulti = 0;
        var ec = GameControl.enemyControl;
        // The enemy is captured first, so Unity's null check can show ChangeEnemy destroyed it.
        // The replacement starts at full HP and adds no kill.
        var enemy = ec.instantiateEnemys[ec.GetEnemyIndex()];
        Hp.SetHP(Hp.GetHPMax() / 2);
        Use(change, 1);
        Assert.True(enemy == null);
        Assert.Equal(Hp.GetHPMax(), Hp.GetHP());
        Assert.Equal(0, Stage.destroyEnemyNum);

        Use(num);
        Assert.Equal(1, Stage.destroyEnemyNum);
        // The counter text shows the count as a full-width digit.
        Assert.Contains("destroyEnemyNumText: １", Screen());

        // With a base chance of 0.05, EnemyGet at level 2 gives 1.0, so the next kill must
        // capture. Storage grows by one and the skill's flag clears.
        GameControl.monsterGetControl.chanceValue = 0.05f;
        Use(get);
        Assert.Equal(1.0, GameControl.monsterGetControl.skillChanceValue, 4);   // × 10 a level
        int count = Msc.soukoList.Count;
        TapUntil(() => Stage.destroyEnemyNum == 2);
        Assert.Equal(count + 1, Msc.soukoList.Count);
        Assert.False(GameControl.monsterGetControl.skillChanceFlg);
    }

    [Fact]
    public void QuizAsksAQuestion_ARightAnswerShowsSeikai_AWrongOneTheRightAnswer()
    {
        Boot();
        Use(Member(typeof(SkillQuiz)));
        Assert.True(Sc.quizObject.activeSelf);
        Assert.EndsWith("？", Sc.quizText[0].text);
        int right = -1;
        // Before each answer both result objects are hidden, so exactly one answer may show seikai
        // and every other one huseikai. right records the one that did.
        for (int i = 0; i < 4; i++)
        {
            Sc.seikaiObject.SetActive(false);
            Sc.huseikaiObject.SetActive(false);
            Run("call SkillControl.QuizAnswer " + i);
            if (Sc.seikaiObject.activeSelf) { Assert.Equal(-1, right); right = i; }
            else Assert.True(Sc.huseikaiObject.activeSelf);
        }
        // The answer line must hold that answer's letter and its text, taken from quizText one
        // past its index.
        Assert.Equal("ABCD"[right] + " " + Sc.quizText[right + 1].text, Sc.quizText[5].text);
    }

    [Fact]
    public void NothingOnlyCoolsDown_NothingMessageTypesItsLineAndHides()
    {
        Boot();
        int nothing = Member(typeof(SkillNothing)), message = Member(typeof(SkillNothingMessage));
        Use(nothing);
        CoolingDown(nothing);
        Assert.False(Sc.nothingObject.activeSelf);
        // Nothing showed no window. NothingMessage opens it and types its line in 1.5 + 16 × 0.05
        // = 2.3 s, within the wait, then hides within 1.5 s more.
        Use(message, 3.3f);                   // 1.5 s, then 16 characters 0.05 s apart
        Assert.True(Sc.nothingObject.activeSelf);
        Assert.Equal("しかし　なにも　おこらなかった！", Sc.nothingObject.GetComponent<SkillNothingAnimation>().windowText.text);
        Run("wait 1.5");
        Assert.False(Sc.nothingObject.activeSelf);
    }

    [Theory]
    [InlineData(typeof(SkillPotato), "じゃがいも", "potato")]
    [InlineData(typeof(SkillRamu), "ジンギスカン", "ramu")]
    [InlineData(typeof(SkillBackgroundChange), null, null)]   // the background only, below
    public void VisualSkillsDisguiseTheEnemyOnly(Type skill, string name, string sprite)
    {
        Boot();
        int slot = Member(skill);
        Tc.dpsDamageMulti = 0;
        var ec = GameControl.enemyControl;
        // The name and sprite are read before the press, and null rows expect them unchanged. HP
        // must never change, so these skills only disguise.
        var look = ec.instantiateEnemys[ec.GetEnemyIndex()].GetComponent<SpriteRenderer>();
        string before = Hp.enemyText.text, image = look.sprite.name;
        double hp = Hp.GetHP();
        Use(slot);
        Assert.Equal(name ?? before, Hp.enemyText.text);
        Assert.Equal(sprite ?? image, look.sprite.name);
        Assert.Equal(hp, Hp.GetHP());
        CoolingDown(slot);
    }

    [Fact]
    public void BackgroundChangeGivesTheStageARandomStagesBackground_APressDuringTheCooldownChangesNothing()
    {
        Boot();
        int slot = Member(typeof(SkillBackgroundChange));
        Tc.dpsDamageMulti = 0;
        var bg = Stage.usingStageObject.transform.FindChild("BackGround").GetComponent<SpriteRenderer>();
        // Stage 1 starts on stage_bg_1. The pattern admits only 2 to 42, so another background
        // must be chosen.
        Assert.Equal("stage_bg_1", bg.sprite.name);
        Use(slot);
        string changed = bg.sprite.name;
        Assert.Matches(@"^stage_bg_([2-9]|[1-3]\d|4[0-2])$", changed);   // another of the 42 (seed 1)
        CoolingDown(slot);
        // A press inside the cooldown must leave that background in place.
        Use(slot);
        Assert.Equal(changed, bg.sprite.name);
    }

    [Fact]
    public void EvolutionTurnsTheMemberIntoItsToNo_ResetsItsLevels_AndSwapsItsTrait()
    {
        Boot();
        int slot = Member(typeof(SkillEvolution), 3);
        // no and to are read before the press, because the slot's monster number becomes to. The
        // target's trait is BackLight, which is why effectBackLight reads 1 afterwards.
        int no = In(slot).paramManIndex, to = Part<SkillEvolution>(no).toNo;
        // Level 5 shows the evolution resets the base level to 1.
        In(slot).baseLevel = 5;
        Assert.IsType<TokuseiBackLight>(Part<Tokusei>(to));
        Use(slot);
        Assert.Equal(to, In(slot).paramManIndex);
        Assert.Equal((1, 0), (In(slot).baseLevel, In(slot).skillLevel));
        Assert.Equal(1, Tc.effectBackLight);
        Assert.Contains("Evolution", Engine.LoadedScenes);
        Assert.Equal((no, to), (GameControl.sceneControl.fromNo, GameControl.sceneControl.toNo));
        Assert.True(GameControl.zukanControl.ExistsZukan(to.ToString()));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PrestageSkillOpensThePrestigeDialogWithItsBonusTicket()
    {
        Boot();
        int slot = Member(typeof(SkillPrestage));
        // Stage 55 gets 3 s to settle, so the prestige dialog's ticket count comes from that
        // stage.
        Stage.LoadStage(55);
        Run("wait 3");
        Use(slot);
        var pc = GameControl.prestageControl;
        Assert.True(pc.skillBonusFlg);
        Assert.True(pc.prestageDialog.activeSelf);
        Assert.Equal("3", pc.ticketNumAfter.text);   // (55 - 50) / 5 + 1, and one more
    }

    [Fact]
    public void GameQuitSavesThenQuits()
    {
        Boot();
        int slot = Member(typeof(SkillGameQuit));
        GameControl.expControl.SetExp(1234);
        // The press is sent without Use because the following wait must fail. Execute returns
        // false once the game has quit, and the last output line reports it.
        Run("call SkillControl.UseSkill " + slot);
        Assert.False(host.Execute("wait 0.6"));
        Assert.Equal("(the game has quit)", output.Last());
        // The experience set just before must be in the ES2 save, so saving came before quitting.
        Assert.Equal(1234, ES2.Load<double>("expData"));
    }

    [Fact]
    public void ReduceCooldownCutsEverySlotsTimeLeft_CopyUseFiresTheRightNeighboursSkill()
    {
        Boot();
        int copy = Member(typeof(SkillCopyUse)), kotei = Member(typeof(SkillKoteiAttack), 4), reduce = Member(typeof(SkillReduceCooldown), 2);
        Tough();
        // CopyUse's slot is directly before KoteiAttack's, so its press fires that level-4 skill.
        // Nothing has happened at 0.6 s, and 8 damage lands 0.5 s later.
        Use(copy);
        Assert.Equal(1e9, Hp.GetHP());
        Run("wait 0.5");                      // the neighbour's skill, 0.5 s later again
        Assert.Equal(1e9 - 8, Hp.GetHP());
        Use(kotei);
        // The KoteiAttack cooldown end is kept after its own use. ReduceCooldown at level 2 must
        // then pull it 15 s earlier.
        DateTime before = Sc.skillUsableTime[kotei];
        Use(reduce);
        Assert.Equal(-15, (Sc.skillUsableTime[kotei] - before).TotalSeconds, 3);   // (60 + 30) / 6 at level 2
        // Three presses give three uses, so the copied firing adds no count of its own.
        Assert.Equal(3, Uses);
    }

    // Skill rules

    [Fact]
    public void APressFiresHalfASecondLater_StartsTheCooldown_AndAPressDuringItShowsTheTimeLeft()
    {
        Boot();
        int slot = Member(typeof(SkillKoteiAttack), 4);
        Tough();
        // A direct press with a 0.4 s wait looks inside the half-second delay. The use is counted
        // and the cooldown started at the press, but damage lands only after 0.5 s.
        Run("call SkillControl.UseSkill " + slot, "wait 0.4");
        Assert.Equal(1e9, Hp.GetHP());
        Assert.Equal(1, Uses);
        CoolingDown(slot);
        Run("wait 0.2");
        Assert.Equal(1e9 - 8, Hp.GetHP());

        Run("wait 1");                        // SkillFlashAnimation: a cooling icon fills, a ready one flashes
        var flash = Sc.sfa.skillFlash[slot];
        // A second into the cooldown, the flash icon is nearly empty and not flashing.
        Assert.InRange(flash.GetComponent<Image>().fillAmount, 0f, 0.05f);
        Assert.False(flash.GetComponent<Animator>().GetBool("flash"));

        // A refused press changes neither HP nor the count, and fills the slot's reuse time text.
        Use(slot);
        Assert.Equal(1e9 - 8, Hp.GetHP());
        Assert.Equal(1, Uses);
        Assert.Matches(@"^00:09:5\d$", Get($"SkillReuseTime[{slot}].time.text"));

        // After Ready and a second, the icon is full and flashing, and the next press lands a
        // second 8-point hit.
        Ready(slot);
        Run("wait 1");
        Assert.Equal(1f, flash.GetComponent<Image>().fillAmount);
        Assert.True(flash.GetComponent<Animator>().GetBool("flash"));
        Use(slot);
        Assert.Equal(1e9 - 16, Hp.GetHP());
        Assert.Equal(2, Uses);
    }

    [Fact]
    public void LevelZeroOrTheOpenLevelUpMenuSelectsTheMemberInstead()
    {
        Boot();
        // A level-0 member never fires. Outside the level-up menu its press selects nothing
        // either.
        int zero = Member(typeof(SkillKoteiAttack), 0), one = Member(typeof(SkillKoteiAttack));
        Use(zero);
        Assert.Equal(0, Msc.selectedMember);   // no selection outside menu 0 either
        Run("call MenuControl.PressMenuButton 0", "wait 1");
        // With menu 0 open, skill use is off, so presses of either member only select it.
        Assert.False(Sc.skillUseEnabled);
        Use(one);
        Assert.Equal(one, Msc.selectedMember);
        Use(zero);
        Assert.Equal(zero, Msc.selectedMember);
        Assert.Equal(0, Uses);
        // A second press of menu button 0 restores use, and the level-1 member fires.
        Run("call MenuControl.PressMenuButton 0", "wait 1");
        Use(one);
        Assert.Equal(1, Uses);
    }

    // Traits

    // Every total a trait can touch: TokuseiControl's values, the ad-short flag, the delete time.
    static readonly System.Reflection.FieldInfo[] Fields = typeof(TokuseiControl).GetFields().Where(f => f.FieldType.IsValueType).ToArray();

    static double[] Totals()
    {
        // Reads Fields in their stored order, then appends adShortFlg as 1 or 0 and deleteSeconds,
        // so every snapshot has Fields.Length + 2 entries in the same positions.
        return Fields.Select(f => Convert.ToDouble(f.GetValue(Tc))).Concat(new[] { Sc.adShortFlg ? 1 : 0, (double)Stage.deleteSeconds }).ToArray();
    }

    /// <summary>
    /// The two appended values sit after the fields. For an unknown name, FindIndex gives -1, which
    /// makes the array access throw.
    /// </summary>
    static double Total(string name) { return Totals()[name == "adShortFlg" ? Fields.Length : name == "deleteSeconds" ? Fields.Length + 1 : Array.FindIndex(Fields, f => f.Name == name)]; }

    [Theory]
    [InlineData(typeof(TokuseiAdBonus), "adBonus", 1, 1)]
    [InlineData(typeof(TokuseiAdShort), "adShortFlg", 1, 1)]
    [InlineData(typeof(TokuseiBackLight), "effectBackLight", 1, 1)]
    [InlineData(typeof(TokuseiBloom), "effectBloom", 1, 1)]
    [InlineData(typeof(TokuseiBossTime), "bossTimeMulti", 0.1, 0.2)]
    [InlineData(typeof(TokuseiChesterUp), "chesterChance", 0.1, 0.2)]
    [InlineData(typeof(TokuseiCriticalDamage), "criticalDamageMulti", 0.1, 0.2)]
    [InlineData(typeof(TokuseiCriticalUp), "criticalChance", 0.1, 0.2)]
    [InlineData(typeof(TokuseiDiamondTap), "tapDiamond", 0, -100)]   // and tapDiamondFlg
    [InlineData(typeof(TokuseiEnemyGet), "enemyGetMulti", 0.1, 0.2)]
    [InlineData(typeof(TokuseiEnemyTime), "deleteSeconds", -0.01, -0.02)]
    public void ATraitAppliesWhileItsCarrierIsInTheParty_AndComesOffWhenItLeaves(Type trait, string total, double level1, double level2)
    {
        Boot();
        // fillers whose trait adds nothing at trait level 0
        var filler = trait == typeof(TokuseiBossTime) ? typeof(TokuseiChesterUp) : typeof(TokuseiBossTime);
        int a = Store(filler, 0), b = Store(filler, 0), carrier = Store(trait);
        Run("call MenuControl.PressMenuButton 3", "wait 2", $"drag {Icon(a)} PartyIcon[0]");   // the first monster leaves
        // The baseline is taken after the first party monster is replaced, so its trait is already
        // off.
        var baseTotals = Totals();
        double before = Total(total);

        // The carrier joins party slot 1 and must add the level-1 amount.
        Run($"drag {Icon(carrier)} PartyIcon[1]");
        Assert.Equal(before + level1, Total(total), 6);
        Assert.False(Totals().SequenceEqual(baseTotals));

        // Closes menu 3, opens the level-up menu and presses slot 1, which there selects the
        // member instead of using it.
        Run("call MenuControl.PressMenuButton 3", "call MenuControl.PressMenuButton 0", "wait 1", "call SkillControl.UseSkill 1");
        // Ten tickets pay for LvUp.LevelUp 2, which must raise the carrier's trait level to 2 and
        // the total to the level-2 amount.
        GameControl.ticketControl.SetTicket(10);
        Run("call LvUp.LevelUp 2");           // off at level 1, on at level 2
        Assert.Equal(2, In(1).tokuseiLevel);
        Assert.Equal(before + level2, Total(total), 6);

        // Replacing the carrier with filler b must return every total to the baseline, not only
        // the one under test.
        Run("call MenuControl.PressMenuButton 0", "wait 1", "call MenuControl.PressMenuButton 3", "wait 2", $"drag {Icon(b)} PartyIcon[1]");
        var now = Totals();
        for (int i = 0; i < now.Length; i++) Assert.Equal(baseTotals[i], now[i], 6);
        Assert.Empty(Engine.Errors);
    }

    static bool[] Effects()
    {
        // Seven camera effects in a fixed order; position 1 is SunShafts and 2 is BloomOptimized.
        var cam = GameControl.mainCam;
        return new Behaviour[] { cam.GetComponent<SepiaTone>(), cam.GetComponent<SunShafts>(), cam.GetComponent<BloomOptimized>(),
            cam.GetComponent<MotionBlur>(), cam.GetComponent<NoiseAndGrain>(), cam.GetComponent<Twirl>(), cam.GetComponent<Grayscale>() }.Select(e => e.enabled).ToArray();
    }

    [Fact]
    public void ImageEffectTraitsReachTheCamera_TheOptionsToggleTurnsThemAllOffAndBackOn()
    {
        Boot();
        // quick slot 0 holds a level-0 trait, as a seventh capture would put it there
        Msc.soukoMaxNo = 6;
        Msc.AddSoukoList(new SoukoLevelManagement(6, Carrier(typeof(TokuseiBossTime)), 1, 0, 0, 0, false));
        int light = Store(typeof(TokuseiBackLight)), bloom = Store(typeof(TokuseiBloom)), other = Store(typeof(TokuseiBossTime));
        // BackLight joins party slot 1 and Bloom quick slot 0, so both effects are on at the
        // intensities checked next.
        Run("call MenuControl.PressMenuButton 3", "wait 2", $"drag {Icon(light)} PartyIcon[1]", $"drag {Icon(bloom)} QuickIcon[0]");
        var cam = GameControl.mainCam;
        var on = new[] { false, true, true, false, false, false, false };
        Assert.Equal(on, Effects());
        Assert.Equal(1.15f, cam.GetComponent<SunShafts>().sunShaftIntensity, 4);
        Assert.Equal(0.42f, cam.GetComponent<BloomOptimized>().intensity, 4);

        // Each switch flips all effects and the toggle sprite. A second switch restores exactly
        // the earlier set.
        Run("call TokuseiControl.SwitchImageEffectFlg");
        Assert.Equal(new bool[7], Effects());
        Assert.Same(Tc.toggleImageOff, Tc.toggleImage.sprite);
        Run("call TokuseiControl.SwitchImageEffectFlg");
        Assert.Equal(on, Effects());
        Assert.Same(Tc.toggleImageOn, Tc.toggleImage.sprite);

        // Replacing the BackLight holder turns only SunShafts off. Bloom from the quick slot stays
        // on.
        Run($"drag {Icon(other)} PartyIcon[1]");
        Assert.Equal(new[] { false, false, true, false, false, false, false }, Effects());
        Assert.Empty(Engine.Errors);
    }

    // Regressions of mended slips

    [Theory]
    [InlineData(typeof(TokuseiBackLight), "effectBackLight")]
    [InlineData(typeof(TokuseiBloom), "effectBloom")]
    public void ALevel0HolderLeavingThePartyKeepsAnotherHoldersEffect(Type trait, string total)
    {
        Boot();
        int zero = Store(trait, 0), one = Store(trait), other = Store(typeof(TokuseiBossTime), 0);
        // A level-0 and a level-1 holder of the same trait sit in party slots 1 and 2. Removing
        // the level-0 one must leave the total at 1.
        Run("call MenuControl.PressMenuButton 3", "wait 2", $"drag {Icon(zero)} PartyIcon[1]", $"drag {Icon(one)} PartyIcon[2]");
        Run($"drag {Icon(other)} PartyIcon[1]");
        Assert.Equal(1, Total(total));
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(typeof(TokuseiDiamondTap), "tapDiamondFlg")]
    [InlineData(typeof(TokuseiAdBonus), "adBonus")]
    [InlineData(typeof(TokuseiAdShort), "adShortFlg")]
    public void AFlagTraitStaysOnWhileAnotherHolderStaysInTheParty(Type trait, string flag)
    {
        Boot();
        int first = Store(trait, 2), second = Store(trait, 2);
        int a = Store(typeof(TokuseiBossTime), 0), b = Store(typeof(TokuseiBossTime), 0), c = Store(typeof(TokuseiBossTime), 0);
        Run("call MenuControl.PressMenuButton 3", "wait 2", $"drag {Icon(c)} PartyIcon[0]");   // the first monster, an ad-bonus holder, leaves
        // Both level-2 holders join, then a replaces the first. The flag stays 1, and for
        // DiamondTap tapDiamond stays 100 below 10000.
        Run($"drag {Icon(first)} PartyIcon[1]", $"drag {Icon(second)} PartyIcon[2]", $"drag {Icon(a)} PartyIcon[1]");
        Assert.Equal(1, Total(flag));
        Assert.Equal(trait == typeof(TokuseiDiamondTap) ? 10000 - 100 : 10000, Tc.tapDiamond);
        // When b replaces the second holder, the flag drops to 0 and tapDiamond returns to 10000.
        Run($"drag {Icon(b)} PartyIcon[2]");
        Assert.Equal(0, Total(flag));
        Assert.Equal(10000, Tc.tapDiamond);
    }

    [Fact]
    public void EvolutionChangesTheSlotsMonsterWhoseStorageNumberDiffersFromTheSlot()
    {
        Boot();
        int no = Carrier(typeof(SkillEvolution));
        // Storage number 9 goes into party slot 1, so the slot index and the storage number
        // differ. The evolution must change entry 9's monster.
        Msc.soukoMaxNo = 9;
        Msc.AddSoukoList(new SoukoLevelManagement(9, no, 1, 1, 1, 0, false));
        Run("call MenuControl.PressMenuButton 3", "wait 2", "drag " + Icon(9) + " PartyIcon[1]", "call MenuControl.PressMenuButton 3", "wait 2");
        Assert.Equal(9, Msc.membersIndex[1]);
        Use(1);
        Assert.Equal(Part<SkillEvolution>(no).toNo, Msc.soukoList.Single(s => s.soukoIndex == 9).paramManIndex);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ACriticalRushDoesNotCancelAPendingJisaAttack()
    {
        Boot();
        int jisa = Member(typeof(SkillJisaAttack)), rush = Member(typeof(SkillCriticalRush));
        Tough();
        // At level 1 the hit is due 10.5 s after the press. The wait ends past that, so HP must
        // have dropped despite the CriticalRush used in between.
        Use(jisa);
        Use(rush);
        Run("wait 11");
        Assert.True(Hp.GetHP() < 1e9);
    }

    [Fact]
    public void AMonsterCapturedIntoThePartyBringsItsTrait()
    {
        Boot();
        var enemies = GameControl.enemyControl;
        // The current enemy's prefab becomes a CriticalUp carrier before a forced capture. The new
        // member must fill party slot 1 and raise criticalChance.
        enemies.enemys[enemies.GetEnemyIndex()] = Resources.Load<GameObject>("Character/" + Carrier(typeof(TokuseiCriticalUp)));
        double before = Tc.criticalChance;
        Run("call MonsterGetControl.GetEnemy false");
        Assert.Equal(1, Msc.membersIndex[1]);
        Assert.True(Tc.criticalChance > before);
    }
}
