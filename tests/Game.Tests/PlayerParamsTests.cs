/*
 * Tests the player state object that holds resources, points, AP, experience, heroes, equipment,
 * items, awards, friends, mail, town data and activities. Each test gets a fresh instance: the
 * game data tables are loaded, PlayerPrefs are wiped, and the new object is stored in
 * GData.PlayerParams, so code that reads the global sees the same state as pp. Records are built
 * relative to GData.ServerTime, so every time is an offset before or after the server clock. Most
 * tests load data through the same update methods the game uses and then read the derived values
 * back.
 */
using System;
using System.Linq;
using TELRELIN.Data;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using Xunit;
using IT = TELRELIN.GameData._ITEMDATA_.ITEMTYPE;
using AT = TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA.ACTIVITY_TYPE;

public class PlayerParamsTests
{
    /// <summary>
    /// 180 seconds in DateTime ticks, one AP recovery span.
    /// </summary>
    private const long Span = 1800000000L;
    /// <summary>
    /// 60 seconds in DateTime ticks.
    /// </summary>
    private const long Minute = 600000000L;
    private readonly PlayerParams pp;

    public PlayerParamsTests()
    {
        // The expected limits, attributes and award counts below come from these loaded tables.
        GData.dataLoadManager = new DataLoadManager();
        GData.dataLoadManager.LoadGameData();
        // Wipes the saved keys so that order choices, seen lists and town visit times do not carry
        // from one test to the next.
        PlayerPrefs.DeleteAll();
        pp = GData.PlayerParams = new PlayerParams();
    }

    private static DateTime Now => GData.ServerTime;

    /// <summary>
    /// The trailing party numbers fill acParty, so a hero can be listed in several parties, or in
    /// one party twice.
    /// </summary>
    private static DB_HERO_DATA Hero(long uid, uint id, int level = 1, byte rank = 1, params int[] party) =>
        new() { lUniqueID = uid, heroID = id, level = level, rank = rank, acParty = party };

    private static DB_EQUIP_DATA Equip(long uid, uint id, byte rank = 1, byte level = 1, uint flag = 0) =>
        new() { lUniqueID = uid, uEquipID = id, cRank = rank, cLevel = level, flag = flag };

    private static DB_ITEM_DATA Item(long uid, uint id, int num) => new() { lUniqueID = uid, ItemID = id, Num = num };

    /// <summary>
    /// Taken records finish a whole number of days before now, which lets the award tests tell
    /// today from earlier days.
    /// </summary>
    private static M2C_DB_AWARD_DATA Taken(uint id, int daysAgo) => new() { uAwardID = id, lFinishTime = Now.AddDays(-daysAgo) };

    private static DB_AWARD_RECORD Rec(byte type, int count) => new() { AwardType = type, Count = count };

    private static M2C_DB_FRIEND_DATA Friend(string id, long uid) => new() { pFriendID = id, lUniqueID = uid };

    private static M2C_DB_CHECKFRIEND_DATA Check(string id, long uid) => new() { InviteID = id, lUniqueID = uid };

    private static M2C_DB_MAIL_DATA Mail(long uid, double hoursAgo, int get1, int get2, bool taken = false) =>
        new() { lUniqueID = uid, SendTime = Now.AddHours(-hoursAgo), get1 = new[] { get1 }, get2 = new[] { get2 }, bGetAward = taken };

    private static DB_EXPLOREMAP_DATA Explore(uint id, double hours) => new() { ExploreID = id, EndTime = Now.AddHours(hours) };

    private static DB_BUILD_DATA Build(long bid, uint buildID, double hours) =>
        new() { lBID = bid, uBuildID = buildID, lGetTime = Now.AddHours(hours).Ticks };

    /// <summary>
    /// From and to are hour offsets from now: a negative to gives an activity that is already over,
    /// and a positive from gives one that has not begun.
    /// </summary>
    private static DB_ACTIVITY_DATA Act(uint id, AT type, double from, double to, uint target = 0, int p0 = 0, int p1 = 0, int p2 = 0) =>
        new() { id = id, type = (int)type, target = target, StartTime = Now.AddHours(from), EndTime = Now.AddHours(to), param0 = p0, param1 = p1, param2 = p2 };

    private static DB_MAP_DATA Map(uint mapID) => new() { lUID = 1, uMapXID = mapID };

    private (bool, int) Get(uint id, bool fast = false, int count = -1)
    {
        // count is passed by ref, so the method may overwrite it with the progress it measured;
        // when it leaves the value alone, the caller's value (-1 by default) comes back unchanged.
        bool ok = pp.IsGetAward(id, fast, ref count);
        return (ok, count);
    }

    private void AddItems(uint id, int copies)
    {
        for (int i = 0; i < copies; i++)
        {
            // Each copy gets a new uid one above the current count, so copies become separate
            // entries instead of replacing each other.
            pp.UpdateItemData(new[] { Item(pp.m_Items.Count + 1, id, 1) });
        }
    }

    [Fact]
    public void GetResources_ReportsEveryResourceLoadResourcesReads_FriendPointsIncluded()
    {
        pp.LoadResources(new M2C_Resources { level = 4, exp = 500, iFriendPoint = 77, money = 1000, reputation = 12, ap = 9, lastaptime = 123 });
        M2C_Resources r = pp.GetResources();
        Assert.Equal(new object[] { 4, 500L, 77, 1000L, 12L, 9, 123L }, new object[] { r.level, r.exp, r.iFriendPoint, r.money, r.reputation, r.ap, r.lastaptime });
        // At level 4 the experience band runs from 450 to 700.
        Assert.Equal((450L, 700L), (pp.m_lExpLowerBoundary, pp.m_lExpHigherBoundary));
    }

