/*
 * Declares the tutorial flags as single bits of a long, so several combine with bitwise OR into
 * one mask and each is tested with AND.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_SendTutorFlag
    {
        // Bits of the tutorial mask; the first group ends at 0x100, the bit the later group needs.
        public enum TUTOR_FLAG : long
        {
            LOAD = 0x1,
            TO_TOWN = 0x2,
            HERO_UPGRADE = 0x4,
            CREATE_NOVICE_GUILD = 0x8,
            REACTIVE = 0x10,
            ANTAGONIZE = 0x20,
            ENTER_SOLOMAINTASK = 0x40,
            UPGRADE_BUILD = 0x80,
            BEGINBATTLE = 0x100,
            /// <summary>
            /// Bits 0x200 through 0x800 belong to no member, so this group starts four places above
            /// BEGINBATTLE.
            /// </summary>
            ENTER_HEROF = 0x1000,
            ENTER_HEROEQUIP = 0x2000,
            ENTER_TOWER = 0x4000,
            ENTER_BATTLE = 0x8000,
            ENTER_SOLOHEROFORMATION = 0x10000,
            ENTER_ARENABATTLEFORMATION = 0x20000,
            ENTER_GYMSTORY = 0x40000,
            ENTER_STAGESELECT = 0x80000,
            ENTER_EVOLUTIONCORRIDORFORMATION = 0x100000,
            ENTER_WORLDBOSSFORMATION = 0x200000,
            ENTER_WORLDBOSS = 0x400000,
            ENTER_EQUIP = 0x800000,
            ENTER_EXPLORE = 0x1000000,
            ENTER_GYM = 0x2000000,
            ENTER_STRENGTHEN = 0x4000000,
            ENTER_EXPLORERESULT = 0x8000000,
            ENTER_EVOLUTIONCORRIDOR = 0x10000000,
        }
    }
}
