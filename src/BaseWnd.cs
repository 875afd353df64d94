using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// A window of the main screen.
/// </summary>
public class BaseWnd : MonoBehaviour
{
    /// <summary>
    /// The hub's buttons, in the order of its button fields; indexes its exclamation marks.
    /// </summary>
    public enum MainScreenClickBtnIndex
    {
        HeroWndBtn,
        HeroEquipBtn,
        HeroRankUpBtn,
        HeroExceedBtn,
        HeroPrtyBtn,
    }

    [HideInInspector]
    public MainScreenControll m_MainScreenControll;

    /// <summary>
    /// The hero picked for this window (equip, rank up, exceed).
    /// </summary>
    [HideInInspector]
    public DB_HERO_DATA m_MainHero;

    protected virtual void Init()
    {
    }

    protected virtual void Start()
    {
    }

    public virtual void Open()
    {
    }

    public virtual void Resume()
    {
    }

    /// <summary>
    /// Hides this window and hands on to the main screen's next step.
    /// </summary>
    public void Leave()
    {
        gameObject.SetActive(false);
        MainScreenControll.g_Instance.NextStep();
    }

    /// <summary>
    /// Opens the hero picker over this window, picking one hero as its main hero; closing the
    /// picker goes back to the hub.
    /// </summary>
    protected void SelectMainHero(SelectHero.CreateType createType, OrderObject.HeroOrderType heroOrderType)
    {
        SelectHero selectHero = SelectHero.Create(createType, transform, new Vector3(0, 0, -10), 1, heroOrderType);
        selectHero.m_LastWnd = gameObject;
        selectHero.OnClickItem += (picker, heroUnit) => m_MainHero = heroUnit.m_DBHeroData;
        selectHero.OnClose += () => selectHero.OnBackBtn(null);
    }

    /// <summary>
    /// Back to the hero hub, which is shown again with fresh marks.
    /// </summary>
    public void Back()
    {
        SelectHeroWnd.CreateSelectHeroWnd().Resume();
    }
}
