// Jobs 5 (level up), 16 (menus) and the volume part of 17 (sound), played through the host.
using System.Linq;
using StandIn;
using Xunit;

public class LevelUpTests : Game
{
    /// <summary>
    /// Storage entry 0 is the starting monster, and LvUp.LevelUp acts on it in these tests.
    /// </summary>
    static SoukoLevelManagement First { get { return GameControl.memberSoukoControl.soukoList.Single(s => s.soukoIndex == 0); } }

    [Theory]
    [InlineData(1000, true)]
    [InlineData(50, false)]   // the first level costs 1.075 × 50 = 53.75
    public void BaseLevelUpSpendsExperienceAndRaisesTapDamage(double exp, bool raised)
    {
        Boot();
        // Menu button 0 opens the panel whose levelUpObject labels are read below.
        Run("call MenuControl.PressMenuButton 0", "wait 1");
        GameControl.expControl.SetExp(exp);
        double tap = GameControl.damageControl.GetTapDamage();
        Run("call LvUp.LevelUp 0");
        Assert.Equal(raised ? 2 : 1, First.baseLevel);
        // A raise costs baseLvExp × multiLvExp, which is 53.75, so 1000 leaves 946.25. A refusal
        // leaves the experience as it was.
        Assert.Equal(raised ? exp - Index.baseLvExp * Index.multiLvExp : exp, GameControl.expControl.GetExp(), 4);
        // The level raises tap damage by a factor of Index.tapDamageRate.
        Assert.Equal(raised ? tap * Index.tapDamageRate : tap, GameControl.damageControl.GetTapDamage(), 6);
        Assert.Equal(raised ? "Lv : 2" : "Lv : 1", GameControl.menuControl.levelUpObject.lvText[0].text);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(5, 3)]   // trait level 1 → 2 costs (1 + 1)^1 × 1 = 2 tickets
    [InlineData(1, 1)]
    public void TraitLevelUpSpendsTickets(int tickets, int left)
    {
        Boot();
        Run("call MenuControl.PressMenuButton 0", "wait 1");
        GameControl.ticketControl.SetTicket(tickets);
        Run("call LvUp.LevelUp 2");
        // 5 tickets pay the 2 and leave 3. 1 ticket is too few, so it is kept and the trait level
        // stays at 1.
        Assert.Equal(left, GameControl.ticketControl.GetTicket());
        Assert.Equal(tickets == left ? 1 : 2, First.tokuseiLevel);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(262.3f)]
    [InlineData(255f)]   // 17 steps of 15 land exactly on the open height
    public void MenuButton0SlidesThePanelOpenWithTicketsAndClosesIt(float openY)
    {
        Boot();
        var menu = GameControl.menuControl;
        float outRange = GameControl.damageControl.GetOutRange();
        GameControl.ticketControl.SetTicket(7);
        Run("wait 4");
        // Four seconds in, the ticket animator's Appear is false, so the true seen after opening
        // comes from the menu.
        Assert.False(GameControl.ticketControl.ticketAnim.GetBool("Appear"));

        // Index.moveYto is static state shared by all tests. The test height is set only around
        // the open call, and the finally restores the old value even if Run throws.
        float moveYto = Index.moveYto;
        Index.moveYto = openY;
        try
        {
            Run("call MenuControl.PressMenuButton 0", "wait 1");
        }
        finally
        {
            Index.moveYto = moveYto;
        }
        Assert.True(menu.menuOpen);
        Assert.True(menu.menuArea[0].activeSelf);
        // The panel must stop exactly on the target height. 255 is 17 steps of 15, while 262.3
        // lies between 255 and 270, so the slide must stop short of a full step instead of passing
        // it.
        Assert.Equal(openY, menu.partyArea.GetComponent<UnityEngine.RectTransform>().anchoredPosition.y);
        // While the menu is open, the out range grows by Index.menuHeight.
        Assert.Equal(outRange + Index.menuHeight, GameControl.damageControl.GetOutRange());
        Assert.False(GameControl.skillControl.skillUseEnabled);
        Assert.True(GameControl.ticketControl.ticketAnim.GetBool("Appear"));
        Assert.Contains("ticketNum: 7", Screen());

        Run("call MenuControl.PressMenuButton 0", "wait 1");
        Assert.False(menu.menuOpen);
        Assert.False(menu.menuArea[0].activeSelf);
        Run("wait 3.5");
        // Within 3.5 s of closing, Appear is false again.
        Assert.False(GameControl.ticketControl.ticketAnim.GetBool("Appear"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Slider values map to 20·log10(v) dB: 0.5 gives -6.0206, 0.1 gives -20 and 0.75 gives
    /// -2.4988.
    /// </summary>
    [Theory]
    [InlineData("0.5", "0.1", -6.0206f, -20f)]
    [InlineData("0", "0.75", -80f, -2.4988f)]   // 0 gives the -80 dB floor
    public void TheVolumeSlidersSetTheMixerInDecibelsAndComeBackAfterARestart(string bgm, string se, float bgmDb, float seDb)
    {
        Boot();
        Run("call bgmSlider.set_value " + bgm, "call seSlider.set_value " + se);
        Mixer(GameControl.soundControl.mixer, bgmDb, seDb);
        Run("wait 4");   // the first timed save comes 6 s into Main
        Relaunch();
        Run("wait 2");
        Mixer(UnityEngine.Object.FindObjectOfType<TitleSceneManager>().mixer, bgmDb, seDb);
        Run("call TitleSceneManager.TouchTitile", "wait 3");
        Mixer(GameControl.soundControl.mixer, bgmDb, seDb);
        // After the restart, the sliders come back with the same strings that were set.
        Assert.Equal(bgm, Get("bgmSlider.value"));
        Assert.Equal(se, Get("seSlider.value"));
        Assert.Empty(Engine.Errors);
    }
}
