using UnityEngine;

/// <summary>
/// The hero rank-up window: its main hero comes from the hero picker.
/// </summary>
public class HeroRankUpWnd : BaseWnd
{
    public static HeroRankUpWnd g_Instance;

    public static HeroRankUpWnd CreateHeroRankUpWnd()
    {
        g_Instance = GData.dataLoadManager.LoadUI<HeroRankUpWnd>("THSGUIEx/HeroWnd/HeroRankUpWnd");
        return g_Instance;
    }

    public void SelectMainHero()
    {
        SelectMainHero(SelectHero.CreateType.HeroUpgrade, (OrderObject.HeroOrderType)PlayerPrefs.GetInt("HeroOrder"));
    }
}
