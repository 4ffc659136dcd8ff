// Jobs 4 (capture), 8 (storage and party), 9 (fusion), 10 (gacha) and 12 (catalog), played through
// the host, then the rules they rest on.
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Monsters are tracked both by storage index (soukoIndex) and by monster number (paramManIndex).
/// The helpers below read both from MemberSoukoControl.
/// </summary>
public class MonsterTests : Game
{
    static MemberSoukoControl Msc { get { return GameControl.memberSoukoControl; } }
    static int Gems { get { return GameControl.diamondControl.GetDiamond(); } }
    /// <summary>
    /// The object name of the enemy at GetEnemyIndex is its monster number.
    /// </summary>
    static int EnemyNo { get { return int.Parse(GameControl.enemyControl.enemys[GameControl.enemyControl.GetEnemyIndex()].name); } }
    /// <summary>
    /// Loads the monster's prefab from Resources at Character/&lt;no&gt;; its Parameter holds the
    /// name and rarity.
    /// </summary>
    static Parameter Param(int no) { return Resources.Load<GameObject>("Character/" + no).GetComponent<Parameter>(); }
    static SoukoLevelManagement Entry(int soukoIndex) { return Msc.soukoList.Single(s => s.soukoIndex == soukoIndex); }
    /// <summary>
    /// GameObject.Find returns only active objects, so the icon must be on screen.
    /// </summary>
    static SoukoIconControl Icon(int i) { return GameObject.Find("SoukoIcon[" + i + "]").GetComponent<SoukoIconControl>(); }
    static string Label(GameObject go) { return go.GetComponent<UnityEngine.UI.Text>().text; }

    /// <summary>Kills until the enemy on screen is not the first monster, so a capture is new.</summary>
    void KillToANewMonster()
    {
        while (EnemyNo == Scenes.FirstCharacter)
        {
            // Each pass waits for one more kill, then half a second, before checking the next
            // enemy.
            int kills = Stage.destroyEnemyNum;
            TapUntil(() => Stage.destroyEnemyNum > kills);
            Run("wait 0.5");
        }
    }

    /// <summary>The current enemy into storage n times: party slots 1–5, quick slots, then storage only.</summary>
    void Capture(int n) { for (int i = 0; i < n; i++) Run("call MonsterGetControl.GetEnemy false"); Run("wait 0.1"); }

    /// <summary>A monster straight into storage, past the party and quick slots (rule tests).</summary>
    static int Store(int no, int tensei = 0)
    {
        // Raising the counter to at least 8 before adding 1 puts the entry at index 9 or above,
        // past indexes 1–8 that the party and quick slots take. While the counter is at most 8,
        // the first call gives 9 and the next gives 10.
        Msc.soukoMaxNo = Math.Max(Msc.soukoMaxNo, 8) + 1;
        Msc.AddSoukoList(new SoukoLevelManagement(Msc.soukoMaxNo, no, 1, 0, 1, tensei, false));
        return Msc.soukoMaxNo;
    }

