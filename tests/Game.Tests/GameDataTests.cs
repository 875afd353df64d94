/*
 * Tests PlayerParams against the game data tables, which are loaded again for each test. The tests
 * cover the award scan, the level and AP worked out from experience, the level caps per rank for
 * heroes and equipment, and the tutorial flag lookups.
 */
using System.Linq;
using TELRELIN.Data;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;
using Flag = TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SendTutorFlag.TUTOR_FLAG;

public class GameDataTests
{
    private readonly PlayerParams pp;

    /// <summary>
    /// Loads the tables, clears PlayerPrefs and makes a new PlayerParams, so no saved or static
    /// state carries over from the test before.
    /// </summary>
    public GameDataTests()
    {
        GData.dataLoadManager = new DataLoadManager();
        GData.dataLoadManager.LoadGameData();
        UnityEngine.PlayerPrefs.DeleteAll();
        pp = GData.PlayerParams = new PlayerParams();
    }

    /// <summary>
    /// Returns the pair (can exceed, can upgrade) for hero 1 at the given rank, level and exceed
    /// count.
    /// </summary>
    private (bool, bool) HeroAt(byte rank, int level, int exceed)
    {
        DB_HERO_DATA h = new DB_HERO_DATA { heroID = 1, rank = rank, level = level, nExceed = exceed };
        return (pp.IsHeroCanExceed(h), pp.IsHeroCanUpgrade(h));
    }

    private bool EquipUp(byte rank, byte level)
    {
        return pp.IsEquipCanUpgrade(new DB_EQUIP_DATA { uEquipID = 1001, cRank = rank, cLevel = level });
    }

    [Fact]
    public void AwardTable_LoadsFromItsFile_CalAwardScansToTheLastRowAndStops()
    {
        pp.CalAward();
        // The award scan picks IDs 1, 3, 6, 7 and 8. Index 7 holds the last row, with ID 8, and
        // index 8 gives null.
        Assert.Equal(new uint[] { 1, 3, 6, 7, 8 }, pp.m_GetAwards.Select(a => a.id));
        Assert.Equal(8u, _AWARDDATA_.GetByIndex(7).id);
        Assert.Null(_AWARDDATA_.GetByIndex(8));
    }

    [Fact]
    public void ExpTable_FindLevelLandsOnALevelsExactExperience_HeroLimitAddsFivePerExpansion()
    {
        pp.SetLevel(1);
        pp.m_lLastAPTime = GData.ServerTime.Ticks;
        // From level 1, 250 experience lands exactly on level 3's lower bound of 250, and the next
        // bound is 450.
        pp.AddExp(250);
        Assert.Equal((3, 34), (pp.m_iLevel, pp.m_AP));
        Assert.Equal((250L, 450L), (pp.m_lExpLowerBoundary, pp.m_lExpHigherBoundary));
        // Taking 1 away leaves 249, which drops the level to 2 while AP stays at 34.
        pp.AddExp(-1);
        Assert.Equal((2, 34), (pp.m_iLevel, pp.m_AP));
        // 249 plus 451 makes 700, which is level 5 with AP 38.
        pp.AddExp(451);
        Assert.Equal((5, 38), (pp.m_iLevel, pp.m_AP));
        // The limit is 28 plus 5 for each expansion, so 2 expansions give 38.
        pp.m_nHeroExpand = 2;
        Assert.Equal(28 + 10, pp.GetHeroLimit());
    }

    [Fact]
    public void RecordLevelLimits_HeroCapIs20Plus10PerRank_EquipCapIs10PerRank()
    {
        // The hero cap is 20 plus 10 per rank, so rank 1 caps at level 30. At level 30 with exceed
        // 3 both checks pass, and at level 29 neither does.
        Assert.Equal((true, true), HeroAt(1, 30, 3));
        Assert.Equal((false, false), HeroAt(1, 29, 0));
        // At rank 2, level 40 is the cap, but exceed 4 stops exceeding while upgrading is still
        // allowed. At rank 6, level 80, the hero can exceed but not upgrade.
        Assert.Equal((false, true), HeroAt(2, 40, 4));
        Assert.Equal((true, false), HeroAt(6, 80, 0));
        // The equipment cap is 10 per rank, so rank 1 needs level 10, and rank 5 at level 50 still
        // cannot upgrade.
        Assert.True(EquipUp(1, 10));
        Assert.False(EquipUp(1, 9));
        Assert.True(EquipUp(3, 30));
        Assert.False(EquipUp(5, 50));
    }

    [Fact]
    public void CheckTutorFlag_AnswersUnsetFlags_LaterGroupWaitsForBit0x100()
    {
        // With no flags set, the early flags answer their codes and the later group answers 0.
        Assert.Equal(1u, pp.CheckTutorFlag(Flag.LOAD));
        Assert.Equal(9u, pp.CheckTutorFlag(Flag.BEGINBATTLE));
        Assert.Equal(0u, pp.CheckTutorFlag(Flag.ENTER_HEROF));
        Assert.Equal(0u, pp.CheckTutorFlag((Flag)0x20000000L));
        // Bit 0x1 marks LOAD done, and bit 0x100 opens the later group, whose flags answer codes
        // from 0x2711 upward. Even a flag value that is not one of the named flags answers 0x2722.
        pp.m_lTutorFlag = 0x100 | 0x1;
        Assert.Equal(0u, pp.CheckTutorFlag(Flag.LOAD));
        Assert.Equal(0u, pp.CheckTutorFlag(Flag.BEGINBATTLE));
        Assert.Equal(2u, pp.CheckTutorFlag(Flag.TO_TOWN));
        Assert.Equal(0x2711u, pp.CheckTutorFlag(Flag.ENTER_HEROF));
        Assert.Equal(0x271du, pp.CheckTutorFlag(Flag.ENTER_EXPLORE));
        Assert.Equal(0x2721u, pp.CheckTutorFlag(Flag.ENTER_EVOLUTIONCORRIDOR));
        Assert.Equal(0x2722u, pp.CheckTutorFlag((Flag)0x20000000L));
        // Setting bit 0x1000 marks ENTER_HEROF as done, so it answers 0.
        pp.m_lTutorFlag |= 0x1000;
        Assert.Equal(0u, pp.CheckTutorFlag(Flag.ENTER_HEROF));
    }
}
