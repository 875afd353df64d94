/*
 * Exercises the hero picker from the game's entry point against a fixed roster of three heroes,
 * one piece of equipment and two items. Pickers are either opened through the hub's buttons, which
 * wire up the hub's own handlers, or built directly with a selection limit and no listeners. The
 * tests drive the picker only by taps and the sort menu, then read back unit order, badges, labels
 * and raised events. Each test must close any picker it opened before opening another, because
 * lookups expect exactly one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using static TestGame;

// The hero picker (SelectHero) with HeroUnit, opened from the start through the hub's buttons.
public class SelectHeroTests
{
    // Hero 1 is at its cap (exceed, upgrade) and holds its rank card; hero 2 can wear 1003 and is a
    // card short; hero 3's card is missing.
    public SelectHeroTests()
    {
        // xUnit builds a new instance for every test, so each test starts from this same roster.
        Start(new[] { Hero(1, 1, 30, 1), Hero(2, 2, 12, 2), Hero(3, 5, 10, 3) },
              new[] { Equip(10, 1003, 1) },
              new[] { Item(20, 101, 1), Item(21, 102, 1) });
    }

    /// <summary>
    /// Single throws if an earlier picker is still open, which is why tests call Back between
    /// openings.
    /// </summary>
    private static SelectHero Open(GameObject hubButton)
    {
        Tap(hubButton);
        return All<SelectHero>().Single();
    }

    /// <summary>
    /// Built directly rather than through the hub, so no event handlers are attached unless the
    /// test adds them.
    /// </summary>
    private static SelectHero Create(int limit)
    {
        return SelectHero.Create(SelectHero.CreateType.None, MainScreenControll.g_Instance.transform, Vector3.zero, limit, OrderObject.HeroOrderType.Get);
    }

    /// <summary>
    /// Returns the unique IDs of units whose chosen badge is active, in the list's current order.
    /// </summary>
    private static long[] Shown(SelectHero picker, System.Func<HeroUnit, GameObject> badge)
    {
        return picker.m_HeroUnitList.Where(u => badge(u).activeSelf).Select(u => u.m_DBHeroData.lUniqueID).ToArray();
    }

    /// <summary>
    /// Runs a frame after the back handler so the close takes effect before the next lookup.
    /// </summary>
    private static void Back(SelectHero picker)
    {
        picker.OnBackBtn(null);
        EngineLoop.Frame();
    }

    [Fact]
    public void Picker_ShowsCountSortMenuAndOneUnitPerHeroInTheMenusOrder()
    {
        SelectHero picker = Open(SelectHeroWnd.g_Instance.m_HeroEquipBtn);

        Assert.Equal("3/" + GData.PlayerParams.GetHeroLimit(), picker.m_HeroNum.text);
        Assert.False(picker.m_OKBtn.activeSelf);
        Assert.Same(picker.transform, All<OrderObject>().Single().transform.parent);
        // The default sort lists the heroes as 3, 2, 1.
        Assert.Equal(new long[] { 3, 2, 1 }, picker.m_HeroUnitList.Select(u => u.m_DBHeroData.lUniqueID));
        Assert.All(picker.m_HeroUnitList, u => Assert.Same(picker.m_ItemGrid.transform, u.transform.parent));
        Assert.Equal("job_GSR", picker.m_HeroUnitList[1].m_JobSprite.spriteName);
        // A picker built with limit 3 shows OK, while the one opened from the hub does not.
        Assert.True(Create(3).m_OKBtn.activeSelf);
    }

    [Fact]
    public void Hints_MarkTheUnitsShown_InEachMode_AfterAReorderToo()
    {
        SelectHeroWnd hub = SelectHeroWnd.g_Instance;
        SelectHero picker = Open(hub.m_HeroEquipBtn);
        Assert.Equal(new long[] { 2 }, Shown(picker, u => u.m_NewSprite));
        // Reordering rebuilds the units, so the badge must be set again on the new ones.
        All<OrderObject>().Single().Order((int)OrderObject.HeroOrderType.Attack);
        Assert.Equal(new long[] { 2 }, Shown(picker, u => u.m_NewSprite));
        Back(picker);

        picker = Open(hub.m_HeroExceedBtn);
        Assert.Equal(new long[] { 1 }, Shown(picker, u => u.m_ExclamationMark));
        Assert.Empty(Shown(picker, u => u.m_NewSprite));
        Back(picker);

        // m_Heros is keyed by unique ID. After these changes, hero 1 (already at cap) and hero 2
        // (level 40) both qualify for the rank-up hint.
        GData.PlayerParams.m_Heros[1].nExceed = 4;
        GData.PlayerParams.m_Heros[2].level = 40;
        picker = Open(hub.m_HeroRankUpBtn);
        // Sorted because the badges follow list order, not ID order.
        Assert.Equal(new long[] { 1, 2 }, Shown(picker, u => u.m_ExclamationMark).OrderBy(x => x));
    }

    [Fact]
    public void RankUpMarks_OnlyOnHeroesHoldingEnoughRankCards()
    {
        SelectHero picker = Open(SelectHeroWnd.g_Instance.m_HeroRankUpBtn);
        Assert.Equal(new long[] { 1 }, Shown(picker, u => u.m_Mark));

        // Item 21 goes from 1 to 2, which gives hero 2 the card it lacked. Order() rebuilds the
        // units so the new count is read.
        GData.PlayerParams.m_Items[21].Num = 2;
        picker.Order();
        Assert.Equal(new long[] { 1, 2 }, Shown(picker, u => u.m_Mark).OrderBy(x => x));
    }

    [Fact]
    public void SinglePick_RaisesOnClickItemAndCloses_AndStaysWithNoListener()
    {
        SelectHero picker = Open(SelectHeroWnd.g_Instance.m_HeroEquipBtn);
        Tap(picker.m_HeroUnitList[1].gameObject);
        Assert.Same(GData.PlayerParams.m_Heros[2], HeroEquipWnd.g_Instance.m_MainHero);
        Assert.Empty(All<SelectHero>());

        SelectHero lonely = Create(1);
        Tap(lonely.m_HeroUnitList[0].gameObject);
        // Unity's overloaded equality reports destroyed objects as null, so this shows the picker
        // stays open when nothing listens to OnClickItem.
        Assert.True(lonely != null);
    }

    [Fact]
    public void MultiPick_TogglesUpToTheLimit_AndOkHandsOnTheSelection()
    {
        SelectHero picker = Create(2);
        List<HeroUnit> units = picker.m_HeroUnitList;
        HeroUnit[] picked = null;
        picker.OnClickMultiItem += (p, selection) => picked = selection;

        Tap(units[0].gameObject);
        Tap(units[1].gameObject);
        // With limit 2, this third tap is ignored.
        Tap(units[2].gameObject);
        Assert.Equal(new[] { true, true, false }, units.Select(u => u.m_Mark.activeSelf));
        Tap(units[0].gameObject);
        Assert.Equal(new[] { false, true, false }, units.Select(u => u.m_Mark.activeSelf));

        long pickedHero = units[1].m_DBHeroData.lUniqueID;
        // Flipping the order rebuilds the units, and the selection must follow hero 2 rather than
        // stay at a list position.
        Tap(All<OrderObject>().Single().m_SequenceSwitch);
        HeroUnit kept = units.Single(u => u.m_Mark.activeSelf);
        Assert.Equal(pickedHero, kept.m_DBHeroData.lUniqueID);

        Tap(picker.m_OKBtn);
        Assert.Equal(new[] { kept }, picked);
        Assert.True(picker == null);

        // With nothing marked, OK still raises the event with an empty array rather than null.
        SelectHero empty = Create(2);
        empty.OnClickMultiItem += (p, selection) => picked = selection;
        Tap(empty.m_OKBtn);
        Assert.Empty(picked);
    }

    [Fact]
    public void BlackButton_RaisesOnCloseAndCloses()
    {
        SelectHero picker = Create(1);
        int closed = 0;
        picker.OnClose += () => closed++;

        Tap(picker.m_BlackBtn);

        Assert.Equal(1, closed);
        Assert.True(picker == null);
    }

    [Fact]
    public void Reorder_RebuildsTheUnitsInTheNewOrder_AndRefreshesTheCount()
    {
        SelectHero picker = Open(SelectHeroWnd.g_Instance.m_HeroEquipBtn);
        OrderObject order = All<OrderObject>().Single();
        // The fourth hero arrives while the picker is open. The count label shows 4 only after the
        // reorder below.
        GData.PlayerParams.UpdateHero(new[] { Hero(4, 4, 20, 1) });
        long[] byAttack = GData.PlayerParams.m_Heros.Values.OrderByDescending(h => GData.PlayerParams.GetHeroBaseAttr(h)[1]).Select(h => h.lUniqueID).ToArray();

        Tap(order.m_Button.gameObject);
        Assert.True(order.m_Menu.activeSelf);
        // The menu's children sit in HeroOrderType order, so the enum value picks the Attack
        // button.
        Tap(order.m_OrderButtonsGrid.transform.GetChild((int)OrderObject.HeroOrderType.Attack).gameObject);

        Assert.False(order.m_Menu.activeSelf);
        Assert.Equal(byAttack, picker.m_HeroUnitList.Select(u => u.m_DBHeroData.lUniqueID));
        // In Attack mode, each unit's order label shows the value it was sorted by.
        Assert.Equal(GData.PlayerParams.GetHeroBaseAttr(GData.PlayerParams.m_Heros[byAttack[0]])[1].ToString(), picker.m_HeroUnitList[0].m_OrderLabel.text);
        Assert.Equal("4/" + GData.PlayerParams.GetHeroLimit(), picker.m_HeroNum.text);
        // Exactly four units shows the old units were removed rather than added to.
        Assert.Equal(4, All<HeroUnit>().Count);

        Tap(order.m_SequenceSwitch);
        Assert.Equal(byAttack.Reverse(), picker.m_HeroUnitList.Select(u => u.m_DBHeroData.lUniqueID));
    }

    [Fact]
    public void TutorialPick_RaisesOnClickItemWithTheFirstUnit()
    {
        SelectHero picker = Create(1);
        HeroUnit first = picker.m_HeroUnitList[0];
        HeroUnit clicked = null;
        picker.OnClickItem += (p, unit) => clicked = unit;

        // Hands the first unit to OnClickItem and closes, just as a tap on it would.
        picker.TutorialClickOnItem();

        Assert.Same(first, clicked);
        Assert.True(picker == null);
    }
}
