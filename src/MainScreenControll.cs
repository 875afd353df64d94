using UnityEngine;

/// <summary>
/// The main screen: its own objects, the current window and the one queued next.
/// </summary>
public class MainScreenControll : MonoBehaviour
{
    public enum Action
    {
        LOAD_NEXT_WND,
    }

    public static MainScreenControll g_Instance;

    public static bool g_Lock;

    public GameObject[] m_DisAbleObj;

    [HideInInspector]
    public BaseWnd m_NowWnd;

    [HideInInspector]
    public BaseWnd m_NextWnd;

    [HideInInspector]
    public Action m_NextAction;

    void Awake()
    {
        g_Instance = this;
    }

    /// <summary>
    /// Closes the current window and shows every object of the main screen.
    /// </summary>
    public void OpenMainScreen()
    {
        if (m_NowWnd != null)
        {
            Destroy(m_NowWnd.gameObject);
        }
        m_NowWnd = null;

        foreach (GameObject obj in m_DisAbleObj)
        {
            obj.SetActive(true);
        }
    }

    /// <summary>
    /// Carries out the queued action: the queued window becomes the current one and opens.
    /// </summary>
    public void NextStep()
    {
        switch (m_NextAction)
        {
            case Action.LOAD_NEXT_WND:
                if (m_NextWnd != null)
                {
                    m_NowWnd = m_NextWnd;
                    m_NextWnd = null;
                    m_NowWnd.gameObject.SetActive(true);
                    m_NowWnd.Open();
                }
                break;
        }
    }
}
