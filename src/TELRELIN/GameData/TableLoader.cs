using System;

namespace TELRELIN.GameData
{
    public static class TableLoader
    {
        /// <summary>
        /// Loads every table. readText takes a resource path such as "Data/HERODATA" and returns
        /// that file's text.
        /// </summary>
        public static void LoadAll(Func<string, string> readText)
        {
            _HERODATA_.Load(readText("Data/HERODATA"));
            _EQUIPDATA_.Load(readText("Data/EQUIPDATA"));
            _ITEMDATA_.Load(readText("Data/ITEMDATA"));
            _STRINGDATA_.Load(readText("Data/STRINGDATA"));
            _GAMEVAL_.Load(readText("Data/GAMEVAL"));
            _PRICEDATA_.Load(readText("Data/PRICEDATA"));
            _MAPDATA_.Load(readText("Data/MAPDATA"));
            _MAPAREADATA_.Load(readText("Data/MAPAREADATA"));
            _BUILD_.Load(readText("Data/BUILD"));
            _AWARDDATA_.Load(readText("Data/AWARDDATA"));
            _EXPDATA_.Load(readText("Data/EXPDATA"));
        }
    }
}
