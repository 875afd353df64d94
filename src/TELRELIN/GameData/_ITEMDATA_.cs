namespace TELRELIN.GameData
{
    public class _ITEMDATA_ : _GAMEDATA_<uint, _ITEMDATA_>
    {
        // Fragment types, counted apart from the other items (see PlayerParams.IsItemFull).
        public enum ITEMTYPE
        {
            SKILLFRAG = 30,
            COLLECTCONST = 31,
            TOWERDROP = 32,
        }

        public uint id;
        public byte cType;
        public uint Stack;
    }
}
