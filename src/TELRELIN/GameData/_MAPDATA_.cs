/*
 * Map rows from Data/MAPDATA, each holding only its id.
 */
namespace TELRELIN.GameData
{
    public class _MAPDATA_ : _GAMEDATA_<uint, _MAPDATA_>
    {
        public uint id;
    }
}
