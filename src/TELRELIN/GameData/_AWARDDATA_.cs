/*
 * Rows of the award table, loaded by TableLoader from Data/AWARDDATA and looked up by a uint key
 * read from the first column.
 */
namespace TELRELIN.GameData
{
    public class _AWARDDATA_ : _GAMEDATA_<uint, _AWARDDATA_>
    {
        /// <summary>
        /// Enum cells are read by Enum.Parse ignoring case, so a cell may hold a member's name,
        /// such as step, or its number.
        /// </summary>
        public enum AwardType
        {
            STEP = 1,
            ONETIME = 2,
        }

        // A member's value is the DB_AWARD_RECORD type that counts its progress, where one exists.
        public enum AwardFinType
        {
            ACT_LV = 1,
            GIFTCODE = 2,
            FIRST_RECHARGE = 3,
            FRIEND_NUM = 4,
            PLAYER_LV = 5,
            TOTAL_RECHARGE = 6,
            COIN_LIMIT = 7,
            PASSSSTHE_STAGE = 8,
            MATE_IN_TEAM = 9,
            REACH_TOWER = 10,
            REACH_GUILD_FAME = 11,
            CHALLENGE = 12,
            REACH_ARENA_RANK = 13,
            TUTOR_BE_TRAIN = 14,
            TUTOR_BE_BROTHER = 15,
            HERO_RANK_COUNT = 16,
            ACC_LV = 17,
            LOGIN_DAYS_CURR = 18,
            FIRST_RESIDEDAY = 19,
            FIRST_RESIDECOUNT = 20,
            RESIDEPEOPLE = 21,
            FIRST_ATTACKNUM = 22,
            FIRST_ATTACKCOUNT = 23,
            ATTACKPEOPLE = 24,
            FIRST_GYM = 25,
            GYM_SHINING = 26,
            WINONSTAGE = 27,
            HERO_LV = 28,
            /// <summary>
            /// The numbering skips 29 here and 42 below; Enum.Parse still accepts those numbers,
            /// giving values that match no member.
            /// </summary>
            FIRST_ATTACKWIN = 30,
            ATTACKWIN = 31,
            UPGRADE_BUILD = 32,
            HERORANK = 33,
            PROFESSION = 34,
            GETHERO = 35,
            USEHERO = 36,
            SENDFLOWER = 37,
            CHICFLOWER = 38,
            FIRSTGIVENROSE = 39,
            GIVENROSE = 40,
            FIRSTCHICROSE = 41,
            COLLECT_EQUIP = 43,
            GOLD_RANK = 44,
            TOWER_RANK = 45,
            ARENA_RANK = 46,
            GUILD_RANK = 47,
        }

        /// <summary>
        /// Filled only when the header names an id column; the lookup key itself always comes from
        /// the first column, whatever that column is named.
        /// </summary>
        public uint id;
        public AwardFinType FinType;
        public AwardType Type;
        public int Finval;
        public uint Finterm;
        public uint Before;
    }
}
