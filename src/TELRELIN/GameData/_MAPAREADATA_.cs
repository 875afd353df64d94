/*
 * Map area rows; aNeedHero reads a comma list, empty when blank.
 */
namespace TELRELIN.GameData
{
    public class _MAPAREADATA_ : _GAMEDATA_<uint, _MAPAREADATA_>
    {
        public uint id;
        public uint[] aNeedHero;
    }
}
