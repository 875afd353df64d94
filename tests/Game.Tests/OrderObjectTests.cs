/*
 * Tests the sort menu through its factory, its taps and its three list-sorting methods. Each test
 * creates menus under the main screen with a callback that counts into m_Calls, so assertions can
 * check how often a choice is reported. The menu tests go through PlayerPrefs keys named after the
 * menu type. The sorting tests set the index and direction fields directly and compare the
 * returned order against expected uid lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using static TestGame;

// The sort menu (OrderObject) for heroes, equipment and items.
public class OrderObjectTests
{
    /// <summary>
    /// Counts callback invocations; xUnit builds a new instance for each test, so it starts at zero
    /// in every test.
    /// </summary>
    private int m_Calls;

    public OrderObjectTests()
    {
        // Runs before every test and starts the shared test game with an empty hero array.
        Start(new DB_HERO_DATA[0]);
    }

    private OrderObject Create(OrderObject.OrderType type)
    {
        // The callback only increments m_Calls, which lets the tests count how many times a choice
        // is reported.
        return OrderObject.Create(MainScreenControll.g_Instance.transform, Vector3.zero, type, () => m_Calls++);
    }

    private static string[] ButtonLabels(OrderObject order)
    {
        // Only buttons parented to this menu's grid are read, so the three menus created in one
        // test do not mix their labels.
        return All<OrderButton>().Where(b => b.transform.parent == order.m_OrderButtonsGrid.transform).Select(b => b.m_ButtonLabel.text).ToArray();
    }

    private static OrderObject Sorted(OrderObject order, int index, bool descending)
    {
        // Sets the fields directly instead of tapping, so no callback fires on this path.
        order.m_Index = index;
        order.m_IsDescending = descending;
        return order;
    }

    [Fact]
    public void Create_RefusesNoTypeAndNoCallback_AndReadsTheSavedOrderAndTheLabels()
    {
        // A None type here, and a null callback on the next line, both make Create return null.
        Assert.Null(Create(OrderObject.OrderType.None));
        Assert.Null(OrderObject.Create(MainScreenControll.g_Instance.transform, Vector3.zero, OrderObject.OrderType.Hero, null));

        PlayerPrefs.SetInt("HeroOrder", 2);
        PlayerPrefs.SetInt("HeroOrderDescending", 0);
        OrderObject hero = Create(OrderObject.OrderType.Hero);
        // The saved index 2 and the saved 0 for descending are read back, and the label shows the
        // third button's text.
        Assert.Equal(2, hero.m_Index);
        Assert.False(hero.m_IsDescending);
        Assert.Equal("Attack", hero.m_Label.text);
        Assert.Equal("逆", hero.m_SequenceSwitchLabel.text);
        Assert.Equal(new[] { "Get", "Rank", "Attack", "Warrior", "Knight", "Master", "Sage", "Bishop", "Archer" }, ButtonLabels(hero));

        OrderObject equip = Create(OrderObject.OrderType.Equip);
        // With no saved Equip keys the menu starts at index 0, descending.
        Assert.Equal(0, equip.m_Index);
        Assert.True(equip.m_IsDescending);
        Assert.Equal(new[] { "All", "Star", "Get time", "Attack", "Warrior gear", "Knight gear", "Master gear", "Sage gear", "Bishop gear", "Archer gear" }, ButtonLabels(equip));
        Assert.Equal(new[] { "Get", "Rank up", "Surmount", "Gift", "Affix", "Equip rank up", "Open box", "Other" }, ButtonLabels(Create(OrderObject.OrderType.Item)));
        // Creating menus, even three of them, never fires the callback.
        Assert.Equal(0, m_Calls);
    }

    [Fact]
    public void OrderAndSwitch_SaveTheChoiceAndCallBack()
    {
        OrderObject order = Create(OrderObject.OrderType.Equip);
        Tap(order.m_Button.gameObject);
        // Grid child 3 is the fourth button, Attack; picking it saves the index, keeps the saved
        // direction at 1, closes the menu and reports once.
        Tap(order.m_OrderButtonsGrid.transform.GetChild(3).gameObject);
        Assert.Equal(3, PlayerPrefs.GetInt("EquipOrder"));
        Assert.Equal(1, PlayerPrefs.GetInt("EquipOrderDescending"));
        Assert.Equal("Attack", order.m_Label.text);
        Assert.False(order.m_Menu.activeSelf);
        Assert.Equal(1, m_Calls);

        // Order changes the index without saving it, but it does report: 1 call after the tap, 2
        // after this, 3 after the switch.
        order.Order(5, false);
        Assert.Equal(3, PlayerPrefs.GetInt("EquipOrder"));
        Assert.Equal(5, order.m_Index);

        Tap(order.m_SequenceSwitch);
        Assert.False(order.m_IsDescending);
        // The default of 1 proves the switch wrote 0 rather than leaving the key missing.
        Assert.Equal(0, PlayerPrefs.GetInt("EquipOrderDescending", 1));
        Assert.Equal("逆", order.m_SequenceSwitchLabel.text);
        Assert.Equal(3, m_Calls);
    }

    [Fact]
    public void HeroOrder_EachKeyBothWays_EachProfession_AndTheRankLevelFallback()
    {
        OrderObject order = Create(OrderObject.OrderType.Hero);
        List<DB_HERO_DATA> heroes = new List<DB_HERO_DATA>
        {
            Hero(1, 1, 10, 2), Hero(2, 2, 30, 1), Hero(3, 3, 20, 2), Hero(4, 4, 5, 3), Hero(5, 5, 40, 1), Hero(6, 6, 1, 1),
        };
        System.Func<OrderObject, long[]> ids = o => o.GetHeroOrderList(heroes).Select(h => h.lUniqueID).ToArray();
        long[] byAttack = heroes.OrderByDescending(h => GData.PlayerParams.GetHeroBaseAttr(h)[1]).Select(h => h.lUniqueID).ToArray();

        Assert.Equal(new long[] { 6, 5, 4, 3, 2, 1 }, ids(Sorted(order, 0, true)));
        Assert.Equal(new long[] { 1, 2, 3, 4, 5, 6 }, ids(Sorted(order, 0, false)));
        Assert.Equal(byAttack, ids(Sorted(order, 2, true)));
        Assert.Equal(byAttack.Reverse(), ids(Sorted(order, 2, false)));
        // Rank key: heroes are ordered by Hero's fourth argument, and ties are broken by the third
        // argument highest first in both directions; descending gives 4 (value 3), then 3 and 1
        // (value 2, with 20 before 10), then 5, 2, 6.
        Assert.Equal(new long[] { 4, 3, 1, 5, 2, 6 }, ids(Sorted(order, 1, true)));
        Assert.Equal(new long[] { 5, 2, 6, 3, 1, 4 }, ids(Sorted(order, 1, false)));
        // Indexes 3 to 8 filter by profession: each keeps only the hero whose second argument is i
        // - 2.
        for (int i = 3; i <= 8; i++)
            Assert.Equal(new long[] { i - 2 }, ids(Sorted(order, i, true)));
    }

    [Fact]
    public void EquipOrder_EachKeyBothWays_EachGrowthFormulaPair_AndTheRankLevelFallback()
    {
        OrderObject order = Create(OrderObject.OrderType.Equip);
        List<DB_EQUIP_DATA> equips = new List<DB_EQUIP_DATA>();
        for (uint i = 1; i <= 12; i++)
        {
            // Equip i gets 13 - i as its first argument, i % 3 + 1 as its third and cLevel i, so
            // first-argument order is the reverse of i.
            DB_EQUIP_DATA e = Equip(13 - i, 1000 + i, (byte)(i % 3 + 1));
            e.cLevel = (byte)i;
            equips.Add(e);
        }
        System.Func<OrderObject, uint[]> ids = o => o.GetEquipOrderList(equips).Select(e => e.uEquipID - 1000).ToArray();
        uint[] up = Enumerable.Range(1, 12).Select(i => (uint)i).ToArray();
        uint[] byAttack = equips.OrderByDescending(e => GData.PlayerParams.GetEquipAttr(e)[0]).Select(e => e.uEquipID - 1000).ToArray();
        uint[] byAttackUp = equips.OrderBy(e => GData.PlayerParams.GetEquipAttr(e)[0]).Select(e => e.uEquipID - 1000).ToArray();

        Assert.Equal(up.Reverse(), ids(Sorted(order, 0, true)));
        Assert.Equal(up, ids(Sorted(order, 0, false)));
        Assert.Equal(up, ids(Sorted(order, 2, true)));
        Assert.Equal(up.Reverse(), ids(Sorted(order, 2, false)));
        Assert.Equal(byAttack, ids(Sorted(order, 3, true)));
        Assert.Equal(byAttackUp, ids(Sorted(order, 3, false)));
        // Star key: third argument 3 (i = 11, 8, 5, 2), then 2, then 1; within a group cLevel
        // stays highest first even when ascending, as the next assertion shows.
        Assert.Equal(new uint[] { 11, 8, 5, 2, 10, 7, 4, 1, 12, 9, 6, 3 }, ids(Sorted(order, 1, true)));
        Assert.Equal(new uint[] { 12, 9, 6, 3, 10, 7, 4, 1, 11, 8, 5, 2 }, ids(Sorted(order, 1, false)));
        uint[][] pairs = { new uint[] { 1, 2 }, new uint[] { 3, 4 }, new uint[] { 11, 12 }, new uint[] { 5, 6 }, new uint[] { 7, 8 }, new uint[] { 9, 10 } };
        for (int i = 0; i < pairs.Length; i++)
            Assert.Equal(pairs[i], ids(Sorted(order, 4 + i, false)).OrderBy(x => x));
    }

    [Fact]
    public void ItemOrder_FiltersByType_AndFallsBackToItemThenNumber()
    {
        OrderObject order = Create(OrderObject.OrderType.Item);
        List<DB_ITEM_DATA> items = new List<DB_ITEM_DATA> { Item(1, 201, 3), Item(2, 101, 1), Item(3, 101, 5), Item(4, 301, 1), Item(5, 102, 2) };
        System.Func<OrderObject, long[]> ids = o => o.GetItemOrderList(items).Select(i => i.lUniqueID).ToArray();

        // Ascending order runs by template id 101, 102, 201, 301; the two 101 items keep their
        // third argument highest first (5 then 1) in both directions.
        Assert.Equal(new long[] { 3, 2, 5, 1, 4 }, ids(Sorted(order, 0, false)));
        Assert.Equal(new long[] { 4, 1, 5, 3, 2 }, ids(Sorted(order, 0, true)));
        // Indexes 1, 3 and 7 filter by template group, and index 6 keeps nothing from this list.
        Assert.Equal(new long[] { 3, 2, 5 }, ids(Sorted(order, 1, false)));
        Assert.Equal(new long[] { 1 }, ids(Sorted(order, 3, false)));
        Assert.Equal(new long[] { 4 }, ids(Sorted(order, 7, false)));
        Assert.Empty(ids(Sorted(order, 6, false)));
    }
}
