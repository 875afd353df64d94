/*
 * Carries one activity record: a type code, a target, six int parameters and a time window that
 * IsActive checks.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_ACTIVITY_DATA
    {
        public enum ACTIVITY_TYPE
        {
            ACT_COMBINEPOINT = 1,
            ACT_IAB = 2,
            ACT_LOCKPOINT = 3,
            ACT_WORLDBOSS = 4,
        }

        public uint id;
        public int type;
        public uint target;
        public int param0;
        public int param1;
        public int param2;
        public int param3;
        public int param4;
        public int param5;
        public DateTime StartTime;
        public DateTime EndTime;

        public bool IsActive(DateTime now)
        {
            // The window is half-open, so StartTime counts as active and EndTime does not.
            return StartTime <= now && now < EndTime;
        }
    }
}