    [Fact]
    public void LoadSelfData_CopiesTheAccountAndRebuildsEveryList()
    {
        // These old entries must be gone after the load, which shows that the load rebuilds each
        // list instead of merging into it.
        pp.m_Friends.Add("old", Friend("old", 1));
        pp.m_Mails.Add(9, Mail(9, 1, 0, 0));
        pp.m_IabDatas.AddRange(new[] { new DB_IAB_DATA(), new DB_IAB_DATA() });
        pp.LoadSelfData(new M2C_SelfData
        {
            lPoints = 10, lFreePoints = 20, lTotalPoints = 30, lTotalFreePoints = 40, iEquipExpand = 2, FriendLimitEx = 3, lFriendNumber = 5,
            ResourcesData = new M2C_Resources { level = 2, exp = 120 },
            FriendList = new[] { Friend("a", 6), Friend("b", 4) },
            CheckCFriendList = new[] { Check("x", 1), Check("y", 3), Check("x", 2) },
            CheckAddFriendList = new[] { Check("z", 5), Check("w", 9) },
            MailData = new[] { Mail(1, 1, 0, 0) },
            ExploreMaps = new[] { Explore(1, -1), Explore(1, 1), Explore(2, 1) },
            IabDataList = new[] { new DB_IAB_DATA() },
        });
        Assert.Equal(new long[] { 10, 20, 30, 40 }, new[] { pp.GetPoint(), pp.GetFreePoint(), pp.GetTotalPoints(), pp.GetTotalFreePoints() });
        Assert.Equal((2, 120L), (pp.m_iLevel, pp.m_lExp));
        // Expected as a base of 32 plus 10 for the two equipment expansions.
        Assert.Equal(32 + 10, pp.GetEquipLimit());
        Assert.Equal(11 + 3, pp.GetFriendLimit());
        Assert.Equal(new[] { "a", "b" }, pp.m_Friends.Keys);
        // The max id is the larger of lFriendNumber and the highest friend uid, and friends with a
        // uid above lFriendNumber count as new (here only a, with 6). After lFriendNumber is
        // raised to 10, the max becomes 10 and no friend is new.
        Assert.Equal((6L, 1), (pp.GetFriendMaxID(), pp.GetNewFriendNumber()));
        // The duplicate invite id x keeps its later entry (uid 2), and both check lists come back
        // ordered by uid, highest first.
        Assert.Equal(new long[] { 3, 2 }, pp.GetCheckFriendList().Select(c => c.lUniqueID));
        Assert.Equal(new long[] { 9, 5 }, pp.GetCheckAddFriendList().Select(c => c.lUniqueID));
        Assert.Equal(new long[] { 1 }, pp.m_Mails.Keys);
        // Explore id 1 appears twice and collapses to one entry; one of the two remaining maps
        // counts as ended.
        Assert.Equal((2, 1), (pp.m_ExploreMaps.Count, pp.GetExploreEnd()));
        Assert.Single(pp.m_IabDatas);
        pp.m_lFriendNumber = 10;
        Assert.Equal((10L, 0), (pp.GetFriendMaxID(), pp.GetNewFriendNumber()));
    }

    [Fact]
    public void Points_AddOnlyGainsWithTotals_DecSpendsPaidFirstAndRefusesWhatBothCannotCover()
    {
        Func<long[]> pts = () => new[] { pp.GetPoint(), pp.GetTotalPoints(), pp.GetFreePoint(), pp.GetTotalFreePoints() };
        pp.LoadPoints(new M2C_UpdatePoint { iPoint = 10, iTotalPoint = 100, iFreePoint = 5, iTotalFreePoint = 50 });
        // Gains of zero or less are ignored; 10 + 20 gives 30 paid with a total of 120, and 5 + 7
        // gives 12 free with a total of 57.
        pp.AddPoints(-5);
        pp.AddFreePoints(0);
        pp.AddPoints(20);
        pp.AddFreePoints(7);
        Assert.Equal(new long[] { 30, 120, 12, 57 }, pts());
        // 43 exceeds 30 paid plus 12 free and is refused whole, -1 is ignored, and 5 comes from
        // paid, leaving 25. The totals never drop.
        pp.DecPoints(43);
        pp.DecPoints(-1);
        pp.DecPoints(5);
        Assert.Equal(new long[] { 25, 120, 12, 57 }, pts());
        // 35 takes all 25 paid points, then 10 of the 12 free ones, leaving 2.
        pp.DecPoints(35);
        Assert.Equal(new long[] { 0, 120, 2, 57 }, pts());
        pp.DecPoints(2);
        Assert.Equal(0, pp.GetFreePoint());
        pp.SetReputation(100);
        pp.AddReputation(-30);
        Assert.Equal(70, pp.GetReputation());
    }

