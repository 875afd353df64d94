/*
 * Holds the player's own data as one record: account fields and counters, nested resources, and
 * lists of friends, friend checks, mail, explore maps and other records. M2C_UpdatePoint carries
 * the same four point totals as int, where M2C_SelfData keeps them as long.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_SelfData
    {
        public long login_id;
        public string pName;
        public long lPoints;
        public long lFreePoints;
        public long lTotalPoints;
        public long lTotalFreePoints;
        public long lTutorFlag;
        public int iHeroExpand;
        public int iEquipExpand;
        public int FriendLimitEx;
        public string pInviteId;
        public uint nChatPicXid;
        public long lFriendNumber;
        public long lLeader;
        public string pIntro;
        public int nLastUseParty;
        public string sBattleUID;
        public long lLoginTime;
        public DB_WORLDBOSS_DATA WorldBoss;
        public DB_WORLDBOSS_DATA ActivityWorldBoss;
        public DB_ENCOUNTERBATTLE_DATA EncounterBattle;
        public M2C_Resources ResourcesData;
        public M2C_DB_FRIEND_DATA[] FriendList;
        /// <summary>
        /// Both friend-check lists use the same record type, M2C_DB_CHECKFRIEND_DATA.
        /// </summary>
        public M2C_DB_CHECKFRIEND_DATA[] CheckCFriendList;
        public M2C_DB_CHECKFRIEND_DATA[] CheckAddFriendList;
        public M2C_DB_MAIL_DATA[] MailData;
        public DB_EXPLOREMAP_DATA[] ExploreMaps;
        public DB_IAB_DATA[] IabDataList;
    }

    public class M2C_Resources
    {
        public int level;
        public long exp;
        public int iFriendPoint;
        public long money;
        public long reputation;
        public int ap;
        public long lastaptime;
    }

    public class M2C_UpdatePoint
    {
        /// <summary>
        /// These are int, so a total above int.MaxValue fits in M2C_SelfData's long fields but not
        /// here.
        /// </summary>
        public int iPoint;
        public int iTotalPoint;
        public int iFreePoint;
        public int iTotalFreePoint;
    }
}
