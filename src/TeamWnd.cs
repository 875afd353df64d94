/// <summary>
/// The party window.
/// </summary>
public class TeamWnd : BaseWnd
{
    public enum OpenType
    {
        Normal,
    }

    public static TeamWnd Create(OpenType openType)
    {
        // This path matches a Prefabs.Build case, which gives a bare TeamWnd object with no
        // children.
        return GData.dataLoadManager.LoadUI<TeamWnd>("THSGUIEx/TeamWnd/TeamWnd");
    }
}
