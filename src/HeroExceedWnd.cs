using UnityEngine;

/// <summary>
/// The hero exceed window: its main hero comes from the hero picker.
/// </summary>
public class HeroExceedWnd : BaseWnd
{
    public static HeroExceedWnd g_Instance;

    public static HeroExceedWnd CreateHeroExceedWnd()
    {
        g_Instance = GData.dataLoadManager.LoadUI<HeroExceedWnd>("THSGUIEx/HeroWnd/HeroExceedWnd");
        return g_Instance;
    }

    public void SelectMainHero()
    {
        SelectMainHero(SelectHero.CreateType.HeroExceed, (OrderObject.HeroOrderType)PlayerPrefs.GetInt("HeroOrder"));
    }
}
