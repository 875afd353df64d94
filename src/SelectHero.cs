/*
 * Lists every hero the player owns in a scrolling grid and lets the user pick one or several.
 * Create loads the prefab, stores the mode, selection limit and sort order, then calls Init. Init
 * wires the buttons and builds the OrderObject with Order as its callback. Order rebuilds all
 * HeroUnit objects in the chosen order, keeps the current selection across the rebuild and sets
 * the marks; ShowHints then adds per-mode badges. A limit of 1 sends the clicked hero through
 * OnClickItem and closes the window; any other limit toggles selections until OK sends them
 * through OnClickMultiItem.
 */
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using TELRELIN;

public class SelectHero:BaseWnd
{
    /// <summary>
    /// 英雄欄位數量
    /// </summary>
    public const int ITEM_OBJ_CNT = 40;

    /// <summary>
    /// Holds the units; Order sizes each unit's BoxCollider to this grid's cell width and height.
    /// </summary>
    public UIGrid m_ItemGrid;

    public UIScrollView m_Slider;

    public GameObject m_BlackBtn;

    /// <summary>
    /// Shows owned heroes over the hero limit; it is set in Init and again after each Order.
    /// </summary>
    public UILabel m_HeroNum;
    /// <summary>
    /// 確定button
    /// </summary>
    public GameObject m_OKBtn;

    //選取列表
    public List<HeroUnit> m_HeroUnitList = new List<HeroUnit>();

    /// <summary>
    /// When set, OnBackBtn destroys it together with this window.
    /// </summary>
    [HideInInspector]
    public GameObject m_LastWnd;

    //英雄資料
    [HideInInspector]
    public List<DB_HERO_DATA> m_DBHeroDataList = new List<DB_HERO_DATA>();

    //可選取數量
    public int m_nSelectLimit = 1;

    //選取的列表
    public List<HeroUnit> m_NowSelectList = new List<HeroUnit>();

    /// <summary>
    /// Sort order given to Create and applied once by Init; later rebuilds read the order from
    /// m_OrderObject.m_Index.
    /// </summary>
    private OrderObject.HeroOrderType m_HeroOrderType;

    /// <summary>
    /// Created in Init; Order reads its m_Index and its sorted hero list, so Order cannot run
    /// before Init.
    /// </summary>
    private OrderObject m_OrderObject;

    /// <summary>
    /// Chooses which hints ShowHints draws and, for HeroUpgrade, what Order uses for the unit
    /// marks.
    /// </summary>
    private CreateType m_CreateType;

    /// <summary>
    /// 主要英雄欄位建立方式
    /// </summary>
    public enum CreateType : byte
    {
        /// <summary>
        /// None adds no hints, and the marks follow the selection only.
        /// </summary>
        None = 0,

        HeroEquip,

        HeroExceed,

        HeroUpgrade,
    }

    /// <summary>
    /// 一般創建方式
    /// </summary>
    public event Action<SelectHero, HeroUnit> OnEmpty, OnSetData, OnClickItem, OnDragItem;

    /// <summary>
    /// 多重創建方式
    /// </summary>
    public event Action<SelectHero, HeroUnit[]> OnClickMultiItem;

    /// <summary>
    /// 關閉事件
    /// </summary>
    public event Action OnClose;

    /// <summary>
    /// Create sets m_CreateType, m_nSelectLimit and m_HeroOrderType before calling this, because
    /// the OK button check and the first sort read them.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        UIEventListener.Get(m_OKBtn).onClick += ClickOK;
        UIEventListener.Get(m_BlackBtn).onClick += ClickClose;

        // For example, 12 owned heroes and a limit of 50 show as 12/50.
        m_HeroNum.text = GData.PlayerParams.m_Heros.Values.Count.ToString() + "/" + GData.PlayerParams.GetHeroLimit();

        //設定多個選取HeroUnit
        if (m_nSelectLimit != 1)
        {
            //顯示OK鈕
            m_OKBtn.SetActive(true);
        }