    [Fact]
    public void CheckAccAP_GivesAPointPer180sAndKeepsTheAnchorOnTheLastWholeSpan()
    {
        const long t0 = 10000000000L;
        int ap;
        long anchor;
        // Ten minutes hold three whole 180 s spans, so 5 becomes 8 and the anchor moves by exactly
        // 3 spans, which keeps the leftover 60 s for the next call.
        Assert.True(PlayerParams.CheckAccAP(t0 + 10 * Minute, t0, 5, 30, out ap, out anchor));
        Assert.Equal((8, t0 + 3 * Span), (ap, anchor));
        // One tick short of a span grants nothing, and so does a time before the anchor; both
        // return false with ap unchanged.
        Assert.False(PlayerParams.CheckAccAP(t0 + Span - 1, t0, 5, 30, out ap, out anchor));
        Assert.Equal(5, ap);
        Assert.False(PlayerParams.CheckAccAP(t0 - Span * 5, t0, 5, 30, out ap, out anchor));
        // A zero anchor grants one point and sets the anchor to the current time.
        Assert.True(PlayerParams.CheckAccAP(t0, 0, 5, 30, out ap, out anchor));
        Assert.Equal((6, t0), (ap, anchor));
        // 480 spans would give 485 points; the result is capped at 30 while the anchor still moves
        // by whole spans.
        Assert.True(PlayerParams.CheckAccAP(t0 + 480 * Span + 7, t0, 5, 30, out ap, out anchor));
        Assert.Equal((30, t0 + 480 * Span), (ap, anchor));
        // At the cap the value stays 30 but the anchor still advances; above the cap, 35 is kept
        // and the anchor jumps to the exact current time instead of a span boundary.
        Assert.True(PlayerParams.CheckAccAP(t0 + 2 * Span + 7, t0, 30, 30, out ap, out anchor));
        Assert.Equal((30, t0 + 2 * Span), (ap, anchor));
        Assert.True(PlayerParams.CheckAccAP(t0 + Span + 7, t0, 35, 30, out ap, out anchor));
        Assert.Equal((35, t0 + Span + 7), (ap, anchor));
        // A negative value comes back as 0.
        Assert.True(PlayerParams.CheckAccAP(t0 + Span, t0, -3, 30, out ap, out anchor));
        Assert.Equal(0, ap);
    }

    [Fact]
    public void GetRealAP_RecoversUpToTheLevelsCapAndWritesBackOnlyAfterASpan()
    {
        pp.SetLevel(2);
        pp.m_AP = 30;
        long anchor = Now.Ticks - 7 * Minute;
        pp.m_lLastAPTime = anchor;
        // Seven minutes hold two spans: 30 + 2 = 32, the level 2 cap. Both the stored AP and the
        // anchor, advanced by two spans, are written back.
        Assert.Equal(32, pp.GetRealAP());
        Assert.Equal((32, anchor + 2 * Span), (pp.m_AP, pp.m_lLastAPTime));
        pp.m_AP = 4;
        // Only one minute has passed since the new anchor, so no span is complete and nothing is
        // written.
        Assert.Equal((4, 4, anchor + 2 * Span), (pp.GetRealAP(), pp.m_AP, pp.m_lLastAPTime));
    }

    [Fact]
    public void AddExp_StepsOneLevelWithRefill_PinsAtTheMaxAndResetsBelowZero()
    {
        pp.SetLevel(1);
        pp.m_lLastAPTime = Now.Ticks;
        pp.m_AP = 3;
        // 150 exp from level 1 reaches level 2, whose band is 100 to 250, and refills AP from 3 to
        // 32.
        pp.AddExp(150);
        Assert.Equal((2, 32), (pp.m_iLevel, pp.m_AP));
        Assert.Equal((100L, 250L), (pp.m_lExpLowerBoundary, pp.m_lExpHigherBoundary));
        pp.m_AP = 3;
        // 150 + 99 = 249 stays one short of the 250 boundary, so neither the level nor the AP
        // changes.
        pp.AddExp(99);
        Assert.Equal((2, 249L, 3), (pp.m_iLevel, pp.m_lExp, pp.m_AP));
        // A huge gain stops at level 20 with exp pinned at 10450; a total below zero resets to
        // level 1 with 0 exp.
        pp.AddExp(100000);
        Assert.Equal((20, 10450L), (pp.m_iLevel, pp.m_lExp));
        pp.AddExp(-20000);
        Assert.Equal((1, 0L), (pp.m_iLevel, pp.m_lExp));
    }

    [Fact]
    public void RoomLimits_FollowTheLevel_HeroAndEquipFullOnlyPastTheLimit()
    {
        pp.SetLevel(5);
        Assert.Equal((38, 100), (pp.GetEnergyLimit(), pp.GetMaxItemLimit()));
        pp.SetLevel(1);
        pp.m_nHeroExpand = 1;
        // The null entry is skipped. With one expansion the 25 heroes are not over the limit, but
        // room for one more hero is refused.
        pp.UpdateHero(Enumerable.Range(1, 25).Select(i => Hero(i, 1)).Append(null).ToArray());
        Assert.False(pp.IsHeroFull());
        Assert.True(pp.IsHeroFull(1));
        // Hero 1 wears equipment 100; the 31 pieces fit within the limit, but one more piece does
        // not.
        pp.m_Heros[1].lEquipUID = 100;
        pp.UpdateEquip(Enumerable.Range(100, 31).Select(i => Equip(i, 1001)).ToArray());
        Assert.False(pp.IsEquipFull());
        Assert.True(pp.IsEquipFull(1));
    }

    [Fact]
    public void IsItemFull_ReportsTheFirstLimitReachedInOrder()
    {
        int ft = 0;
        pp.m_nItemLimit = 3;
        pp.UpdateItemData(new[] { Item(1, 201, 25) });
        // With a limit of 3, 25 of item 201 already report full, with type 1.
        Assert.True(pp.IsItemFull(ref ft));
        Assert.Equal(1, ft);
        pp.m_nItemLimit = 4;
        foreach (uint id in new uint[] { 401, 402, 403 })
        {
            AddItems(id, 49);
            ft = 0;
            Assert.False(pp.IsItemFull(ref ft));
            Assert.Equal(0, ft);
            // The 49 copies pass and the 50th reports full. The type reported is id - 399, so 401
            // gives 2, 402 gives 3 and 403 gives 4. Zeroing every count afterwards keeps each
            // round independent.
            AddItems(id, 1);
            Assert.True(pp.IsItemFull(ref ft));
            Assert.Equal((int)id - 399, ft);
            foreach (DB_ITEM_DATA item in pp.m_Items.Values)
            {
                item.Num = 0;
            }
        }
    }

