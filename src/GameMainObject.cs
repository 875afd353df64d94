using UnityEngine;
using TELRELIN.Data;

/// <summary>
/// The start script, which Unity runs first: it sets up the loader, the player's data and the
/// tables, and once the server's records are in it opens the main screen and the hero hub.
/// </summary>
public class GameMainObject : MonoBehaviour
{
    public static void InitTransform(Transform parent, Transform child, Vector3 localPosition)
    {
        child.parent = parent;
        child.localPosition = localPosition;
        child.localScale = new Vector3(1, 1, 1);
    }

    void Awake()
    {
        GData.dataLoadManager = new DataLoadManager();
        GData.PlayerParams = new PlayerParams();
        GData.dataLoadManager.LoadGameData();
    }

    void Start()
    {
        MainScreenControll mainScreen = GData.dataLoadManager.LoadUI<MainScreenControll>("THSGUIEx/MainScreen/MainScreen");
        InitTransform(transform, mainScreen.transform, Vector3.zero);
        SelectHeroWnd.CreateSelectHeroWnd().Open();
    }
}
