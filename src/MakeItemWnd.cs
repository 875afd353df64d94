using UnityEngine;
using System.Collections;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Reveals newly gained equipment, one card after another; closes after the last one.
/// </summary>
public class MakeItemWnd : BaseWnd
{
    public static MakeItemWnd g_Instance;

    public static MakeItemWnd Create(DB_EQUIP_DATA[] dbEquips)
    {
        g_Instance = GData.dataLoadManager.LoadUI<MakeItemWnd>("THSGUIEx/MakeItem/MakeItemWnd");
        GameMainObject.InitTransform(MainScreenControll.g_Instance.transform, g_Instance.transform, new Vector3(0, 0, -600));
        g_Instance.StartCoroutine(g_Instance.ShowEquips(dbEquips));
        return g_Instance;
    }

    private IEnumerator ShowEquips(DB_EQUIP_DATA[] dbEquips)
    {
        for (int i = 0; i < dbEquips.Length; i++)
        {
            EquipCard card = GData.dataLoadManager.LoadUI<EquipCard>("THSGUIEx/MakeItem/EquipCard");
            GameMainObject.InitTransform(transform, card.transform, Vector3.zero);
            card.SetData(dbEquips[i], i);
            // SetData leaves the card unset for a null record or an ID the table lacks.
            if (card.m_DBEquip == null)
            {
                DestroyImmediate(card.gameObject);
                continue;
            }
            yield return StartCoroutine(card.ShowCard());
        }
        Destroy(gameObject);
    }
}