    [Fact]
    public void GetItemList_SplitsItemsIntoStacks_FragmentsCountedApart()
    {
        pp.UpdateItemData(new[] { Item(5, 201, 25), Item(2, 101, 99), Item(3, 301, 0), Item(4, 401, 150), Item(6, 402, 0) });
        var list = pp.GetItemList();
        // Zero-count items are left out and entries keep uid order. 99 of item 101 fill one stack,
        // 150 of item 401 split into 99 and 51, and 25 of item 201 split into 10, 10 and 5.
        Assert.Equal(new[] { 99, 99, 51, 10, 10, 5 }, list.Select(i => i.Num));
        Assert.Equal(new long[] { 2, 4, 4, 5, 5, 5 }, list.Select(i => i.lUniqueID));
        // The list holds copies, not the stored items.
        Assert.NotSame(pp.m_Items[2], list[0]);
        // Four general stacks are counted apart from the fragment item, which counts as one stack
        // even though it fills two stacks in the list.
        Assert.Equal(4u, pp.GetItemStackNum());
        Assert.Equal(1u, pp.GetFragmentStackNum(IT.SKILLFRAG));
        Assert.Equal(0u, pp.GetFragmentStackNum(IT.COLLECTCONST));
        Assert.Equal(new long[] { 4 }, pp.GetFragmentList(IT.SKILLFRAG).Select(i => i.lUniqueID));
        Assert.Empty(pp.GetFragmentList(IT.COLLECTCONST));
        Assert.False(pp.HaveGuildBossItem());
        // Uid 3 held item 301 with count 0; after this call the guild boss check passes.
        pp.UpdateItemData(3, 1);
        Assert.True(pp.HaveGuildBossItem());
    }

    [Fact]
    public void ItemUpdates_ReplaceByUid_EXReturnsOnlyGains_RemoveDecrementsInPlace()
    {
        pp.UpdateItemData(new[] { Item(1, 101, 5), Item(2, 201, 3) });
        // EX returns only gains: uid 1 rose from 5 to 8 (a gain of 3) and uid 3 is new with 4,
        // while uid 2 fell from 3 to 1 and is left out.
        DB_ITEM_DATA[] gained = pp.UpdateItemDataEX(new[] { Item(1, 101, 8), Item(2, 201, 1), Item(3, 102, 4) });
        Assert.Equal(new[] { (101u, 3), (102u, 4) }, gained.Select(i => (i.ItemID, i.Num)));
        Assert.Equal(new[] { 8, 1, 4 }, pp.m_Items.Values.Select(i => i.Num));
        // Removing uid 2 takes its count from 1 to 0 but keeps the entry, and the unknown uid 99
        // changes nothing. A later update with the same uid replaces the count.
        pp.UpdateRemoveItemData(2);
        pp.UpdateRemoveItemData(99);
        Assert.Equal(new[] { 8, 0, 4 }, pp.m_Items.Values.Select(i => i.Num));
        pp.UpdateItemData(new[] { Item(2, 201, 6) });
        Assert.Equal(new[] { 8, 6, 4 }, pp.m_Items.Values.Select(i => i.Num));
    }

    [Fact]
    public void IsGetAward_RefusesTakenAwardsAndAnUntakenBeforeUnlessFast()
    {
        pp.SetLevel(10);
        pp.AddFriend(Friend("a", 1));
        // With nothing taken, award 2 is refused unless fast is set; with fast it returns true,
        // with the level 10 as the count.
        Assert.Equal((false, -1), Get(2));
        Assert.Equal((true, 10), Get(2, true));
        pp.GetAward(new[] { Taken(1, 3), Taken(3, 0) });
        // Award 1, taken three days ago, stays refused and the caller's 7 is left unchanged.
        Assert.Equal((false, 7), Get(1, true, 7));
        Assert.Equal((true, 10), Get(2));
        // Award 3, taken today, is refused even with fast; once its record is a day old, it is
        // granted with the friend count 1.
        Assert.Equal((false, -1), Get(3, true));
        pp.GetAward(new[] { Taken(3, 1) });
        Assert.Equal((true, 1), Get(3));
    }

    [Fact]
    public void IsGetAward_CountsLevelFriendsRecordsHeroesAndClearedMaps()
    {
        pp.SetLevel(4);
        // Award 1 needs level 5, so level 4 reports 4 and fails.
        Assert.Equal((false, 4), Get(1));
        pp.SetLevel(5);
        Assert.Equal((true, 5), Get(1));
        Assert.Equal((false, 0), Get(3));
        pp.AddFriend(Friend("a", 1));
        Assert.Equal((true, 1), Get(3));
        Assert.Equal((false, 0), Get(5));
        // The null record is skipped, and the second call replaces both record counts; awards 5
        // and 8 read record types 2 and 1.
        pp.UpdateAwardRecordData(new[] { Rec(2, 2), Rec(1, 2), null });
        Assert.Equal((false, 2), Get(5));
        Assert.Equal((false, 2), Get(8));
        pp.UpdateAwardRecordData(new[] { Rec(2, 1), Rec(1, 3) });
        Assert.Equal((true, 1), Get(5));
        Assert.Equal((true, 3), Get(8));
        // The uid 2 hero with template 7 and level 50 is not counted, so award 6 reports the
        // highest level among the other heroes: 9, then 10.
        pp.UpdateHero(new[] { Hero(1, 1, 9), Hero(2, 7, 50) });
        Assert.Equal((false, 9), Get(6));
        pp.UpdateHero(new[] { Hero(1, 1, 10) });
        Assert.Equal((true, 10), Get(6));
        // Award 7 reports 0 with map 1 loaded and 1 with map 2.
        pp.UpdateMapData(new[] { Map(1) });
        Assert.Equal((false, 0), Get(7));
        pp.UpdateMapData(new[] { Map(2) });
        Assert.Equal((true, 1), Get(7));
    }

