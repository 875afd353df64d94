/*
 * Shared helpers for the game tests. Start resets the engine loop and PlayerPrefs, creates the
 * start object, loads the smallest self data, then the given heroes, equipment and items, and runs
 * one second of frames. The record builders fill only the fields the tests need, and the scene
 * queries walk the object tree.
 */
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

// Starts the game as the start command does: the start script on a new object, the server's
// records handed to PlayerParams, then a second of frames.
public static class TestGame
{
    public static void Start(DB_HERO_DATA[] heroes, DB_EQUIP_DATA[] equips = null, DB_ITEM_DATA[] items = null)
    {
        // Resetting first clears the objects from any earlier test before the new start object is
        // made.
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
        new GameObject("GameMain").AddComponent<GameMainObject>();
        M2C_SelfData self = new M2C_SelfData();
        // The player starts at level 10, and every list is empty rather than null.
        self.ResourcesData = new M2C_Resources { level = 10 };
        self.FriendList = new M2C_DB_FRIEND_DATA[0];
        self.CheckCFriendList = self.CheckAddFriendList = new M2C_DB_CHECKFRIEND_DATA[0];
        self.MailData = new M2C_DB_MAIL_DATA[0];
        self.ExploreMaps = new DB_EXPLOREMAP_DATA[0];
        self.IabDataList = new DB_IAB_DATA[0];
        GData.PlayerParams.LoadSelfData(self);
        GData.PlayerParams.UpdateHero(heroes);
        GData.PlayerParams.UpdateEquip(equips ?? new DB_EQUIP_DATA[0]);
        GData.PlayerParams.UpdateItemData(items ?? new DB_ITEM_DATA[0]);
        // This second of frames is what has the hub open by the time a test begins.
        EngineLoop.RunSeconds(1);
    }

    public static DB_HERO_DATA Hero(long uid, uint heroID, int level, byte rank)
    {
        // A hero starts with an empty party array.
        return new DB_HERO_DATA { lUniqueID = uid, heroID = heroID, level = level, rank = rank, acParty = new int[0] };
    }

    public static DB_EQUIP_DATA Equip(long uid, uint equipID, byte rank)
    {
        // Equipment always starts at level 1.
        return new DB_EQUIP_DATA { lUniqueID = uid, uEquipID = equipID, cRank = rank, cLevel = 1 };
    }

    public static DB_ITEM_DATA Item(long uid, uint itemID, int num)
    {
        return new DB_ITEM_DATA { lUniqueID = uid, ItemID = itemID, Num = num };
    }

    // A tap, and the frame that follows it.
    public static void Tap(GameObject go)
    {
        EngineLoop.Tap(go);
        EngineLoop.Frame();
    }

    // Every T in the scene, hidden ones too, in tree order.
    public static List<T> All<T>() where T : Component
    {
        List<T> found = new List<T>();
        foreach (GameObject root in EngineLoop.RootObjects)
            Collect(root.transform, found);
        return found;
    }

    private static void Collect<T>(Transform t, List<T> found) where T : Component
    {
        T c = t.GetComponent<T>();
        if (c != null)
            found.Add(c);
        for (int i = 0; i < t.childCount; i++)
            Collect(t.GetChild(i), found);
    }

    /// <summary>
    /// Looks only at direct children and returns the first one whose name matches exactly, or null
    /// if none does.
    /// </summary>
    public static GameObject Child(Component parent, string name)
    {
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            if (parent.transform.GetChild(i).name == name)
                return parent.transform.GetChild(i).gameObject;
        }
        return null;
    }
}
