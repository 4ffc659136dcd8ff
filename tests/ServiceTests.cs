// Jobs 1 (restore from the cloud save), 11 (Play Games achievements), 18 (purchases), 19 (ads) and
// 20 (share), played through the host, and the rule the restore rests on: it reads back Save()'s line.
using System.IO;
using System.Linq;
using GooglePlayGames;
using StandIn;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Checks the game's links to outside services through the host's recording engine: the cloud save
/// and restore, Play Games achievements, store purchases, ads and sharing. Each test boots Main,
/// triggers the service through Run, and checks both the game state and the lines the engine logs.
/// The shared statics the tests change, such as GameControl.restoreData, FakeStore.PayNextPurchase
/// and the Index ad spans, are set back, where needed in finally blocks, so later tests start from
/// the defaults.
/// </summary>
public class ServiceTests : Game
{
    static int Gems { get { return GameControl.diamondControl.GetDiamond(); } }

    /// <summary>
    /// Counts the log lines that begin with the given prefix, e.g. how many times a banner was
    /// shown.
    /// </summary>
    static int Count(string start) { return Engine.Logs.Count(l => l.StartsWith(start)); }

    [Fact]
    public void TheTitlesRestoreBringsBackTheCloudSaveAfterTheLocalSaveIsGone()
    {
        // With the restore flag off, Boot loads the normal local save.
        GameControl.restoreData = false;
        Boot();
        Run("call GooglePlayControl.ConnectGooglePlay", "call DiamondControl.AddDiamond 7", "call TicketControl.SetTicket 3");
        Assert.True(GameControl.jissekiControl.googlePlayFlg);
        GameControl.playerLevelControl.plv = 4;
        // Uploads the signed-in game, including the gems, tickets and level set above, to the
        // cloud folder.
        Run("call GooglePlayControl.Save");
        int gems = Gems;
        var monsters = GameControl.memberSoukoControl.soukoList.Select(s => s.paramManIndex).ToList();
        foreach (var file in Directory.GetFiles(dataPath)) File.Delete(file);   // the cloud folder stays

        Relaunch();
        // Runs the title's restore flow, which loads Main from the cloud save because the local
        // files are gone.
        Run("wait 2", "call TitleSceneManager.RestoreDialog true", "call TitleSceneManager.RestoreExecute", "wait 3");
        Assert.Equal("Main", Engine.ActiveScene);
        Assert.Equal(gems, Gems);
        Assert.Equal(3, GameControl.ticketControl.GetTicket());
        Assert.Equal(4, GameControl.playerLevelControl.plv);
        Assert.Equal(monsters, GameControl.memberSoukoControl.soukoList.Select(s => s.paramManIndex).ToList());
        // The restore clears its flag once it has been used.
        Assert.False(GameControl.restoreData);

        File.Delete(Path.Combine(dataPath, "etcData"));   // the periodic save runs again
        // Eight seconds is past the 6 s first save, so etcData is written again.
        Run("wait 8");
        Assert.True(ES2.Exists("etcData"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheRestoreReadsSaveChecksLine_TiersTriplesAtLevel1AndThePurchaseFlag()
    {
        GameControl.restoreData = false;
        Boot();
        var msc = GameControl.memberSoukoControl;
        msc.soukoList[0].tokuseiLevel = 3; msc.soukoList[0].tenseiLevel = 1; msc.soukoList[0].baseLevel = 9;
        msc.soukoMaxNo = 1;
        // Adds slot 1 holding monster 5, with trait level 6 and rebirth level 2.
        msc.AddSoukoList(new SoukoLevelManagement(1, 5, 4, 2, 6, 2, false));
        int[] tiers = new int[19];
        // Nonzero tiers in a few places, so a wrong position in the restored line shows up.
        tiers[0] = 2; tiers[15] = 1; tiers[18] = 1;
        tiers.CopyTo(GameControl.jissekiControl.indexes, 0);
        GameControl.adControl.payHistory = true;
        Run("call GooglePlayControl.ConnectGooglePlay", "call JissekiControl.SaveCheck");
        string line = File.ReadAllText(Path.Combine(dataPath, "PlayGamesCloud", "save"));
        Assert.Contains(line, Engine.Logs);   // Save() uploaded the very line SaveCheck printed

        GameControl.restoreData = true;
        // Reloading Main with the flag set reads the cloud line back in.
        Run("call SceneControl.ReloadMainScene", "wait 2");
        Assert.False(GameControl.restoreData);
        Assert.Equal(tiers, GameControl.jissekiControl.indexes);
        Assert.True(GameControl.adControl.payHistory);
        var got = GameControl.memberSoukoControl.soukoList
            .Select(s => new[] { s.soukoIndex, s.paramManIndex, s.baseLevel, s.skillLevel, s.tokuseiLevel, s.tenseiLevel });
        // Each slot keeps its monster, trait and rebirth levels, while base and skill levels
        // restart at 1 and 0. For example, slot 0's base 9 comes back as 1.
        Assert.Equal(new[] { new[] { 0, Scenes.FirstCharacter, 1, 0, 3, 1 }, new[] { 1, 5, 1, 0, 6, 2 } }, got);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PassingStage30ReportsItsAchievementOnlyWhenSignedIn()
    {
        Boot();
        var reported = PlayGamesPlatform.Instance.Achievements;
        reported.Clear();
        // While not signed in, passing stage 30 reports nothing.
        Run("call StageControl.SetStageIndex 29", "call StageControl.NextStage", "wait 1");
        Assert.Empty(reported);

        // The best stage goes back to 29, so the second pass reaches 30 again.
        GameControl.jissekiControl.maxStage = 29;
        Run("call GooglePlayControl.ConnectGooglePlay", "call StageControl.SetStageIndex 29", "call StageControl.NextStage", "wait 1");
        Assert.Equal(new[] { "ACHIEVEMENT_ID_STAGE_30" }, reported);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnUnpaidPackFails_APaidOneAddsItsGemsAndTheFlag_RestoreIsNotSupportedHere()
    {
        Boot();
        int gems = Gems;
        // Without a paid purchase the store logs a failure and the gems and purchase flag are
        // unchanged.
        Run("call Purchaser.BuyConsumable120");
        Assert.Contains(Engine.Logs, l => l.StartsWith("OnPurchaseFailed") && l.Contains("consumable120"));
        Assert.Equal(gems, Gems);
        Assert.False(GameControl.adControl.payHistory);

        // The finally block resets the store flag, so no later purchase is paid by accident.
        try { FakeStore.PayNextPurchase = true; Run("call Purchaser.BuyConsumable960"); }
        finally { FakeStore.PayNextPurchase = false; }
        // The 960 pack adds 250 gems, and the purchase sets the flag that stops the ads.
        Assert.Equal(gems + 250, Gems);
        Assert.True(GameControl.adControl.payHistory);
        Assert.Equal("True", Get("Purchaser.UninstallDialog.activeSelf"));

        Run("call Purchaser.RestorePurchases");
        Assert.Contains(Engine.Logs, l => l.StartsWith("RestorePurchases FAIL. Not supported"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BannerInterstitialAndRewardedVideoShowUntilAPurchaseIsOnRecord()
    {
        // The spans are saved here and restored in the finally block below, so the shortened
        // values do not leak into other tests.
        int inter = Index.adSpanInter, range1 = Index.adSpanRange1, range2 = Index.adSpanRange2;
        try
        {
            // Short spans let the interstitial and the rewarded-video button come due within a few
            // seconds.
            Index.adSpanInter = 5; Index.adSpanRange1 = 6; Index.adSpanRange2 = 7;
            Boot();
            var ad = GameControl.adControl;
            Assert.Equal(1, Count("Banner ad shown"));
            Assert.False(ad.adInterReady);
            Assert.False(ad.adButton.activeSelf);

            const string shown = "Interstitial ad shown (ca-app-pub-interstitial-main)";
            // Once its span has passed, the next menu press shows one interstitial and clears the
            // ready flag. A second press does not show another.
            Run("wait 2.5", "call MenuControl.PressMenuButton 0");
            Assert.Equal(1, Count(shown));
            Assert.False(ad.adInterReady);
            Run("call MenuControl.PressMenuButton 0");
            Assert.Equal(1, Count(shown));

            Run("wait 2.5");
            Assert.True(ad.adButton.activeSelf);
            Assert.True(GameControl.tokuseiControl.adBonus);   // the first monster's trait is TokuseiAdBonus
            int gems = Gems;
            Run("call AdControl.ShowRewardVideo");
            var roulette = ad.rouletteAnimation;
            Assert.True(roulette.gameObject.activeSelf);
            Assert.InRange(roulette.rewardNum, Index.adDiamondRange1, Index.adDiamondRange2);
            // The roulette's reward plus one gem, the extra coming from the ad bonus trait.
            Assert.Equal(gems + roulette.rewardNum + 1, Gems);
            Assert.Equal(1, GameControl.jissekiControl.adPlayNum);
            Assert.False(ad.adButton.activeSelf);

            ad.payHistory = true;
            // With a purchase on record, neither waiting nor pressing a menu nor asking for a
            // video shows an ad, and the play count stays at 1.
            Run("call AdControl.HideBanner", "wait 8", "call MenuControl.PressMenuButton 1", "call AdControl.ShowRewardVideo");
            Assert.False(ad.adButton.activeSelf);
            Assert.False(ad.adInterReady);
            Assert.Equal(1, Count(shown));
            Assert.Equal(1, GameControl.jissekiControl.adPlayNum);
            Assert.Equal(1, Count("Banner ad hidden"));
            Assert.Empty(Engine.Errors);
        }
        finally { Index.adSpanInter = inter; Index.adSpanRange1 = range1; Index.adSpanRange2 = range2; }
    }

    [Fact]
    public void ShareSendsTextAndUrl_WithTheScreenshotOnlyWhenAsked()
    {
        Boot();
        // Sharing with a screenshot writes image.png under the data path and names it in the log
        // line.
        Run("call SocialConnect.Share true", "wait 2");
        string image = Path.Combine(dataPath, "image.png");
        var share = Engine.Logs.Last(l => l.StartsWith("Share: "));
        Assert.Contains("url=https://", share);
        Assert.EndsWith(" image=" + dataPath + "/image.png", share);
        Assert.True(File.Exists(image));
        // Sharing sets the social flag, which lights the one-off achievement row.
        Assert.True(GameControl.jissekiControl.socialFlg);

        Run("call SocialConnect.Share false", "wait 2");
        // The second share logs its own line without an image.
        Assert.Equal(2, Count("Share: "));
        Assert.DoesNotContain("image=", Engine.Logs.Last(l => l.StartsWith("Share: ")));
        Assert.Empty(Engine.Errors);
    }
}