    [Fact]
    public void CalAward_ShowsWhatIsOpenToday_FastGetAndBadgeCountCheckConditions()
    {
        pp.SetLevel(10);
        pp.AddFriend(Friend("a", 1));
        pp.UpdateAwardRecordData(new[] { Rec(2, 1), Rec(1, 3) });
        pp.UpdateHero(new[] { Hero(1, 1, 10) });
        pp.UpdateMapData(new[] { Map(2) });
        pp.GetAward(new[] { Taken(1, 3), Taken(3, 0), Taken(5, 1) });
        pp.GetActivityAward(new[] { new DB_ACTIVITYAWARD_DATA(), new DB_ACTIVITYAWARD_DATA() });
        pp.CalAward();
        // Awards 1 (taken three days ago) and 3 (taken today) are hidden, while 5, taken
        // yesterday, is shown.
        Assert.Equal(new uint[] { 2, 4, 5, 6, 7, 8 }, pp.m_GetAwards.Select(a => a.id));
        Assert.Equal(new uint[] { 2, 6, 7, 8 }, pp.FastGetAward());
        // The count is the two activity awards plus the four awards that FastGetAward lists.
        Assert.Equal(2 + 4, pp.GetAllAwardCount());
        // Replacing the taken list and the records brings award 3 back and drops awards 4 and 5.
        pp.GetAward(new[] { Taken(1, 3), Taken(3, 1) });
        pp.UpdateAwardRecordData(new[] { Rec(2, 2) });
        pp.CalAward();
        Assert.Equal(new uint[] { 2, 3, 6, 7, 8 }, pp.m_GetAwards.Select(a => a.id));
    }

    [Fact]
    public void HeroAndEquipAttr_GrowWithLevelPlusTheCapOfEachRankLeftBehind()
    {
        Assert.Equal(new[] { 620, 90, 60, 10 }, pp.GetHeroBaseAttr(Hero(1, 1, 10, 1)));
        Assert.Equal(new[] { 980, 180, 120, 40 }, pp.GetHeroBaseAttr(Hero(1, 1, 10, 2)));
        Assert.Equal(new[] { 3512, 813, 542, 251 }, pp.GetHeroBaseAttr(Hero(1, 1, 1, 6)));
        Assert.Equal(new[] { 28, 13, 0 }, pp.GetEquipAttr(Equip(1, 1002, 1, 10)));
        Assert.Equal(new[] { 196, 97, 0 }, pp.GetEquipAttr(Equip(1, 1002, 6, 0)));
    }

    [Theory]
    [InlineData(1u, 4490)]
    [InlineData(2u, 4298)]
    [InlineData(3u, 4836)]
    [InlineData(4u, 4399)]
    [InlineData(5u, 2920)]
    [InlineData(6u, 6105)]
    public void GetHerosTotalForce_WeighsHpByProfessionWithoutRankBonus(uint heroID, int force)
    {
        // Each profession template is checked at level 10, rank 2, against its expected force; the
        // party test below sums these same values.
        Assert.Equal(force, pp.GetHerosTotalForce(new() { Hero(1, heroID, 10, 2) }));
    }

    [Fact]
    public void HeroLookups_PartyTakesEachHeroOnce_LeaderAndExploreOnlyHeldHeroes()
    {
        pp.UpdateHero(new[] { Hero(1, 1, 10, 2, 1, 1), Hero(2, 5, 10, 2, 2), Hero(3, 6, 10, 2, 1, 2), Hero(4, 99, 10, 2, 1) });
        // Hero 1 lists party 1 twice but fills only one slot; slots 0 to 2 go to heroes 1, 3 and
        // 4, in that order.
        Assert.Equal(new[] { (0, 1L), (1, 3L), (2, 4L) }, pp.GetHerosByParty(1).Select(p => (p.Key, p.Value.lUniqueID)).OrderBy(p => p.Key));
        // Hero 4's template 99 adds nothing: party 1 sums templates 1 and 6, and party 2 sums
        // templates 5 and 6.
        Assert.Equal(4490 + 6105, pp.GetPartyHerosTotalForce(1));
        Assert.Equal(2920 + 6105, pp.GetPartyHerosTotalForce(2));
        pp.m_lLeader = 2;
        Assert.Same(pp.m_Heros[2], pp.GetLeader());
        pp.m_lLeader = 9;
        // An unknown leader uid returns null.
        Assert.Null(pp.GetLeader());
        // The result keeps the order of the given uids and skips uid 9, which is not held.
        Assert.Equal(new long[] { 2, 1 }, pp.GetExploreHeros(new long[] { 2, 9, 1 }).Select(h => h.lUniqueID));
    }

    [Fact]
    public void UpdateAndAddHero_ReplaceByUid_AddHeroReturnsBooksOnlyForNewTemplates()
    {
        pp.LoadHeroBook(new[] { DB_HEROBOOK_DATA.CreateHeroBook(1) });
        DB_HEROBOOK_DATA[] books = pp.AddHero(new[] { Hero(1, 1), Hero(2, 2), Hero(3, 2) });
        // Template 1 already has a book and the two new heroes share template 2, so one book comes
        // back, and it is the same object that is stored in the book list.
        Assert.Equal(new uint[] { 2 }, books.Select(b => b.hero));
        Assert.Same(books[0], pp.m_HeroBookList[2]);
        Assert.Empty(pp.AddHero(new[] { Hero(1, 1, 5) }));
        // UpdateHero skips the null, replaces uid 2 whole, and adds no book for its new template
        // 3.
        pp.UpdateHero(new[] { null, Hero(2, 3, 7) });
        Assert.Equal(new[] { (1L, 1u, 5), (2L, 3u, 7), (3L, 2u, 1) }, pp.m_Heros.Values.Select(h => (h.lUniqueID, h.heroID, h.level)));
        Assert.Equal(new uint[] { 1, 2 }, pp.m_HeroBookList.Keys);
    }

