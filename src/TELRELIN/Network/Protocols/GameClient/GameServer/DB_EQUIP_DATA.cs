/*
 * Carries one piece of equipment whose level limit is ten per rank, so rank 3 gives 30.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_EQUIP_DATA
    {
        public long lUniqueID;
        public uint uEquipID;
        public byte cRank;
        public byte cLevel;
        public uint flag;

        public int GetLevelLimit()
        {
            return 10 * cRank;
        }
    }
}
