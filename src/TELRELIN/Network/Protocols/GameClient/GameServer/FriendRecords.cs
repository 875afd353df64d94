/*
 * Two friend records, each pairing a string id with a long unique id.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DB_FRIEND_DATA
    {
        public string pFriendID;
        public long lUniqueID;
    }

    public class M2C_DB_CHECKFRIEND_DATA
    {
        public string InviteID;
        public long lUniqueID;
    }
}
