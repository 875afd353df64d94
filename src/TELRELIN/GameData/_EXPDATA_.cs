using System;

namespace TELRELIN.GameData
{
    /// <summary>
    /// A row is one level with a column per curve; g_PlayerExp and the others each read one
    /// column of the whole table.
    /// </summary>
    public class _EXPDATA_ : _GAMEDATA_<uint, _EXPDATA_>
    {
        public static readonly _EXPDATA_ g_PlayerExp = new _EXPDATA_(row => row.PlayerExp);
        public static readonly _EXPDATA_ g_EnergyLimit = new _EXPDATA_(row => row.EnergyLimit);
        public static readonly _EXPDATA_ g_HeroLimit = new _EXPDATA_(row => row.HeroLimit);
        public static readonly _EXPDATA_ g_EquipLimit = new _EXPDATA_(row => row.EquipLimit);
        public static readonly _EXPDATA_ g_FriendLimit = new _EXPDATA_(row => row.FriendLimit);

        public uint level;
        public long PlayerExp;
        public long EnergyLimit;
        public long HeroLimit;
        public long EquipLimit;
        public long FriendLimit;

        private Func<_EXPDATA_, long> m_Column;

        public _EXPDATA_()
        {
        }

        private _EXPDATA_(Func<_EXPDATA_, long> column)
        {
            m_Column = column;
        }

        /// <summary>
        /// The curve's value at a level: past the last level the last value, below the first
        /// level the first value, and 0 while the table is empty.
        /// </summary>
        public long GetExp(int level)
        {
            _EXPDATA_ found = null;
            for (int i = 0; GetByIndex(i) != null; i++)
            {
                _EXPDATA_ row = GetByIndex(i);
                if (found == null || row.level <= level)
                {
                    found = row;
                }
            }
            return found == null ? 0L : m_Column(found);
        }

        public long GetMaxExp()
        {
            return GetExp(GetMaxLevel());
        }

        public int GetMaxLevel()
        {
            int max = 0;
            for (int i = 0; GetByIndex(i) != null; i++)
            {
                max = Math.Max(max, (int)GetByIndex(i).level);
            }
            return max;
        }

        /// <summary>
        /// The highest level whose value is at most exp, or the first level when none is.
        /// </summary>
        public int FindLevel(long exp)
        {
            int found = 0;
            for (int i = 0; GetByIndex(i) != null; i++)
            {
                _EXPDATA_ row = GetByIndex(i);
                if (found == 0 || m_Column(row) <= exp)
                {
                    found = (int)row.level;
                }
            }
            return found;
        }
    }
}
