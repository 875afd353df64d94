/*
 * Data holders for award and activity records: public fields only, with no methods or checks of
 * their own.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DB_AWARD_DATA
    {
        public uint uAwardID;
        public DateTime lFinishTime;
    }

    public class DB_AWARD_RECORD
    {
        /// <summary>
        /// Holds an AwardFinType value as a byte, naming what Count counts.
        /// </summary>
        public byte AwardType;
        public int Count;
    }

    public class DB_ACTIVITYAWARD_DATA
    {
        public uint lUniqueID;
    }

    public class M2C_ACTIVITYLOG_DATA
    {
        public int nActivityID;
        public int nBattleID;
        public byte cScore;
    }
}
