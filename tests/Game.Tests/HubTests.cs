/*
 * Tests the hero hub, SelectHeroWnd. The start opens the hub once under the main screen, and its
 * five exclamation marks come from the hero and equipment records. The tests also check that each
 * button makes its window the current one and hides the hub, that closing the hub returns to the
 * main screen, and that a picker's back button brings the hub back with its marks worked out
 * again.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

// The start, the window flow and the hero hub (SelectHeroWnd).
public class HubTests
{
    /// <summary>
    /// Gives whether each mark is shown, in button order.
    /// </summary>
    private static bool[] Marks(SelectHeroWnd hub)
    {
        return hub.m_ExclamationMarkSprites.Select(s => s.gameObject.activeSelf).ToArray();
    }

    [Fact]
    public void Hub_OpensOnceUnderTheMainScreen_WithMarksFromThePlayersData()
    {
        // Hero 1 is at its rank-6 cap: it can exceed but not upgrade. Hero 2 can wear 1003.
        StartWith(Hero(1, 1, 80, 6), Hero(2, 2, 12, 2));
        // The start opens the hub, and creating it again returns that same instance.
        SelectHeroWnd hub = SelectHeroWnd.g_Instance;

        Assert.Single(All<SelectHeroWnd>());
        Assert.Same(hub, SelectHeroWnd.CreateSelectHeroWnd());
        Assert.Same(MainScreenControll.g_Instance.transform, hub.transform.parent);
        Assert.Equal(-500f, hub.transform.localPosition.z);
        // While the hub is open, main-screen object 6 is hidden and object 5 stays shown.
        Assert.False(MainScreenControll.g_Instance.m_DisAbleObj[6].activeSelf);
        Assert.True(MainScreenControll.g_Instance.m_DisAbleObj[5].activeSelf);
        Assert.Equal(new Vector3(1, 1, 1), hub.m_OtherObjs.transform.localScale);
        Assert.True(hub.m_OtherObjs.GetComponent<UIPanel>().alpha >= 1f);
        // HeroWnd, HeroEquip, HeroRankUp, HeroExceed, party.
        Assert.Equal(new[] { true, true, false, true, false }, Marks(hub));

        // Rank 5 at level 70 with exceed 4 turns the rank-up mark on and the exceed mark off.
        GData.PlayerParams.m_Heros[1].nExceed = 4;
        GData.PlayerParams.m_Heros[1].rank = 5;
        GData.PlayerParams.m_Heros[1].level = 70;
        Assert.Equal(new[] { true, true, true, false, false }, Marks(Reopened(hub)));

        // With hero 1 and all equipment gone and hero 2 as the temp hero, every mark goes off.
        GData.PlayerParams.m_Heros.Remove(1);
        GData.PlayerParams.m_Equips.Clear();
        GData.PlayerParams.SetTempData("Hero", "2");
        Assert.Equal(new[] { false, false, false, false, false }, Marks(Reopened(hub)));
    }

    /// <summary>
    /// Opening the hub again works out the marks again from the current data.
    /// </summary>
    private static SelectHeroWnd Reopened(SelectHeroWnd hub)
    {
        hub.Open();
        return hub;
    }

    /// <summary>
    /// Every hub test also gets equipment 1003 at rank 1.
    /// </summary>
    private static void StartWith(params TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA[] heroes)
    {
        Start(heroes, new[] { Equip(10, 1003, 1) });
    }

    [Theory]
    [InlineData(0, typeof(HeroWnd))]
    [InlineData(1, typeof(HeroEquipWnd))]
    [InlineData(2, typeof(HeroRankUpWnd))]
    [InlineData(3, typeof(HeroExceedWnd))]
    [InlineData(4, typeof(TeamWnd))]
    public void HubButton_MakesItsWindowCurrentAndHidesTheHub(int button, Type wndType)
    {
        StartWith(Hero(1, 1, 12, 1));
        SelectHeroWnd hub = SelectHeroWnd.g_Instance;
        // The buttons are listed in the same order as the theory's button numbers.
        GameObject[] buttons = { hub.m_HeroWndBtn, hub.m_HeroEquipBtn, hub.m_HeroRankUpBtn, hub.m_HeroExceedBtn, hub.m_HeroPrtyBtn };

        Tap(buttons[button]);

        BaseWnd now = MainScreenControll.g_Instance.m_NowWnd;
        Assert.IsType(wndType, now);
        Assert.True(now.gameObject.activeInHierarchy);
        Assert.Same(MainScreenControll.g_Instance.transform, now.transform.parent);
        Assert.False(hub.gameObject.activeSelf);
        SelectHero[] pickers = All<SelectHero>().ToArray();
        // Buttons 1 to 3 also add a hero picker under the new window, with a selection limit of 1
        // and that window as its last window. The other buttons add no picker.
        if (button >= 1 && button <= 3)
        {
            Assert.Single(pickers);
            Assert.Same(now.gameObject, pickers[0].m_LastWnd);
            Assert.Same(now.transform, pickers[0].transform.parent);
            Assert.Equal(1, pickers[0].m_nSelectLimit);
        }
        else
        {
            Assert.Empty(pickers);
        }
    }

    [Fact]
    public void HubClose_GoesBackToTheMainScreen_AndTheNextOpenMakesANewHub()
    {
        StartWith(Hero(1, 1, 12, 1));
        SelectHeroWnd hub = SelectHeroWnd.g_Instance;

        // The close mark destroys the hub and clears its instance.
        Tap(hub.m_Mark);

        Assert.True(SelectHeroWnd.g_Instance == null);
        Assert.Empty(All<SelectHeroWnd>());
        Assert.True(MainScreenControll.g_Instance.m_DisAbleObj[6].activeSelf);
        SelectHeroWnd again = SelectHeroWnd.CreateSelectHeroWnd();
        Assert.NotNull(again);
        Assert.NotSame(hub, again);
    }

    [Fact]
    public void PickerBack_DestroysItsWindowAndItself_AndShowsTheHubWithFreshMarks()
    {
        StartWith(Hero(1, 1, 12, 1));
        SelectHeroWnd hub = SelectHeroWnd.g_Instance;
        Assert.True(Marks(hub)[0]);
        Tap(hub.m_HeroEquipBtn);
        SelectHero picker = All<SelectHero>().Single();
        // Setting hero 1 as the temp hero here is what turns mark 0 off when the hub comes back.
        GData.PlayerParams.SetTempData("Hero", "1");

        picker.OnBackBtn(null);
        // The checks run after one frame has passed since the back call.
        EngineLoop.Frame();

        Assert.True(HeroEquipWnd.g_Instance == null);
        Assert.Empty(All<SelectHero>());
        Assert.Same(hub, SelectHeroWnd.g_Instance);
        Assert.True(hub.gameObject.activeInHierarchy);
        Assert.False(MainScreenControll.g_Instance.m_DisAbleObj[6].activeSelf);
        Assert.False(Marks(hub)[0]);
    }
}
