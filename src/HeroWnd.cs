/// <summary>
/// The heroes window.
/// </summary>
public class HeroWnd : BaseWnd
{
    public static HeroWnd CreateHeroWnd()
    {
        return GData.dataLoadManager.LoadUI<HeroWnd>("THSGUIEx/HeroWnd/HeroWnd");
    }
}
