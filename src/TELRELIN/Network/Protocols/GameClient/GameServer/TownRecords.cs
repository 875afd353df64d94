/*
 * Declares small records for exploration, buildings, town, maps and point limits;
 * DB_EXPLOREMAP_DATA tells whether its exploration has ended by comparing EndTime with a given
 * time.
 */
using System;
using System.Collections.Generic;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_EXPLOREMAP_DATA
    {
        public uint ExploreID;
        public DateTime EndTime;

        public bool IsExploreEnd(DateTime now)
        {
            // The test is inclusive: at exactly EndTime the exploration counts as ended.
            return EndTime <= now;
        }
    }

    public class DB_EXPLORE_DATA
    {
        public DateTime EndTime;
    }

    public class DB_BUILD_DATA
    {
        public long lBID;
        public uint uBuildID;
        public long lGetTime;
    }

    public class DB_TOWN_DATA
    {
        /// <summary>
        /// The list starts empty rather than null, so callers can add times at once.
        /// </summary>
        public List<DateTime> lCreateMonsterDateTimes = new List<DateTime>();
    }

    public class DB_MAP_DATA
    {
        public long lUID;
        public uint uMapXID;
    }

    public class DB_GOVERNMENT_DATA
    {
        public long id;
    }

    public class DB_LIMITPOINT_DATA
    {
        public uint Vestiges_id;
        public long UpdataTime;
    }

    public class DB_POINT_RECORD
    {
        public uint point;
    }
}