    [Fact]
    public void TheGetButtonBuysTheEnemy_ItsScenePlaysThrough_AndAFirstCaptureOpensItsDetail()
    {
        Boot();
        KillToANewMonster();
        Run("call DiamondControl.AddDiamond 40");
        int no = EnemyNo;
        Run("call SceneControl.Get");
        // The capture costs Index.getDiamond of the 40 gems.
        Assert.Equal(40 - Index.getDiamond, Gems);
        Assert.Equal(no, Entry(1).paramManIndex);
        // The new monster takes storage index 1 and party slot 1.
        Assert.Equal("[0, 1, -1, -1, -1, -1]", Get("MemberSoukoControl.membersIndex"));
        Run("wait 3", "tap", "wait 6");
        Assert.NotNull(Object.FindObjectOfType<GetAnimationControl>());
        // The scene stays up until this tap. Because this is a first capture, the detail panel
        // then opens with the monster's name.
        Run("tap", "wait 1");
        Assert.Null(Object.FindObjectOfType<GetAnimationControl>());
        Assert.Contains("nameText: " + Param(no).characterName, Screen());
        Run("call detailPanel.CloseDialog");
        Assert.Equal("False", Get("detailPanel.activeSelf"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NothingIsHitBehindTheGetScene_TheBattleGoesOnOnceItCloses()
    {
        Boot();
        double kills = GameControl.jissekiControl.enemyNum;
        Run("call DiamondControl.AddDiamond 40", "call SceneControl.Get", "wait 0.5");
        double hp = GameControl.hpControl.GetHP();      // the next enemy, shown under the scene
        Run("wait 1.5", "tap 3", "wait 6");
        Assert.NotNull(Object.FindObjectOfType<GetAnimationControl>());
        // Three taps and six seconds under the scene leave the kill count and the enemy's HP
        // unchanged.
        Assert.Equal(kills, GameControl.jissekiControl.enemyNum);
        Assert.Equal(hp, GameControl.hpControl.GetHP());
        Run("tap", "wait 1.1");
        Assert.Null(Object.FindObjectOfType<GetAnimationControl>());
        Assert.True(GameControl.hpControl.GetHP() < hp);
    }

    [Fact]
    public void TheGetButtonDoesNothingWithoutGems_AndShowsTheBossDialogOnTheBoss()
    {
        Boot();
        Run("call SceneControl.Get");
        // The get is refused with a gem-shortage log line, and no storage entry is added.
        Assert.Contains("ダイヤ不足：モンスター捕獲", Engine.Logs);
        Assert.Single(Msc.soukoList);
        // With the kill count set to 9, TapToBoss reaches the boss at enemy index 6.
        Run("call DiamondControl.AddDiamond 40", "call StageControl.SetDestroyEnemyNum 9");
        TapToBoss();
        Assert.Equal(6, GameControl.enemyControl.GetEnemyIndex());
        Run("call SceneControl.Get");
        Assert.Equal("True", Get("bossGetDialog.activeSelf"));
        // On the boss, the dialog shows instead; no gems are spent and no monster is stored.
        Assert.Equal(40, Gems);
        Assert.Single(Msc.soukoList);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AKillCapturesByChance_UntilTheStorageIsFullAndAlerts()
    {
        Boot();
        // At chanceValue 1, the kill below captures the enemy and adds a second storage entry.
        GameControl.monsterGetControl.chanceValue = 1;
        TapUntil(() => Stage.destroyEnemyNum == 1);
        Assert.Equal(2, Msc.soukoList.Count);
        // With maxBoxNo at 0 there is no room, so the next kill's capture is refused and the
        // storage alert shows.
        Msc.maxBoxNo = 0;
        TapUntil(() => Stage.destroyEnemyNum == 2);
        Assert.Equal(2, Msc.soukoList.Count);
        Assert.Equal("True", Get("soukoAlert.activeSelf"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HoverShowsAStoredMonster_DragPutsItInTheParty_MonstersInUseStay()
    {
        Boot();
        KillToANewMonster();
        Capture(9);   // soukoIndex 1–5 party, 6–8 quick, 9 storage only
        int no = Entry(9).paramManIndex;
        // Hovering shows the stored monster's name and makes it the detail dialog's entry.
        Run("hover SoukoIcon[9]");
        Assert.Equal(Param(no).characterName, Msc.soukoText[0].text);
        Assert.Equal(9, GameControl.detailDialogControl.soukoIndex);

        double tap = GameControl.damageControl.GetTapDamage();
        // Entry 1 is already in party slot 1, so it cannot take slot 0, and slot 0 keeps entry 0.
        Run("drag SoukoIcon[1] PartyIcon[0]");   // in use in party slot 1
        Assert.Equal(0, Msc.membersIndex[0]);
        Run("drag SoukoIcon[9] PartyIcon[0]", "wait 0.1");
        Assert.Equal(9, Msc.membersIndex[0]);
        // A different party member changes tap damage.
        Assert.NotEqual(tap, GameControl.damageControl.GetTapDamage());
        Assert.Equal("使用中", Label(Icon(9).usingText));
        // Entry 0 has left the party, so its in-use label is cleared.
        Assert.Equal("", Label(Icon(0).usingText));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SortingTwiceByTheSameKeyReversesTheOrderAndLabelsTheIcons()
    {
        Boot();
        Capture(3);
        // Three captures make four entries, and the first sort by key 3 orders them 3, 2, 1, 0.
        Run("call MemberSoukoControl.SoukoSort 3");
        Assert.Equal(new[] { 3, 2, 1, 0 }, Msc.soukoList.Select(s => s.soukoIndex));
        Assert.Equal("4", Label(Icon(0).sortText));
        Run("call MemberSoukoControl.SoukoSort 3");
        Assert.Equal(new[] { 0, 1, 2, 3 }, Msc.soukoList.Select(s => s.soukoIndex));
        Assert.Equal("1", Label(Icon(0).sortText));
    }

    [Fact]
    public void StorageBoxesWrapBothWays()
    {
        Boot();
        Capture(Index.monsterPerBox);   // 25 monsters: boxes 0 and 1
        // Index.monsterPerBox captures plus the starting monster fill box 0 and put one entry in
        // box 1. Stepping back from box 0 therefore wraps to box 1.
        Run("call MemberSoukoControl.ButtonBoxChange -1");
        Assert.Equal(1, Msc.selectBoxNo);
        Assert.Equal(Msc.soukoList[Index.monsterPerBox].soukoIndex.ToString(), Get("SoukoIcon[0].index"));
        // The second icon of box 1 has no entry and shows -1.
        Assert.Equal("-1", Get("SoukoIcon[1].index"));
        Run("call MemberSoukoControl.ButtonBoxChange 1");
        Assert.Equal(0, Msc.selectBoxNo);
        Assert.Equal("0", Get("SoukoIcon[0].index"));
    }

    [Fact]
    public void TwoStoredMonstersFuseIntoAnUndiscoveredOne_TheSameOneTwiceIsInvalid()
    {
        Boot();
        Capture(10);   // soukoIndex 9 and 10 storage only
        int no = Entry(9).paramManIndex, count = Msc.soukoList.Count;
        // Button 3 opens the fusion menu. Putting entry 9 into both slots is refused with the
        // invalid dialog, which leaves slot 1 empty.
        Run("call MenuControl.PressMenuButton 3", "wait 2", "drag SoukoIcon[9] index1Image", "drag SoukoIcon[9] index2Image");
        Assert.Equal("True", Get("invalidDialog.activeSelf"));
        Assert.Equal(-1, GameControl.gouseiControl.soukoIndex1);

        Run("drag SoukoIcon[9] index1Image", "drag SoukoIcon[10] index2Image");
        Assert.Equal(9, GameControl.gouseiControl.soukoIndex1);
        Assert.Equal(10, GameControl.gouseiControl.soukoIndex2);
        // The result has not been discovered yet, so its name shows as question marks.
        Assert.Equal("???", GameControl.gouseiControl.resultText.text);
        Run("call SceneControl.GouseiScene", "wait 12");
        Assert.Null(Object.FindObjectOfType<GouseiAnimation>());
        // Both parents leave storage and one child arrives, so the count drops by one.
        Assert.DoesNotContain(Msc.soukoList, s => s.soukoIndex == 9 || s.soukoIndex == 10);
        Assert.Equal(count - 1, Msc.soukoList.Count);
        // Entries 9 and 10 both hold the same captured enemy. With parent number n, the result is
        // (n + n) / 2 + 6 = n + 6, stored under the newest index.
        Assert.Equal(no + 6, Entry(Msc.soukoMaxNo).paramManIndex);
        Assert.Contains("nameText: " + Param(no + 6).characterName, Screen());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AMonsterMovedIntoThePartyLeavesTheFusionSlots()
    {
        Boot();
        Capture(10);
        int count = Msc.soukoList.Count;
        // Moving entry 9 into the party also takes it out of fusion slot 1.
        Run("call MenuControl.PressMenuButton 3", "wait 2", "drag SoukoIcon[9] index1Image", "drag SoukoIcon[9] PartyIcon[0]");
        Assert.Equal(-1, GameControl.gouseiControl.soukoIndex1);
        Run("drag SoukoIcon[10] index2Image");
        // With only one fusion slot filled, the fuse button is disabled. Calling GouseiExecute
        // directly then changes neither the party nor storage.
        Assert.False(GameControl.gouseiControl.gouseiButon.GetComponent<UnityEngine.UI.Button>().enabled);
        Run("call GouseiControl.GouseiExecute");
        Assert.Equal(9, Msc.membersIndex[0]);
        Assert.Equal(count, Msc.soukoList.Count);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Worked cases: 10 and 21 give 31 / 2 = 15 in integer division, plus 6 is 21. 240 and 252 give
    /// 246 + 6 = 252. 242 and 252 give 247 + 6 = 253, which is past 252, so 247. 1240 and 1250 give
    /// 1245 + 6 = 1251, which is past 1250, so 1245.
    /// </summary>
    [Theory]
    [InlineData(129, 18, -1)]     // special pairs, both orders
    [InlineData(18, 129, -1)]
    [InlineData(-7, 216, -8)]     // a special result as a parent
    [InlineData(216, -7, -8)]
    [InlineData(-3, 100, -3)]     // a special parent is kept
    [InlineData(10, 21, 21)]      // (a + b) / 2 + 6
    [InlineData(240, 252, 252)]   // up to 252 …
    [InlineData(242, 252, 247)]   // … else without the + 6
    [InlineData(1240, 1250, 1245)]
    public void FusionResults(int a, int b, int result)
    {
        Boot();
        var gc = GameControl.gouseiControl;
        // Store gives each parent a fresh index from 9 up.
        gc.soukoIndex1 = Store(a);
        gc.soukoIndex2 = Store(b);
        Run("call GouseiControl.ChangeResult");
        Assert.Equal(result, GouseiControl.resultIndex);
        Assert.False(gc.invalidDialog.activeSelf);
    }

    [Fact]
    public void AMixedPairIsInvalid()
    {
        Boot();
        var gc = GameControl.gouseiControl;
        gc.soukoIndex1 = Store(5);
        // One parent is below 1000 and the other above. The pair is refused and the second slot is
        // emptied.
        gc.soukoIndex2 = Store(1005);
        Run("call GouseiControl.ChangeResult");
        Assert.True(gc.invalidDialog.activeSelf);
        Assert.Equal(-1, gc.soukoIndex2);
    }

    [Fact]
    public void FusingAnAbove1000MonsterAlreadyHeldRaisesItsRebirthLevelInstead()
    {
        Boot();
        var gc = GameControl.gouseiControl;
        // The held monster is 1008 at rebirth level 2, and the parents give (1001 + 1003) / 2 + 6
        // = 1008.
        int held = Store(1008, tensei: 2);
        gc.soukoIndex1 = Store(1001, tensei: 1);
        gc.soukoIndex2 = Store(1003, tensei: 3);
        Run("call GouseiControl.ChangeResult", "call SceneControl.GouseiScene", "wait 12");
        // The held level grows by the parents' levels plus one: 2 + (1 + 3) + 1 = 7. Both parents
        // are removed.
        Assert.Equal(2 + (1 + 3) + 1, Entry(held).tenseiLevel);
        Assert.Equal(new[] { 0, held }, Msc.soukoList.Select(s => s.soukoIndex));
        // No new monster appears, so the detail panel stays closed.
        Assert.False(GameControl.detailDialogControl.detailPanel.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnAbove1000PairWhoseResultIsAParentsOwnKindMakesANewOne()
    {
        Boot();
        var gc = GameControl.gouseiControl;
        gc.soukoIndex1 = Store(1245);
        gc.soukoIndex2 = Store(1246);   // (1245 + 1246) / 2 + 6 passes 1250: 1245 again
        Run("call GouseiControl.ChangeResult", "call SceneControl.GouseiScene", "wait 12");
        // Both parents go, and a new entry takes the newest index.
        Assert.Equal(new[] { 0, Msc.soukoMaxNo }, Msc.soukoList.Select(s => s.soukoIndex));
        Assert.Equal(1245, Entry(Msc.soukoMaxNo).paramManIndex);
        Assert.Empty(Engine.Errors);
    }

    static readonly string[] Reveal = { "wait 1", "call GatyaOpenAnimation.Open", "wait 3", "call GatyaOpenAnimation.TapCoin", "wait 5" };

    [Fact]
    public void GachaDrawsOfEveryRarityRevealAndStoreTheirMonster()
    {
        Boot();
        Run("call DiamondControl.AddDiamond 100");
        // Runs up to ten draws. The test ends at the first draw of rarity 1 or 2 and fails if none
        // comes.
        for (int draw = 1; draw <= 10; draw++)
        {
            int count = Msc.soukoList.Count;
            Run("call SceneControl.GatyaScene");
            Run(Reveal);
            int no = GatyaControl.randomNo;
            Assert.Equal(Param(no).characterName, Get("charaName.text"));
            Run("tap", "wait 1");
            Assert.Null(Object.FindObjectOfType<GatyaControl>());
            Assert.Equal(100 - draw * Index.gatyaDiamond, Gems);
            // A duplicate adds no entry; a new monster adds one and shows its detail.
            Assert.Equal(count + (GatyaControl.duplicate ? 0 : 1), Msc.soukoList.Count);
            Assert.Contains(Msc.soukoList, s => s.paramManIndex == no);
            if (!GatyaControl.duplicate) Assert.Contains("nameText: " + Param(no).characterName, Screen());
            Assert.Empty(Engine.Errors);
            if (Param(no).rarity <= 2) return;
        }
        Assert.Fail("no draw of rarity 1 or 2");
    }

    [Fact]
    public void AGachaDuplicateRaisesTheHeldMonstersRebirthLevel()
    {
        Boot();
        Run("call DiamondControl.AddDiamond 10", "call SceneControl.GatyaScene", "wait 0.04");
        // 0.04 s into the scene the pool is cut to the starting monster alone, so the draw must be
        // a duplicate.
        Object.FindObjectOfType<GatyaControl>().gatyaPool = new[] { Scenes.FirstCharacter };   // the scene's pool
        Run(Reveal);
        // A duplicate shows the held monster's name followed by +1.
        Assert.Equal(Param(Scenes.FirstCharacter).characterName + " +1", Get("charaName2.text"));
        Run("tap", "wait 1");
        // The held entry reaches rebirth level 1, and storage still holds a single entry.
        Assert.Equal(1, Entry(0).tenseiLevel);
        Assert.Single(Msc.soukoList);
        Assert.False(GameControl.detailDialogControl.detailPanel.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GachaRefusesWithoutGems_Offline_AndWithAFullStorage()
    {
        Boot();
        Run("call SceneControl.GatyaScene");
        // With no gems, the draw is refused with a log line.
        Assert.Contains("ダイヤが足りない", Engine.Logs);
        // With 40 gems but offline, the offline dialog shows instead.
        Run("call DiamondControl.AddDiamond 40", "offline on", "call SceneControl.GatyaScene", "wait 1");
        Assert.Equal("True", Get("offlineDialog.activeSelf"));
        Run("offline off");
        Msc.maxBoxNo = 0;
        Run("call SceneControl.GatyaScene", "wait 1");
        Assert.Equal("True", Get("soukoAlert.activeSelf"));
        // None of the three refusals spends gems or leaves a gacha scene open.
        Assert.Equal(40, Gems);
        Assert.Null(Object.FindObjectOfType<GatyaControl>());
    }

    [Fact]
    public void TheCatalogCountsDiscoveriesAndShowsAnEntryOrQuestionMarks()
    {
        Boot();
        Run("call ZukanControl.ActiveZukanPanel true");
        // One of the 560 entries is discovered: the starting monster.
        Assert.Contains("zukanNum: 1 / 560", Screen());
        Run($"click ZukanImage[{Scenes.FirstCharacter}]");
        Assert.Equal(Param(Scenes.FirstCharacter).characterName, Get("detailNameText.text"));
        Run("click ZukanImage[2]");
        // Entry 2 is undiscovered, so its name shows as question marks.
        Assert.Equal("???", Get("detailNameText.text"));
        Assert.Empty(Engine.Errors);
    }
}
