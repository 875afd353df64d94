/// <summary>
/// The hero equipment window: its main hero comes from the hero picker.
/// </summary>
public class HeroEquipWnd : BaseWnd
{
    public static HeroEquipWnd g_Instance;

    public static HeroEquipWnd CreateHeroEquipWnd()
    {
        g_Instance = GData.dataLoadManager.LoadUI<HeroEquipWnd>("THSGUIEx/HeroWnd/HeroEquipWnd");
        return g_Instance;
    }

    public void SelectMainHero(OrderObject.HeroOrderType heroOrderType)
    {
        SelectMainHero(SelectHero.CreateType.HeroEquip, heroOrderType);
    }
}