        //英雄順序排列物件
        m_OrderObject = OrderObject.Create(transform, new Vector3(500, 200, -10), OrderObject.OrderType.Hero, Order);

        // Applies the sort passed to Create through the OrderObject, which holds Order as its
        // callback.
        m_OrderObject.Order((int)m_HeroOrderType, false);
    }

    /// <summary>
    /// 顯示英雄提示
    /// </summary>
    private void ShowHints()
    {
        // The hint pass runs over m_HeroUnitList, so Order calls it each time it has built the
        // units, and every unit shown carries its hints, after a reorder too.
        switch (m_CreateType)
        {
            // The equipment list is the outer loop, so a unit can receive ShowNew once for each
            // matching unassigned equipment.
            case CreateType.HeroEquip:
            {
                List<DB_EQUIP_DATA> dbEquipDataList = GData.PlayerParams.GetNoSetEquipS();

                foreach (DB_EQUIP_DATA dbEquipData in dbEquipDataList)
                {
                    foreach (HeroUnit hs in m_HeroUnitList)
                    {
                        if (hs.m_DBHeroData != null)
                        {
                            if (GData.PlayerParams.IsCanEquip(hs.m_DBHeroData, dbEquipData))
                            {
                                if (GData.PlayerParams.IsNewHeroEquip(hs.m_DBHeroData, dbEquipData))
                                    hs.ShowNew();
                            }

                        }
                    }
                }
            }
            break;

            // Units without hero data are skipped; each hero that passes the check gets an
            // exclamation mark, as in the upgrade case below.
            case CreateType.HeroExceed:
            {
                foreach (HeroUnit hs in m_HeroUnitList)
                {
                    if (hs.m_DBHeroData != null)
                    {
                        if (GData.PlayerParams.IsHeroCanExceed(hs.m_DBHeroData))
                        {
                            hs.ShowExclamationMark();
                        }
                    }
                }
            }
            break;

            case CreateType.HeroUpgrade:
            {
                foreach (HeroUnit hs in m_HeroUnitList)
                {
                    if (hs.m_DBHeroData != null)
                    {
                        if (GData.PlayerParams.IsHeroCanUpgrade(hs.m_DBHeroData))
                        {
                            hs.ShowExclamationMark();
                        }
                    }
                }
            }
            break;
        }
    }

    /// <summary>
    /// 當點擊英雄欄位
    /// </summary>
    /// <param name="itemObj"></param>
    protected void ClickOnItem(HeroUnit itemObj)
    {
        if (itemObj == null)
            return;

        //單一選取模式
        if (m_nSelectLimit == 1)
        {
            // With no subscriber, a single-mode click does nothing and the window stays open.
            if (OnClickItem != null)
            {
                OnClickItem(this, itemObj);

                DestroyImmediate(gameObject);
            }
        }
        else//多重選取模式
        {
            // Clicking a selected unit removes it; a new unit is added only while below the limit.
            // For example, with a limit of 3 and three picked, a fourth click is ignored until one
            // is removed. A limit of 0 or less lets nothing be added.
            if (m_NowSelectList.Contains(itemObj))
            {
                m_NowSelectList.Remove(itemObj);
            }
            else if (m_NowSelectList.Count < m_nSelectLimit)
            {
                m_NowSelectList.Add(itemObj);
            }

            // In HeroUpgrade mode this replaces the rank-card marks that Order set with selection
            // marks.
            UpdateSelectList();
        }
    }

    /// <summary>
    /// 更新英雄選取標記
    /// </summary>
    protected void UpdateSelectList()
    {
        // Selected heroes have their mark on, the others off.
        foreach (HeroUnit hu in m_HeroUnitList)
        {
            //true開啟標記
            hu.m_Mark.SetActive(m_NowSelectList.Contains(hu));
        }
    }

    /// <summary>
    /// 當點下OK時
    /// </summary>
    /// <param name="go"></param>
    protected void ClickOK(GameObject go)
    {
        // 通知外部程式碼
        if (OnClickMultiItem != null)
        {
            // ToArray hands subscribers a copy of the list, and an empty selection sends an empty
            // array.
            OnClickMultiItem(this, m_NowSelectList.ToArray());
        }
        // The window is destroyed even when nobody is subscribed.
        DestroyImmediate(gameObject);
    }

    /// <summary>
    /// 當點下關閉時
    /// </summary>
    /// <param name="go"></param>
    protected void ClickClose(GameObject go)
    {
        // 通知外部程式碼
        if (OnClose != null)
        {
            OnClose();
        }

        DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Unlike the other close paths, this raises no event, calls BaseWnd.Back and uses the deferred
    /// Destroy, so the object lasts until the end of the frame.
    /// </summary>
    public void OnBackBtn(GameObject obj)
    {
        if (m_LastWnd != null)
            GameObject.Destroy(m_LastWnd);

        Back();
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// 排列英雄物件
    /// </summary>
    public void Order()
    {
        // The selection is noted by hero before the units go, so the new units carry it.
        List<long> selectedHeroIDs = m_NowSelectList.Select(hu => hu.m_DBHeroData.lUniqueID).ToList();
        // The list holds units that are about to be destroyed, so it is emptied here and refilled
        // from the new units.
        m_NowSelectList.Clear();

        //先清除原來的選取列表
        foreach (HeroUnit hs in m_HeroUnitList)
        {
            // Destroy takes effect at the end of the frame; entries already destroyed are skipped.
            if (hs != null)
                GameObject.Destroy(hs.gameObject);
        }

        m_HeroUnitList.Clear();

        m_DBHeroDataList.Clear();

        // Takes all of the player's heroes in the order OrderObject returns, so every owned hero
        // gets a unit.
        m_DBHeroDataList = m_OrderObject.GetHeroOrderList(GData.PlayerParams.m_Heros.Values.ToList());

        foreach (DB_HERO_DATA dbHeroData in m_DBHeroDataList)
        {
            //建立HeroUnit
            HeroUnit hu = HeroUnit.Create(m_ItemGrid.transform);
            hu.SetData(dbHeroData, false);

            // For example, if heroes with IDs 7 and 9 were picked, their new units go back into
            // m_NowSelectList wherever they now sit.
            if (selectedHeroIDs.Contains(dbHeroData.lUniqueID))
                m_NowSelectList.Add(hu);

            //加入點擊事件
            hu.m_ClickFunc += this.ClickOnItem;

            //圖示標示
            hu.HeroJobSprite(dbHeroData);

            //排列方式標示
            hu.OrderLabel((OrderObject.HeroOrderType)m_OrderObject.m_Index);

            //依Grid尺寸變更BoxCollider大小
            hu.GetComponent<BoxCollider>().size = new Vector3(m_ItemGrid.cellWidth, m_ItemGrid.cellHeight, 1);

            // In upgrade mode the mark comes from the rank card check; every other mode marks the
            // selected heroes only.
            if(m_CreateType == CreateType.HeroUpgrade)
            {
                // For example, a rank 2 hero is marked only when the player holds enough of item
                // 102.
                hu.m_Mark.SetActive(CheckHeroCanRankUp(dbHeroData));
            }
            else
            {
                hu.m_Mark.SetActive(m_NowSelectList.Contains(hu));
            }
            
            //加入管理
            m_HeroUnitList.Add(hu);
        }

        // Runs after every unit is in m_HeroUnitList, since the hint pass walks that list.
        ShowHints();

        //重置Grid排列
        m_ItemGrid.repositionNow = true;

        //重置Scroll卷軸位置
        m_Slider.ResetPosition();

        m_HeroNum.text = GData.PlayerParams.m_Heros.Values.Count.ToString() + "/" + GData.PlayerParams.GetHeroLimit();
    }

    /// <summary>
    /// 建立英雄欄位
    /// </summary>
    /// <param name="createType"></param>
    /// <param name="tParent"></param>
    /// <param name="vPos"></param>
    /// <param name="nLimit"></param>
    /// <param name="heroOrderType"></param>
    /// <returns></returns>
    public static SelectHero Create(CreateType createType, Transform tParent, Vector3 vPos, int nLimit, OrderObject.HeroOrderType heroOrderType)
    {
        // Loads a new window from the prefab each time; Init runs last, after the mode, limit and
        // sort fields it reads are set.
        SelectHero selectHero = GData.dataLoadManager.LoadUI<SelectHero>("THSGUIEx/HeroWnd/SelectHero");

        GameMainObject.InitTransform(tParent, selectHero.transform, vPos);

        selectHero.gameObject.SetActive(true);

        selectHero.m_CreateType = createType;

        selectHero.m_nSelectLimit = nLimit;

        selectHero.m_HeroOrderType = heroOrderType;

        selectHero.Init();

        return selectHero;
    }

    #region -> OnClickItem(選取)
    /// <summary>
    /// 引導用點擊物件函示
    /// </summary>
    public void TutorialClickOnItem()
    {
        if (OnClickItem != null)
        {
            // Picks the first unit in the current sort order, and First throws if no unit has been
            // built. With no subscriber nothing happens and the window stays open.
            OnClickItem(this, m_HeroUnitList.First());

            DestroyImmediate(gameObject);
        }
    }

    #endregion
    #region -> CheckHeroCanRankUp(檢查能否招式升級)
    /// <summary>
    /// 檢查英雄招式是否可升級
    /// </summary>
    /// <param name="dbHeroData"></param>
    /// <returns></returns>
    private bool CheckHeroCanRankUp(DB_HERO_DATA dbHeroData)
    {
        // Returns true when the player holds at least the number of cards needed; a missing card
        // or a count of 0 gives false.
        uint itemID = GetRankItemID(dbHeroData.rank);

        // Takes the first owned item whose table ID matches; other entries with the same ID are
        // not added to the count.
        DB_ITEM_DATA dbItemDataCard = GData.PlayerParams.m_Items.Values.FirstOrDefault(itemData => itemData.ItemData.id == itemID);

        if (dbItemDataCard == null || dbItemDataCard.Num == 0)
            return false;

        //所需升招式卡張數是否足夠
        if (dbItemDataCard.Num < GetUPRankNeedItemNumber(dbHeroData.rank))
            return false;

        return true;
    }

    /// <summary>
    /// 取得招式卡ID
    /// </summary>
    /// <param name="heroRank"></param>
    /// <returns></returns>
    private uint GetRankItemID(byte heroRank)
    {
        // Ranks 1 to 5 map to 101 to 105; any other rank returns 0.
        int numID = 0;
        switch (heroRank)
        {
            case 1:
                {
                    numID = 101; break;
                }
            case 2:
                {
                    numID = 102; break;
                }
            case 3:
                {
                    numID = 103; break;
                }
            case 4:
                {
                    numID = 104; break;
                }
            case 5:
                {
                    numID = 105; break;
                }
        }
        return Convert.ToUInt32(numID);
    }

    /// <summary>
    /// 取得指定招式升星所需能力珠道具數量
    /// </summary>
    /// <param name="heroRank"></param>
    /// <returns></returns>
    private int GetUPRankNeedItemNumber(byte heroRank)
    {
        // Rank n reads game value record 1500n and its Valn field; for example, rank 3 reads Val3
        // of record 15003. Ranks outside 1 to 5 return 0.
        switch (heroRank)
        {
            case 1: { return _GAMEDATA_<uint, _GAMEVAL_>.GetData(15001).Val1; }
            case 2: { return _GAMEDATA_<uint, _GAMEVAL_>.GetData(15002).Val2; }
            case 3: { return _GAMEDATA_<uint, _GAMEVAL_>.GetData(15003).Val3; }
            case 4: { return _GAMEDATA_<uint, _GAMEVAL_>.GetData(15004).Val4; }
            case 5: { return _GAMEDATA_<uint, _GAMEVAL_>.GetData(15005).Val5; }
        }
        return 0;
    }
    #endregion
}
