/*
 * Rows of Data/GAMEVAL, each five integers, keyed by the first column.
 */
namespace TELRELIN.GameData
{
    public class _GAMEVAL_ : _GAMEDATA_<uint, _GAMEVAL_>
    {
        public int Val1;
        public int Val2;
        public int Val3;
        public int Val4;
        public int Val5;
    }
}
