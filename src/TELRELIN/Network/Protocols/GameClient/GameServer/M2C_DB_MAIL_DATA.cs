/*
 * Carries one mail with its send time and two int arrays; IsGetAward only reports the bGetAward
 * flag.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DB_MAIL_DATA
    {
        public long lUniqueID;
        public DateTime SendTime;
        public int[] get1;
        public int[] get2;
        public bool bGetAward;

        public bool IsGetAward()
        {
            return bGetAward;
        }
    }
}
