// Stand-in for the game's prefabs, which are Unity assets and are not written here: for each UI
// path that the game loads, a blank object holding the script, with the child objects and
// components that its fields and GetComponent calls use, and nothing more.
using UnityEngine;

public static class Prefabs
{
    // The prefab for the path, or null when no prefab is registered for it.
    public static GameObject Build(string path)
    {
        // Unlike a prefab asset, these objects are built from code. They stay out of the scene
        // only because Resources.Load sets s_BuildingAsset around this call, so calling Build from
        // elsewhere would put them in the scene and run their Awake.
        switch (path)
        {
            case "THSGUIEx/MainScreen/MainScreen":
                {
                    MainScreenControll main = Root<MainScreenControll>("MainScreen");
                    main.m_DisAbleObj = new GameObject[7];
                    for (int i = 0; i < main.m_DisAbleObj.Length; i++)
                        main.m_DisAbleObj[i] = Node("MainScreenObj" + i, main.transform);
                    return main.gameObject;
                }
            case "THSGUIEx/HeroWnd/SelectHeroWnd":
                {
                    SelectHeroWnd wnd = Root<SelectHeroWnd>("SelectHeroWnd");
                    wnd.m_OtherObjs = Node("OtherObjs", wnd.transform);
                    wnd.m_OtherObjs.AddComponent<UIPanel>();
                    wnd.m_HeroWndBtn = Node("HeroWndBtn", wnd.m_OtherObjs.transform);
                    wnd.m_HeroEquipBtn = Node("HeroEquipBtn", wnd.m_OtherObjs.transform);
                    wnd.m_HeroRankUpBtn = Node("HeroRankUpBtn", wnd.m_OtherObjs.transform);
                    wnd.m_HeroExceedBtn = Node("HeroExceedBtn", wnd.m_OtherObjs.transform);
                    wnd.m_HeroPrtyBtn = Node("HeroPrtyBtn", wnd.m_OtherObjs.transform);
                    GameObject[] buttons = { wnd.m_HeroWndBtn, wnd.m_HeroEquipBtn, wnd.m_HeroRankUpBtn, wnd.m_HeroExceedBtn, wnd.m_HeroPrtyBtn };
                    wnd.m_ExclamationMarkSprites = new UISprite[buttons.Length];
                    for (int i = 0; i < buttons.Length; i++)
                        wnd.m_ExclamationMarkSprites[i] = Sprite("ExclamationMark", buttons[i].transform, "exclamation", false);
                    wnd.m_Mark = Node("CloseBtn", wnd.m_OtherObjs.transform);
                    return wnd.gameObject;
                }
            case "THSGUIEx/HeroWnd/SelectHero":
                {
                    SelectHero wnd = Root<SelectHero>("SelectHero");
                    wnd.m_BlackBtn = Node("BlackBtn", wnd.transform);
                    wnd.m_Slider = Node("Slider", wnd.transform).AddComponent<UIScrollView>();
                    wnd.m_ItemGrid = Node("ItemGrid", wnd.m_Slider.transform).AddComponent<UIGrid>();
                    wnd.m_ItemGrid.cellWidth = 150;
                    wnd.m_ItemGrid.cellHeight = 180;
                    wnd.m_ItemGrid.maxPerLine = 5;
                    wnd.m_HeroNum = Label("HeroNum", wnd.transform);
                    wnd.m_OKBtn = Node("OKBtn", wnd.transform);
                    wnd.m_OKBtn.SetActive(false);
                    return wnd.gameObject;
                }
            case "THSGUIEx/Other/OrderObject":
                {
                    OrderObject order = Root<OrderObject>("OrderObject");
                    order.m_Button = Sprite("OrderBtn", order.transform, "order_button", true);
                    order.m_Label = Label("OrderLabel", order.m_Button.transform);
                    order.m_SequenceSwitch = Node("SequenceSwitch", order.transform);
                    order.m_SequenceSwitchLabel = Label("SequenceLabel", order.m_SequenceSwitch.transform);
                    order.m_Menu = Node("Menu", order.transform);
                    order.m_Block = Node("Block", order.m_Menu.transform);
                    order.m_OrderButtonsGrid = Node("OrderButtons", order.m_Menu.transform).AddComponent<UIGrid>();
                    order.m_OrderButtonsGrid.cellWidth = 0;
                    order.m_OrderButtonsGrid.cellHeight = 60;
                    order.m_OrderButtonsGrid.maxPerLine = 1;
                    order.m_Menu.SetActive(false);
                    return order.gameObject;
                }
            case "THSGUIEx/Other/OrderButton":
                {
                    OrderButton button = Root<OrderButton>("OrderButton");
                    button.m_ButtonLabel = Label("ButtonLabel", button.transform);
                    return button.gameObject;
                }
            case "THSGUIEx/HeroWnd/HeroUnit":
                {
                    HeroUnit unit = Root<HeroUnit>("HeroUnit");
                    unit.gameObject.AddComponent<BoxCollider>();
                    unit.m_JobSprite = Sprite("JobSprite", unit.transform, string.Empty, true);
                    unit.m_OrderLabel = Label("OrderLabel", unit.transform);
                    unit.m_Mark = Sprite("Mark", unit.transform, "select_mark", false).gameObject;
                    unit.m_NewSprite = Sprite("New", unit.transform, "new", false).gameObject;
                    unit.m_ExclamationMark = Sprite("ExclamationMark", unit.transform, "exclamation", false).gameObject;
                    return unit.gameObject;
                }
            case "THSGUIEx/MakeItem/EquipCard":
                {
                    EquipCard card = Root<EquipCard>("EquipCard");
                    TweenPosition tween = card.gameObject.AddComponent<TweenPosition>();
                    tween.from = new Vector3(0, -800, 0);
                    tween.enabled = false;
                    card.m_SpriteObject = Node("SpriteObject", card.transform);
                    card.m_RankStar = new UISprite[5];
                    for (int i = 0; i < card.m_RankStar.Length; i++)
                        card.m_RankStar[i] = Sprite("RankStar" + i, card.transform, "star", false);
                    card.gameObject.SetActive(false);
                    return card.gameObject;
                }
            case "THSGUIEx/HeroWnd/HeroWnd":
                return Root<HeroWnd>("HeroWnd").gameObject;
            case "THSGUIEx/HeroWnd/HeroEquipWnd":
                return Root<HeroEquipWnd>("HeroEquipWnd").gameObject;
            case "THSGUIEx/HeroWnd/HeroRankUpWnd":
                return Root<HeroRankUpWnd>("HeroRankUpWnd").gameObject;
            case "THSGUIEx/HeroWnd/HeroExceedWnd":
                return Root<HeroExceedWnd>("HeroExceedWnd").gameObject;
            case "THSGUIEx/TeamWnd/TeamWnd":
                return Root<TeamWnd>("TeamWnd").gameObject;
            case "THSGUIEx/MakeItem/MakeItemWnd":
                return Root<MakeItemWnd>("MakeItemWnd").gameObject;
        }
        return null;
    }

    private static T Root<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    private static GameObject Node(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    private static UILabel Label(string name, Transform parent)
    {
        return Node(name, parent).AddComponent<UILabel>();
    }

    private static UISprite Sprite(string name, Transform parent, string spriteName, bool active)
    {
        UISprite sprite = Node(name, parent).AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        sprite.gameObject.SetActive(active);
        return sprite;
    }
}
