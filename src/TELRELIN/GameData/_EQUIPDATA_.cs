/*
 * Equipment rows from Data/EQUIPDATA, keyed by uint; blank numeric cells read 0 and blank text
 * cells read empty.
 */
namespace TELRELIN.GameData
{
    public class _EQUIPDATA_ : _GAMEDATA_<uint, _EQUIPDATA_>
    {
        public byte cGrowUpFormula;
        public uint uExclusiveHero;
        public int nATK;
        public int nDEF;
        public float fATKRate;
        public float fDEFRate;
        public string pFaceAtlas;
        public string pSprite;
    }
}
