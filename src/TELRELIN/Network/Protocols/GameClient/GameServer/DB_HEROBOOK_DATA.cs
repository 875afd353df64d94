/*
 * Records one hero id; CreateHeroBook builds the record with only that field set.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_HEROBOOK_DATA
    {
        public uint hero;

        public static DB_HEROBOOK_DATA CreateHeroBook(uint heroID)
        {
            DB_HEROBOOK_DATA book = new DB_HEROBOOK_DATA();
            book.hero = heroID;
            return book;
        }
    }
}
