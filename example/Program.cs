// The start command. It plays the parts that are not here: the game server's, which sends the
// player's records (read from a JSON file), and the Unity player's, which runs the start script
// and the frames. Commands come from standard input, one a line; the screen is printed after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class PlayerFile
{
    public M2C_SelfData self;
    public DB_HERO_DATA[] heroes;
    public DB_EQUIP_DATA[] equips;
    public DB_ITEM_DATA[] items;
}

public static class Program
{
    private static readonly List<GameObject> s_Tappable = new List<GameObject>();

    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: example PLAYER.json < commands");
            return 2;
        }
        PlayerFile player = JsonSerializer.Deserialize<PlayerFile>(File.ReadAllText(args[0]), new JsonSerializerOptions { IncludeFields = true });

        // Unity's part: the start script on a new object wakes up at once and starts on the first
        // frame; the server's records come in between, as the game's reply handlers hand them on.
        new GameObject("GameMain").AddComponent<GameMainObject>();
        GData.PlayerParams.LoadSelfData(player.self);
        GData.PlayerParams.UpdateHero(player.heroes);
        GData.PlayerParams.UpdateEquip(player.equips);
        GData.PlayerParams.UpdateItemData(player.items);
        EngineLoop.RunSeconds(1);
        PrintScreen();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine("> " + line.Trim());
            int number;
            float seconds;
            uint equipID;
            byte rank;
            switch (words[0])
            {
                case "quit":
                    return 0;
                case "tap":
                    if (words.Length != 2 || !int.TryParse(words[1], out number) || number < 1 || number > s_Tappable.Count)
                    {
                        Console.WriteLine("tap takes a number from 1 to " + s_Tappable.Count);
                        continue;
                    }
                    EngineLoop.Tap(s_Tappable[number - 1]);
                    EngineLoop.Frame();
                    break;
                case "press":
                    EngineLoop.PressMouseButton();
                    EngineLoop.Frame();
                    break;
                case "wait":
                    if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                    {
                        Console.WriteLine("wait takes a number of seconds");
                        continue;
                    }
                    EngineLoop.RunSeconds(seconds);
                    break;
                case "gain":
                    if (words.Length != 3 || !uint.TryParse(words[1], out equipID) || !byte.TryParse(words[2], out rank))
                    {
                        Console.WriteLine("gain takes an equipment id and a rank");
                        continue;
                    }
                    // The server grants a new piece: the player's data takes it, then it is revealed.
                    DB_EQUIP_DATA equip = new DB_EQUIP_DATA();
                    equip.lUniqueID = GData.PlayerParams.m_Equips.Keys.DefaultIfEmpty(0L).Max() + 1;
                    equip.uEquipID = equipID;
                    equip.cRank = rank;
                    equip.cLevel = 1;
                    GData.PlayerParams.UpdateEquip(new DB_EQUIP_DATA[] { equip });
                    MakeItemWnd.Create(new DB_EQUIP_DATA[] { equip });
                    EngineLoop.Frame();
                    break;
                default:
                    Console.WriteLine("commands: tap N, press, wait S, gain EQUIPID RANK, quit");
                    continue;
            }
            PrintScreen();
        }
        return 0;
    }

    // The active objects as an indented tree, each label's text and each sprite's name; the
    // objects that answer a tap are numbered.
    private static void PrintScreen()
    {
        s_Tappable.Clear();
        foreach (GameObject root in EngineLoop.RootObjects)
            Print(root, 0);
        Console.WriteLine();
    }

    private static void Print(GameObject go, int depth)
    {
        if (!go.activeSelf)
            return;
        string text = new string(' ', depth * 2);
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener != null && listener.onClick != null)
        {
            s_Tappable.Add(go);
            text += "(" + s_Tappable.Count + ") ";
        }
        text += go.name;
        UILabel label = go.GetComponent<UILabel>();
        if (label != null)
            text += " \"" + label.text + "\"";
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null && sprite.spriteName != string.Empty)
            text += " [" + sprite.spriteName + "]";
        Console.WriteLine(text);
        for (int i = 0; i < go.transform.childCount; i++)
            Print(go.transform.GetChild(i).gameObject, depth + 1);
    }
}
