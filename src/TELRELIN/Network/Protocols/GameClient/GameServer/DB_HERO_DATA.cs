/*
 * Carries one hero's state; its level limit is 20 plus 10 per rank, so rank 3 gives 50.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_HERO_DATA
    {
        public long lUniqueID;
        public uint heroID;
        public int level;
        public byte rank;
        public int nExceed;
        public int nFeeling;
        public long lEquipUID;
        public int[] acParty;

        public int GetLevelLimit()
        {
            return 20 + 10 * rank;
        }
    }
}
