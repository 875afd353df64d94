using UnityEngine;
using System;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// A hero's tile in the hero picker.
/// </summary>
public class HeroUnit : MonoBehaviour
{
    public UISprite m_JobSprite;

    public UILabel m_OrderLabel;

    //選取標記
    public GameObject m_Mark;

    public GameObject m_NewSprite;

    public GameObject m_ExclamationMark;

    [HideInInspector]
    public DB_HERO_DATA m_DBHeroData;

    public Action<HeroUnit> m_ClickFunc;

    public static HeroUnit Create(Transform parent)
    {
        HeroUnit heroUnit = GData.dataLoadManager.LoadUI<HeroUnit>("THSGUIEx/HeroWnd/HeroUnit");
        GameMainObject.InitTransform(parent, heroUnit.transform, Vector3.zero);
        UIEventListener.Get(heroUnit.gameObject).onClick = heroUnit.OnClickUnit;
        return heroUnit;
    }

    /// <summary>
    /// Keeps the hero and names the unit after it; bSelected shows the selection mark.
    /// </summary>
    public void SetData(DB_HERO_DATA dbHeroData, bool bSelected)
    {
        m_DBHeroData = dbHeroData;
        name = "Hero_" + dbHeroData.lUniqueID;
        m_Mark.SetActive(bSelected);
    }

    public void HeroJobSprite(DB_HERO_DATA dbHeroData)
    {
        m_JobSprite.spriteName = "job_" + _HERODATA_.GetData(dbHeroData.heroID).eProfessionType;
    }

    /// <summary>
    /// Shows the value that the list is sorted by: the attack, the rank, or else the level.
    /// </summary>
    public void OrderLabel(OrderObject.HeroOrderType heroOrderType)
    {
        switch (heroOrderType)
        {
            case OrderObject.HeroOrderType.Attack:
                m_OrderLabel.text = GData.PlayerParams.GetHeroBaseAttr(m_DBHeroData)[1].ToString();
                break;
            case OrderObject.HeroOrderType.Rank:
                m_OrderLabel.text = m_DBHeroData.rank.ToString();
                break;
            default:
                m_OrderLabel.text = m_DBHeroData.level.ToString();
                break;
        }
    }

    public void ShowNew()
    {
        m_NewSprite.SetActive(true);
    }

    public void ShowExclamationMark()
    {
        m_ExclamationMark.SetActive(true);
    }

    private void OnClickUnit(GameObject go)
    {
        if (m_ClickFunc != null)
        {
            m_ClickFunc(this);
        }
    }
}
