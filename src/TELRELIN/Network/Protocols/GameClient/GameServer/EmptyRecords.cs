/*
 * Declares empty classes named after requests, replies and stored records; M2C_SelfData uses some
 * of them as field and array types, which then hold only references.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    // Records the client only holds or passes on; none of their fields are read here.
    public class C2M_ChangeMapJoinBattle
    {
    }

    public class C2M_ChangeMapPVPBattle
    {
    }

    public class M2C_GetPVPRank
    {
    }

    public class DB_COLLECT_EQUIP_DATA
    {
    }

    public class DB_ENCOUNTERBATTLE_DATA
    {
    }

    public class DB_EVENTBOOK_DATA
    {
    }

    public class DB_GYM_DATA
    {
    }

    public class DB_IAB_DATA
    {
    }

    public class DB_IABLIMIT_DATA
    {
    }

    public class DB_RANK_DATA
    {
    }

    public class DB_SHOP_DATA
    {
    }

    public class DB_TECH_DATA
    {
    }

    public class DB_TOWER_DATA
    {
    }

    public class DB_WORLDBOSS_DATA
    {
    }

    public class DB_WORLD_MONSTER_BOSS_DATA
    {
    }
}
