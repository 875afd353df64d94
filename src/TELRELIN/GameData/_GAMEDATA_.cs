using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace TELRELIN.GameData
{
    /// <summary>
    /// One game table: rows of V keyed by K, kept in the order of the file they were loaded from.
    /// </summary>
    public class _GAMEDATA_<K, V> where V : new()
    {
        private static Dictionary<K, V> s_Rows = new Dictionary<K, V>();
        private static List<V> s_Order = new List<V>();

        public static V GetData(K key)
        {
            V row;
            if (key != null && s_Rows.TryGetValue(key, out row))
            {
                return row;
            }
            return default(V);
        }

        public static V GetByIndex(int i)
        {
            if (i < 0 || i >= s_Order.Count)
            {
                return default(V);
            }
            return s_Order[i];
        }

        /// <summary>
        /// Replaces the rows with those of a tab-separated table. The first line names the fields,
        /// the first column is the key, and an array cell is a comma list. Columns that name no
        /// public field of V are skipped; a missing or empty cell gives 0, "" or an empty array.
        /// </summary>
        public static void Load(string text)
        {
            Dictionary<K, V> rows = new Dictionary<K, V>();
            List<V> order = new List<V>();
            string[] lines = (text ?? string.Empty).Split('\n');
            FieldInfo[] fields = null;
            foreach (string raw in lines)
            {
                string line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                string[] cells = line.Split('\t');
                if (fields == null)
                {
                    fields = new FieldInfo[cells.Length];
                    for (int i = 0; i < cells.Length; i++)
                    {
                        fields[i] = typeof(V).GetField(cells[i].Trim(), BindingFlags.Public | BindingFlags.Instance);
                    }
                    continue;
                }
                V row = new V();
                for (int i = 0; i < fields.Length; i++)
                {
                    if (fields[i] != null)
                    {
                        string cell = i < cells.Length ? cells[i] : string.Empty;
                        fields[i].SetValue(row, ParseValue(cell, fields[i].FieldType));
                    }
                }
                K key = (K)ParseValue(cells[0], typeof(K));
                if (rows.ContainsKey(key))
                {
                    throw new FormatException(typeof(V).Name + ": key " + key + " appears twice");
                }
                rows.Add(key, row);
                order.Add(row);
            }
            s_Rows = rows;
            s_Order = order;
        }

        private static object ParseValue(string cell, Type type)
        {
            string text = cell.Trim();
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                string[] parts = text.Length == 0 ? new string[0] : text.Split(',');
                Array array = Array.CreateInstance(element, parts.Length);
                for (int i = 0; i < parts.Length; i++)
                {
                    array.SetValue(ParseValue(parts[i], element), i);
                }
                return array;
            }
            if (type == typeof(string))
            {
                return text;
            }
            if (text.Length == 0)
            {
                return Activator.CreateInstance(type);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
