/*
 * Runs the hero hub window, a single shared instance that opens the hero, equipment, rank-up,
 * exceed and party screens. CreateSelectHeroWnd loads it once and places it under the main screen
 * controller; Start wires the buttons and plays the opening scale and fade. Open and Resume reshow
 * the instance, unlock the main screen and refresh the exclamation badges from the player's heroes
 * and unassigned equipment. Each screen button creates the next window hidden and hands it to
 * MainScreenControll with LOAD_NEXT_WND. It then lets the current window leave or steps straight
 * on, and hides this hub.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using TELRELIN.GameData;

public class SelectHeroWnd : BaseWnd
{
    /// <summary>
    /// Set only by CreateSelectHeroWnd. After onClose destroys the object, Unity's overloaded null
    /// check makes this compare equal to null, so the next request loads a new window.
    /// </summary>
    public static SelectHeroWnd g_Instance;

    [HideInInspector]
    public GameObject m_HeroWndBtn;

    public GameObject m_HeroEquipBtn;

    public GameObject m_HeroRankUpBtn;

    public GameObject m_HeroExceedBtn;

    public GameObject m_HeroPrtyBtn;

    //取消按鈕
	public GameObject m_Mark;

	public GameObject m_OtherObjs;

    /// <summary>
    /// Indexed by BaseWnd.MainScreenClickBtnIndex values, so it needs an entry for every index
    /// CheckNewHeroData uses.
    /// </summary>
    public UISprite[] m_ExclamationMarkSprites;

    /// <summary>
    /// 英雄Wnd介面
    /// </summary>
    public static SelectHeroWnd CreateSelectHeroWnd()
    {
        // Returns the existing instance even when it is inactive; Open and Resume handle reshowing
        // it.
        if (g_Instance != null)
        {
            return g_Instance;
        }

        g_Instance = GData.dataLoadManager.LoadUI<SelectHeroWnd>("THSGUIEx/HeroWnd/SelectHeroWnd");
        
        g_Instance.transform.parent = MainScreenControll.g_Instance.transform;
        // Keeps x and y from the prefab and sets z to -500.
        g_Instance.transform.localPosition = new Vector3(g_Instance.transform.localPosition.x, g_Instance.transform.localPosition.y, -500);
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        MainScreenControll.g_Instance.OpenMainScreen();

        MainScreenControll.g_Instance.m_DisAbleObj[6].SetActive(false);

        return g_Instance;
    }

    /// <summary>
    /// Start runs once per object, so the opening animation plays on the first show and not when
    /// Open reshows the hub.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // Listeners are assigned with =, which replaces any set before on these objects.
        UIEventListener.Get(m_HeroWndBtn).onClick = onClickHeroWndBtn;
        UIEventListener.Get(m_HeroEquipBtn).onClick = OnClickHeroEquipButton;
        UIEventListener.Get(m_HeroRankUpBtn).onClick = onClickHeroRankUpBtn;
        UIEventListener.Get(m_HeroExceedBtn).onClick = onClickHeroExceedBtn;
        UIEventListener.Get(m_HeroPrtyBtn).onClick = onClickHeroPrtyBtn;
        UIEventListener.Get(m_Mark).onClick = onClose;
        StartCoroutine(ShowDialogEffect());
    }


    /// <summary>
    /// 關閉
    /// </summary>
    /// <param name="obj"></param>
    public void onClose(GameObject obj)
    {
        MainScreenControll.g_Instance.OpenMainScreen();
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// 打開本wnd時
    /// </summary>
    public override void Open()
    {
        // Three cases: with no instance, one is loaded; an inactive instance is reshown after the
        // main screen is reset; an active one is left as it is. Every case then unlocks the main
        // screen and refreshes the badges.
        if (g_Instance == null)
        {
            CreateSelectHeroWnd();
        }
        else if (g_Instance != null && g_Instance.gameObject.activeInHierarchy == false)
        {
            //關閉所有wnd
            MainScreenControll.g_Instance.OpenMainScreen();
            MainScreenControll.g_Instance.m_DisAbleObj[6].SetActive(false);
            g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
        CheckNewHeroData();
    }

    /// <summary>
    /// Performs the same steps as Open.
    /// </summary>
    public override void Resume()
    {
        if (g_Instance == null)
        {
            CreateSelectHeroWnd();
        }
        else if (g_Instance != null && g_Instance.gameObject.activeInHierarchy == false)
        {
            //關閉所有wnd
            MainScreenControll.g_Instance.OpenMainScreen();
            MainScreenControll.g_Instance.m_DisAbleObj[6].SetActive(false);
            g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
        CheckNewHeroData();
    }

    /// <summary>
    /// Each flag turns true on the first hero that qualifies and is not checked again, and the loop
    /// stops early once all four are true. For example, if the first hero is new and can exceed,
    /// and the second can upgrade and has new equipment, the scan ends after the second hero.
    /// </summary>
    private void CheckNewHeroData()
    {
        bool newHero = false;         
        bool newHeroEquip = false;    
        bool newHeroExceed = false;   
        bool newHeroUpgrade = false;
        // Fetched once, outside the loop, and reused for every hero.
        List<DB_EQUIP_DATA> dbEquipDataList = GData.PlayerParams.GetNoSetEquipS();

        foreach (DB_HERO_DATA dbHeroData in GData.PlayerParams.m_Heros.Values)
        {
            if (newHero == false)
            {
                if (GData.PlayerParams.IsNewHero(dbHeroData))
                    newHero = true;
            }

            if (newHeroExceed == false)
            {
                if (GData.PlayerParams.IsHeroCanExceed(dbHeroData))
                    newHeroExceed = true;
            }

            if(newHeroUpgrade == false)
            {
                if (GData.PlayerParams.IsHeroCanUpgrade(dbHeroData))
                    newHeroUpgrade = true;
            }

            if (newHeroEquip == false)
            {
                // Stops at the first equipment this hero can wear for which IsNewHeroEquip also
                // holds, since one match is enough for the badge.
                foreach (DB_EQUIP_DATA dbEquipData in dbEquipDataList)
                {
                    if (GData.PlayerParams.IsCanEquip(dbHeroData, dbEquipData))
                    {
                        if (GData.PlayerParams.IsNewHeroEquip(dbHeroData, dbEquipData))
                        {
                            newHeroEquip = true;
                            break;
                        }
                    }
                }
            }
            
            if (newHero && newHeroExceed && newHeroUpgrade && newHeroEquip)
                break;
        }

        m_ExclamationMarkSprites[(int)BaseWnd.MainScreenClickBtnIndex.HeroWndBtn].SetActive(newHero);
        m_ExclamationMarkSprites[(int)BaseWnd.MainScreenClickBtnIndex.HeroEquipBtn].SetActive(newHeroEquip);
        m_ExclamationMarkSprites[(int)BaseWnd.MainScreenClickBtnIndex.HeroExceedBtn].SetActive(newHeroExceed);
        m_ExclamationMarkSprites[(int)BaseWnd.MainScreenClickBtnIndex.HeroRankUpBtn].SetActive(newHeroUpgrade);
        // The party badge is always turned off.
        m_ExclamationMarkSprites[(int)BaseWnd.MainScreenClickBtnIndex.HeroPrtyBtn].SetActive(false);
    }

    /// <summary>
    /// 當點擊英雄按鈕時
    /// </summary>
    /// <param name="obj"></param>
    public void onClickHeroWndBtn(GameObject obj)
    {
        // Every screen handler follows this pattern: the new window is created and made inactive,
        // and the controller is told to load it next. Then either the current window's Leave or an
        // immediate NextStep moves things on.
        m_MainScreenControll.m_NextWnd = HeroWnd.CreateHeroWnd();
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);

        if (m_MainScreenControll.m_NowWnd != null)
        {
            m_MainScreenControll.m_NowWnd.Leave();
        }
        else
        {
            m_MainScreenControll.NextStep();
        }
        // Hides the hub rather than destroying it, so Open or Resume can reshow it.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 當點擊英雄裝備按鈕時
    /// </summary>
    /// <param name="obj"></param>
    public void OnClickHeroEquipButton(GameObject obj)
    {
        m_MainScreenControll.m_NextWnd = HeroEquipWnd.CreateHeroEquipWnd();
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);

        if (m_MainScreenControll.m_NowWnd != null)
        {
            m_MainScreenControll.m_NowWnd.Leave();
        }
        else
        {
            m_MainScreenControll.NextStep();
        }

        if (HeroEquipWnd.g_Instance != null)
        {
            // Uses the stored HeroOrder sort; PlayerPrefs.GetInt returns 0 when the key is absent.
            // The call runs only when the equipment window's instance is set.
            HeroEquipWnd.g_Instance.SelectMainHero((OrderObject.HeroOrderType)UnityEngine.PlayerPrefs.GetInt("HeroOrder"));
        }


        gameObject.SetActive(false);
    }

    /// <summary>
    /// 當點擊Rankup按鈕時
    /// </summary>
    /// <param name="obj"></param>
    public void onClickHeroRankUpBtn(GameObject obj)
    {
        m_MainScreenControll.m_NextWnd = HeroRankUpWnd.CreateHeroRankUpWnd();
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);

        if (m_MainScreenControll.m_NowWnd != null)
        {
            m_MainScreenControll.m_NowWnd.Leave();
        }
        else
        {
            m_MainScreenControll.NextStep();
        }

        if (HeroRankUpWnd.g_Instance != null)
        {
            HeroRankUpWnd.g_Instance.SelectMainHero();
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// 當點擊exceed button時
    /// </summary>
    /// <param name="obj"></param>
    public void onClickHeroExceedBtn(GameObject obj)
    {
        m_MainScreenControll.m_NextWnd = HeroExceedWnd.CreateHeroExceedWnd();
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);

        if (m_MainScreenControll.m_NowWnd != null)
        {
            m_MainScreenControll.m_NowWnd.Leave();
        }
        else
        {
            m_MainScreenControll.NextStep();
        }

        if (HeroExceedWnd.g_Instance != null)
        {
            HeroExceedWnd.g_Instance.SelectMainHero();
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// 當點擊隊伍按鈕時 
    /// </summary>
    /// <param name="obj"></param>
    public void onClickHeroPrtyBtn(GameObject obj)
    {
        // The party screen opens in Normal mode and gets no follow-up call.
        m_MainScreenControll.m_NextWnd = TeamWnd.Create(TeamWnd.OpenType.Normal);
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);

        if (m_MainScreenControll.m_NowWnd != null)
        {
            m_MainScreenControll.m_NowWnd.Leave();
        }
        else
        {
            m_MainScreenControll.NextStep();
        }
        gameObject.SetActive(false);
    }

	/// <summary>
	/// Starts at scale 0.1 and alpha 0 and adds 0.1 to both each frame until alpha reaches 1. That
	/// takes about ten frames, so the scale passes 1 and ends near 1.1. One frame later the scale
	/// is set back to exactly 1.
	/// </summary>
	private IEnumerator ShowDialogEffect()
	{
		m_OtherObjs.transform.localScale = new Vector3(0.1f, 0.1f, 1.0f);
		// m_OtherObjs must carry a UIPanel, because its alpha drives the loop.
		UIPanel pl = m_OtherObjs.GetComponent<UIPanel>();		
		pl.alpha = 0.0f;

		while(pl.alpha <1.0f)
		{
			m_OtherObjs.transform.localScale+=new Vector3(0.1f,0.1f,0);
			pl.alpha+=0.1f;
			yield return new WaitForEndOfFrame();
		}



		yield return new WaitForEndOfFrame();
		m_OtherObjs.transform.localScale = new Vector3(1f,1f,1);
	}
}
