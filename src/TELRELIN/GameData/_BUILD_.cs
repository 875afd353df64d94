/*
 * Building rows from Data/BUILD, keyed by the first column.
 */
namespace TELRELIN.GameData
{
    public class _BUILD_ : _GAMEDATA_<uint, _BUILD_>
    {
        public byte cBuildOpen;
    }
}