    [Fact]
    public void Equipment_WornAndLockedLeftOut_ExclusiveItemFitsOnlyItsHero()
    {
        DB_HERO_DATA wearer = Hero(10, 1);
        wearer.lEquipUID = 100;
        pp.UpdateHero(new[] { wearer, Hero(11, 7) });
        pp.UpdateEquip(new[] { Equip(100, 1001), Equip(101, 1002, flag: 0x80000000), Equip(102, 1003), null, Equip(103, 1004, flag: 0x7FFFFFFF) });
        // Worn 100 and locked 101 are left out and the null is skipped; 0x7FFFFFFF does not lock,
        // so only the top flag bit is tested.
        Assert.Equal(new long[] { 102, 103 }, pp.GetNoSetEquipS().Select(e => e.lUniqueID));
        Assert.True(pp.GetEquipLock(pp.m_Equips[101]));
        Assert.False(pp.GetEquipLock(pp.m_Equips[103]));
        Assert.Same(pp.m_Equips[100], pp.GetHeroSetEquip(wearer));
        // A hero wearing nothing gets an entry whose uid is 0, not null.
        Assert.Equal(0, pp.GetHeroSetEquip(pp.m_Heros[11]).lUniqueID);
        pp.UpdateEquip(new[] { Equip(102, 1003, 3) });
        Assert.Equal(30, pp.GetEquipMaxLevel(pp.m_Equips[102]));
        // Rank 3 allows level 30; a template missing from the table gives 0.
        Assert.Equal(0, pp.GetEquipMaxLevel(Equip(1, 9999, 3)));
        // Deleting an unknown uid is ignored.
        pp.DeleteEquip(new long[] { 101, 999 });
        Assert.Equal(new long[] { 100, 102, 103 }, pp.m_Equips.Keys);
        // 1013 fits template 1 only, while 1001 also fits template 7.
        Assert.True(pp.IsCanEquip(wearer, Equip(1, 1013)));
        Assert.False(pp.IsCanEquip(pp.m_Heros[11], Equip(1, 1013)));
        Assert.True(pp.IsCanEquip(pp.m_Heros[11], Equip(1, 1001)));
    }

    [Theory]
    [InlineData(1u, 1001u, 1002u)]
    [InlineData(2u, 1003u, 1004u)]
    [InlineData(3u, 1011u, 1012u)]
    [InlineData(4u, 1005u, 1006u)]
    [InlineData(5u, 1007u, 1008u)]
    [InlineData(6u, 1009u, 1010u)]
    public void IsCanEquip_EachProfessionTakesOnlyItsFormulaPair(uint heroID, uint a, uint b)
    {
        for (uint id = 1001; id <= 1012; id++)
        {
            // Across 1001 to 1012, exactly the two listed ids pass for each template.
            Assert.Equal(id == a || id == b, pp.IsCanEquip(Hero(1, heroID), Equip(1, id)));
        }
    }

    [Fact]
    public void Mail_NewestFirst_AwardListNeedsAnAttachmentUnder30DaysUntaken()
    {
        // Uid 1 is loaded twice and kept once.
        pp.LoadMail(new[] { Mail(1, 24, 5, 0), Mail(2, 31 * 24, 5, 0), Mail(3, 48, 0, 7, true), Mail(4, 40 * 24, 0, 0), Mail(5, 3, 0, 3), Mail(6, 120, 0, 0, true), Mail(1, 24, 5, 0) });
        // Mail comes back newest first by send time: 3 hours, 1 day, 2 days, 5 days, 31 days, 40
        // days.
        Assert.Equal(new long[] { 5, 1, 3, 6, 2, 4 }, pp.GetMail().Select(m => m.lUniqueID));
        // Mails 5 and 1 have an attachment, are untaken and are under 30 days old; mail 3 is taken
        // and mail 2 is too old.
        Assert.Equal(new long[] { 5, 1 }, pp.GetMailHaveAward().Select(m => m.lUniqueID));
        // The no-award list holds the mails with no attachment at all, so mails 3 and 2 appear in
        // neither list.
        Assert.Equal(new long[] { 6, 4 }, pp.GetMailNoAward().Select(m => m.lUniqueID));
    }

