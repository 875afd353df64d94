/*
 * Text rows from Data/STRINGDATA; GetString gives the row's pString, or an empty string when no
 * row has that id.
 */
namespace TELRELIN.GameData
{
    public class _STRINGDATA_ : _GAMEDATA_<uint, _STRINGDATA_>
    {
        public string pString;

        public static string GetString(uint id)
        {
            _STRINGDATA_ data = GetData(id);
            if (data == null)
            {
                return string.Empty;
            }
            return data.pString;
        }
    }
}
