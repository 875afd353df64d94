/*
 * Price rows; nParam reads one cell's comma list of integers.
 */
namespace TELRELIN.GameData
{
    public class _PRICEDATA_ : _GAMEDATA_<uint, _PRICEDATA_>
    {
        public int Reputation;
        public int Point;
        public int[] nParam;
    }
}