    [Fact]
    public void IsHaveNewTownData_SeesCollectsSpawnsAndExploresSinceTheLastVisit()
    {
        // The last visit is saved as text one hour ago, and events count only when they fall after
        // it.
        PlayerPrefs.SetString("LastEnterTownTime", Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss"));
        // Build 1 has building id 2 and is not counted; build 2 finished before the visit, and
        // build 3 lies in the future.
        pp.LoadBuild(new[] { Build(1, 2, -0.2), Build(2, 1, -2), Build(3, 1, 1) });
        Assert.False(pp.IsHaveNewTownData());
        // The second entry with lBID 2 replaces the first, and its time of 12 minutes ago falls
        // after the visit.
        pp.LoadBuild(new[] { Build(2, 1, -2), Build(2, 1, -0.2) });
        Assert.True(pp.IsHaveNewTownData());
        pp.LoadBuild(new DB_BUILD_DATA[0]);
        // A spawn 29 minutes ago is not enough, but one 31 minutes ago is.
        pp.m_DBTownData.lCreateMonsterDateTimes.Add(Now.AddMinutes(-29));
        Assert.False(pp.IsHaveNewTownData());
        pp.m_DBTownData.lCreateMonsterDateTimes.Add(Now.AddMinutes(-31));
        Assert.True(pp.IsHaveNewTownData());
        pp.m_DBTownData.lCreateMonsterDateTimes.Clear();
        // An explore that ended before the visit does not count, nor does one that has not ended;
        // one that ended 10 minutes ago does.
        pp.m_ExploreDataS[1] = new DB_EXPLORE_DATA { EndTime = Now.AddHours(-2) };
        pp.m_ExploreDataS[2] = new DB_EXPLORE_DATA { EndTime = Now.AddHours(1) };
        Assert.False(pp.IsHaveNewTownData());
        pp.m_ExploreDataS[3] = new DB_EXPLORE_DATA { EndTime = Now.AddMinutes(-10) };
        Assert.True(pp.IsHaveNewTownData());
    }

    [Fact]
    public void NewMarks_ItemGovernmentFriend_UseSlashWrappedSeenLists()
    {
        pp.UpdateItemData(new[] { Item(12, 101, 1) });
        Assert.True(pp.IsHaveNewItemData());
        // Seen lists match whole uids, so 112 does not mark uid 12 as seen.
        pp.SetTempData("Item", "112");
        Assert.True(pp.IsHaveNewItemData());
        pp.SetTempData("Item", "12");
        Assert.False(pp.IsHaveNewItemData());
        pp.LoadGovernment(new[] { new DB_GOVERNMENT_DATA { id = 3 } });
        Assert.True(pp.IsHaveNewGovernmentData());
        pp.SetTempData("Government", "3");
        Assert.False(pp.IsHaveNewGovernmentData());
        pp.AddFriend(Friend("a", 4));
        Assert.True(pp.IsHaveNewFriendData());
        pp.SetTempData("Friend", "4");
        Assert.False(pp.IsHaveNewFriendData());
        // A pending check request marks friends as new again.
        pp.AddCheckFriendList(new[] { Check("b", 1) });
        Assert.True(pp.IsHaveNewFriendData());
    }

    [Fact]
    public void NewMarks_HeroAndEquip_UnseenUpgradableOrAnUnseenWearablePair()
    {
        DB_HERO_DATA hero = Hero(7, 1, 5);
        pp.UpdateHero(new[] { hero });
        Assert.True(pp.IsHaveNewHeroData());
        pp.SetTempData("Hero", "7");
        Assert.False(pp.IsHaveNewHeroData());
        // Raising the seen hero to level 30 marks it again.
        hero.level = 30;
        Assert.True(pp.IsHaveNewHeroData());
        hero.level = 5;
        // Template 1003 does not fit hero template 1, so the unseen equipment leaves the hero mark
        // off.
        pp.UpdateEquip(new[] { Equip(8, 1003, 1, 3) });
        Assert.False(pp.IsHaveNewHeroData());
        Assert.True(pp.IsHaveNewEquipData());
        pp.SetTempData("Equip", "8");
        Assert.False(pp.IsHaveNewEquipData());
        // Levelling the seen equipment to 10 marks it again.
        pp.m_Equips[8].cLevel = 10;
        Assert.True(pp.IsHaveNewEquipData());
        // The unseen 1001 fits hero 7 and marks the hero until the pair 7-9 is saved as seen.
        pp.UpdateEquip(new[] { Equip(9, 1001) });
        Assert.True(pp.IsHaveNewHeroData());
        pp.SetTempData("HeroEquip", "7-9");
        Assert.False(pp.IsHaveNewHeroData());
    }

    [Fact]
    public void OrderLabels_FollowTheSavedOrderAndFallBackToDefault()
    {
        // With no saved keys both labels read Newest.
        Assert.Equal(("Newest", "Newest"), (pp.SetOrderLabel(), pp.SetFriendOrderLabel()));
        PlayerPrefs.SetInt("HeroOrder", 9);
        PlayerPrefs.SetInt("FriendOrder", 10);
        // FriendOrder drives both the friend label and the mate label; HeroOrder 8 falls back to
        // Default.
        Assert.Equal(("Login", "Favorite", "Favorite"), (pp.SetOrderLabel(), pp.SetFriendOrderLabel(), pp.SetMateOrderLabel()));
        PlayerPrefs.SetInt("HeroOrder", 8);
        PlayerPrefs.SetInt("FriendOrder", 3);
        Assert.Equal(("Default", "Level", "Level"), (pp.SetOrderLabel(), pp.SetFriendOrderLabel(), pp.SetMateOrderLabel()));
    }

    [Fact]
    public void Activities_OnlyActiveOnesCount_CombineLabelShowsBoostsOver100()
    {
        pp.LoadActivity(new[]
        {
            Act(1, AT.ACT_COMBINEPOINT, -2, -1, p0: 300),
            Act(2, AT.ACT_COMBINEPOINT, -1, 1, p0: 150, p1: 100, p2: 200),
            Act(5, AT.ACT_LOCKPOINT, -1, 1),
            Act(3, AT.ACT_LOCKPOINT, -1, 1, target: 12),
            Act(6, AT.ACT_LOCKPOINT, 1, 2),
            Act(7, AT.ACT_WORLDBOSS, 1, 2),
            Act(8, AT.ACT_WORLDBOSS, -1, 1),
        });
        // Activity 1 has ended. Activity 2 shows only the values other than 100, divided by 100:
        // 150 gives 1.5 and 200 gives 2.
        Assert.Equal(string.Format("Gold x{0}", 1.5f) + " " + string.Format("Drop x{0}", 2f), pp.GetCombineActivity());
        // Active lock activities 3 and 5 come back ordered by id; activity 6 has not started.
        Assert.Equal(new uint[] { 3, 5 }, pp.GetLimitedPointActivity().Select(a => a.id));
        Assert.Equal(8u, pp.GetWorldBoss().id);
        Assert.Equal("", pp.GetSellActivity());
        // Areas 11 and 12 pass while the lock activities are active, and area 13 does not.
        Assert.True(pp.IsActivityHeroLimitedPoint(_MAPAREADATA_.GetData(11)));
        Assert.True(pp.IsActivityHeroLimitedPoint(_MAPAREADATA_.GetData(12)));
        Assert.False(pp.IsActivityHeroLimitedPoint(_MAPAREADATA_.GetData(13)));
        // A new load replaces every activity. Only the value 300 differs from 100, so Exp x3 shows
        // alone; the IAB activity gives Sale, and the ended lock activity counts for nothing.
        pp.LoadActivity(new[] { Act(1, AT.ACT_COMBINEPOINT, -1, 1, p0: 100, p1: 300), Act(2, AT.ACT_IAB, -1, 1), Act(3, AT.ACT_LOCKPOINT, -2, -1, target: 12) });
        Assert.Equal(string.Format("Exp x{0}", 3f), pp.GetCombineActivity());
        Assert.Equal("Sale", pp.GetSellActivity());
        Assert.Null(pp.GetWorldBoss());
        Assert.Empty(pp.GetLimitedPointActivity());
        Assert.False(pp.IsActivityHeroLimitedPoint(_MAPAREADATA_.GetData(12)));
    }

    [Fact]
    public void MergingLoads_KeepTheNewerLimitPointAndTheBestActivityScore()
    {
        Func<uint, long, DB_LIMITPOINT_DATA> lim = (id, t) => new DB_LIMITPOINT_DATA { Vestiges_id = id, UpdataTime = t };
        Func<int, byte, M2C_ACTIVITYLOG_DATA> log = (act, score) => new M2C_ACTIVITYLOG_DATA { nActivityID = act, nBattleID = 2, cScore = score };
        pp.LoadLimitPointData(new[] { lim(1, 100), lim(2, 50) });
        // For each id the later UpdataTime wins: 100 stays for id 1, and 60 replaces 50 for id 2.
        pp.LoadLimitPointData(new[] { lim(1, 90), lim(2, 60) });
        Assert.Equal(new[] { (1u, 100L), (2u, 60L) }, pp.m_LimitPointData.Values.Select(l => (l.Vestiges_id, l.UpdataTime)).OrderBy(l => l.Item1));
        M2C_ACTIVITYLOG_DATA first = log(1, 5);
        pp.LoadActivityLogData(new[] { first });
        // Logs are keyed by activity times 0xffff plus battle. A repeated key merges into the
        // first object, keeping the highest score, 8.
        pp.LoadActivityLogData(new[] { log(1, 3), log(1, 8), log(2, 1) });
        Assert.Equal(new uint[] { 0xffff + 2, 2 * 0xffff + 2 }, pp.m_ActivityLogList.Keys);
        Assert.Same(first, pp.m_ActivityLogList[0xffff + 2]);
        Assert.Equal((byte)8, first.cScore);
        pp.LoadPointRecords(new[] { new DB_POINT_RECORD { point = 1 }, new DB_POINT_RECORD { point = 2 } });
        // Point records are replaced, not merged.
        pp.LoadPointRecords(new[] { new DB_POINT_RECORD { point = 3 } });
        Assert.Equal(new uint[] { 3 }, pp.m_PointRecords.Keys);
    }

    [Fact]
    public void IsCanDraw_NeedsFriendPointsOrPaidAndFreePointsTogether()
    {
        pp.m_iFriendPoint = 199;
        pp.SetPoints(100);
        pp.SetFreePoints(199);
        // 100 paid with 199 free is refused, and with 200 free it is accepted; the true argument
        // checks friend points, and false checks the paid-and-free path.
        Assert.False(pp.IsCanDraw());
        pp.SetFreePoints(200);
        Assert.Equal((true, false, true), (pp.IsCanDraw(), pp.IsCanDraw(true), pp.IsCanDraw(false)));
        pp.SetFreePoints(0);
        pp.m_iFriendPoint = 200;
        // 200 friend points allow a friend draw with no free points.
        Assert.Equal((true, true, false), (pp.IsCanDraw(), pp.IsCanDraw(true), pp.IsCanDraw(false)));
    }

    [Fact]
    public void AddStringPoint_PutsACommaBeforeEachGroupOfThreeDigits()
    {
        Assert.Equal("123", pp.AddStringPoint("123"));
        Assert.Equal("1,234,567", pp.AddStringPoint("1234567"));
    }

    [Fact]
    public void TimeGates_MomoHeadUnderFourHoursLeft_ClicksRefusedWithinTheDelay()
    {
        pp.m_MomoHead = Now.Ticks - 1;
        // True when the time has passed or is less than four hours ahead; 4.1 hours ahead is
        // refused.
        Assert.True(pp.ChickMomoHeadTime());
        pp.m_MomoHead = Now.AddHours(3.9).Ticks;
        Assert.True(pp.ChickMomoHeadTime());
        pp.m_MomoHead = Now.AddHours(4.1).Ticks;
        Assert.False(pp.ChickMomoHeadTime());
        // A click with 5 sets the next allowed time between 4 and 5 seconds ahead of the local
        // clock, so an immediate second click is refused.
        Assert.True(pp.CanClickBtn(5));
        Assert.False(pp.CanClickBtn());
        Assert.InRange(pp.m_ClickBtnTick - DateTime.Now.Ticks, 40000000L, 50000000L);
        // Moving the tick into the past allows a click again.
        pp.m_ClickBtnTick = DateTime.Now.Ticks - 1;
        Assert.True(pp.CanClickBtn());
    }
}
