/*
 * Carries a count of one item id and looks that id up through _ITEMDATA_.GetData on every read of
 * ItemData.
 */
using TELRELIN.GameData;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_ITEM_DATA
    {
        public long lUniqueID;
        public long PlayerID;
        public uint ItemID;
        public int Num;
        public byte cFlag;

        public _ITEMDATA_ ItemData
        {
            get { return _ITEMDATA_.GetData(ItemID); }
        }

        /// <summary>
        /// PlayerID and cFlag keep their defaults of 0.
        /// </summary>
        public static DB_ITEM_DATA CreateItem(uint itemID, int num, long uid)
        {
            DB_ITEM_DATA item = new DB_ITEM_DATA();
            item.ItemID = itemID;
            item.Num = num;
            item.lUniqueID = uid;
            return item;
        }
    }
}
