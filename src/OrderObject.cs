/*
 * Builds a sort-and-filter dropdown for hero, equipment or item lists and applies the chosen rule
 * to lists the caller passes in. Create loads the UI prefab, stores the list kind and a refresh
 * callback, then SetData restores the last choice from PlayerPrefs and builds one button per
 * option. Picking an option goes through Order and the direction toggle goes through
 * SwitchSequence; both write PlayerPrefs and then invoke the callback. The Get...OrderList methods
 * read m_Index and m_IsDescending to filter and sort, so those two fields carry the menu's state
 * to any list built after the callback fires.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN;
using TELRELIN.GameData;

public class OrderObject : MonoBehaviour
{ 
	/// <summary>
	/// Chooses which enum below interprets m_Index, which PlayerPrefs keys are used and how many
	/// option buttons SetData creates.
	/// </summary>
	public enum OrderType : byte 
	{ 
		None = 0,
		Hero = 1,
		Equip = 2,
		Item = 3,
	}

	/// <summary>
	/// Values 0 to 8 are both the option button indexes and the values stored under the HeroOrder
	/// key, so reordering or inserting members changes what saved preferences mean.
	/// </summary>
	public enum HeroOrderType : int
	{
		None = -1,
		Get = 0,
		Rank = 1,
		Attack = 2,
		Saber = 3,
		Rider = 4,
		Caster = 5,
		Priest = 6,
		Pope = 7,
		Archer = 8,
	}
	/// <summary>
	/// Values 0 to 9 match the ten buttons SetData creates for Equip and the value stored under
	/// EquipOrder.
	/// </summary>
	public enum EquipOrderType : int
	{
		None = -1,
		All = 0,
		Star = 1,
		GetTime = 2,
		Attack = 3,
		HeroWarrior = 4,             //战士
		HeroKnight = 5,              //骑士
		HeroMaster = 6,
		HeroSage = 7,
		HeroBishop = 8,
		HeroArcher = 9,
	}
	/// <summary>
	/// Values 0 to 7 match the eight buttons SetData creates for Item and the value stored under
	/// ItemOrder.
	/// </summary>
	public enum ItemOrderType : int
	{
		None = -1,
		All = 0,
		HeroRankUp = 1,
		HeroSurmount = 2,
		Gift = 3,
		EquipAffix = 4,
		EquipRankUp = 5,
		OpenBox = 6,
		Other = 7,
	}

	public UISprite m_Button;
	public UILabel m_Label;
	public GameObject m_Menu;
	public GameObject m_Block;
	public UIGrid m_OrderButtonsGrid;
	public GameObject m_SequenceSwitch;
	public UILabel m_SequenceSwitchLabel;

	/// <summary>
	/// Selected option for the current OrderType, cast to the matching enum by GetOrderText and the
	/// Get...OrderList methods; a value outside the enum matches no case.
	/// </summary>
	[HideInInspector]
	public int m_Index;
	[HideInInspector]
	public bool m_IsDescending;

	/// <summary>
	/// Set only in Create; None makes SetData, Order and SwitchSequence return early.
	/// </summary>
	private OrderType m_OrderType;
	/// <summary>
	/// Filled in creation order, so list position equals the option index each button passes to
	/// Order.
	/// </summary>
	private List<OrderButton> m_OrderButtonList = new List<OrderButton>();

	/// <summary>
	/// Invoked after every option change or direction change so the owner can rebuild its list;
	/// Create refuses a null value, so the calls here never see null.
	/// </summary>
	private Action m_OrderAction;

    /// <summary>
    /// Returns null for OrderType.None or a null callback, so callers must check the result before
    /// use.
    /// </summary>
    public static OrderObject Create(Transform parentTransform, Vector3 localPosition, OrderType orderType, Action orderAction)
	{
        if(orderType == OrderType.None || orderAction == null) { return null; }
        var orderobject = GData.dataLoadManager.LoadUI<OrderObject>("THSGUIEx/Other/OrderObject", true);
		orderobject.transform.SetParent(parentTransform);
		orderobject.transform.localPosition = localPosition;
		// Moves the block to the world origin, then changes only its local depth to 10 while
		// keeping the x and y that placement produced.
		orderobject.m_Block.transform.position = Vector3.zero;
		orderobject.m_Block.transform.localPosition = new Vector3(orderobject.m_Block.transform.localPosition.x, orderobject.m_Block.transform.localPosition.y, 10);
		orderobject.m_OrderType = orderType;
		orderobject.m_OrderAction = orderAction;

        // Runs after m_OrderType and m_OrderAction are set, because SetData branches on the type
        // and the click handlers it wires call the action.
        orderobject.SetData();

		return orderobject;
	}
	
	/// <summary>
	/// Restores saved state, builds the option buttons and wires every click handler; Create calls
	/// it once, and a second call would add a further set of buttons to m_OrderButtonList.
	/// </summary>
	private void SetData()
	{
		switch(m_OrderType)
		{
		case OrderType.None:
			return;
		case OrderType.Hero:
			// With no saved preference the index defaults to 0 and the descending default of 1
			// turns into true, so a first run shows option 0 in descending order.
			m_Index = PlayerPrefs.GetInt("HeroOrder", 0);
			m_IsDescending = PlayerPrefs.GetInt("HeroOrderDescending", 1) == 1;

			// Nine buttons cover HeroOrderType values Get (0) through Archer (8); None (-1) gets
			// no button.
			CreateOrderButtons(9);

			// Each delegate passes a literal index instead of capturing a loop variable, so button
			// k always calls Order(k).
			UIEventListener.Get(m_OrderButtonList[0]).onClick = delegate(GameObject x){ Order(0); };
			UIEventListener.Get(m_OrderButtonList[1]).onClick = delegate(GameObject x){ Order(1); };
			UIEventListener.Get(m_OrderButtonList[2]).onClick = delegate(GameObject x){ Order(2); };
			UIEventListener.Get(m_OrderButtonList[3]).onClick = delegate(GameObject x){ Order(3); };
			UIEventListener.Get(m_OrderButtonList[4]).onClick = delegate(GameObject x){ Order(4); };
			UIEventListener.Get(m_OrderButtonList[5]).onClick = delegate(GameObject x){ Order(5); };
			UIEventListener.Get(m_OrderButtonList[6]).onClick = delegate(GameObject x){ Order(6); };
			UIEventListener.Get(m_OrderButtonList[7]).onClick = delegate(GameObject x){ Order(7); };
			UIEventListener.Get(m_OrderButtonList[8]).onClick = delegate(GameObject x){ Order(8); };
			break;
		case OrderType.Equip:
			m_Index = PlayerPrefs.GetInt("EquipOrder", 0);
			m_IsDescending = PlayerPrefs.GetInt("EquipOrderDescending", 1) == 1;
			
			CreateOrderButtons(10);
			
			UIEventListener.Get(m_OrderButtonList[0]).onClick = delegate(GameObject x){ Order(0); };
			UIEventListener.Get(m_OrderButtonList[1]).onClick = delegate(GameObject x){ Order(1); };
			UIEventListener.Get(m_OrderButtonList[2]).onClick = delegate(GameObject x){ Order(2); };
			UIEventListener.Get(m_OrderButtonList[3]).onClick = delegate(GameObject x){ Order(3); };
			UIEventListener.Get(m_OrderButtonList[4]).onClick = delegate(GameObject x){ Order(4); };
			UIEventListener.Get(m_OrderButtonList[5]).onClick = delegate(GameObject x){ Order(5); };
			UIEventListener.Get(m_OrderButtonList[6]).onClick = delegate(GameObject x){ Order(6); };
			UIEventListener.Get(m_OrderButtonList[7]).onClick = delegate(GameObject x){ Order(7); };
			UIEventListener.Get(m_OrderButtonList[8]).onClick = delegate(GameObject x){ Order(8); };
			UIEventListener.Get(m_OrderButtonList[9]).onClick = delegate(GameObject x){ Order(9); };
			break;
		case OrderType.Item:
			m_Index = PlayerPrefs.GetInt("ItemOrder", 0);
			m_IsDescending = PlayerPrefs.GetInt("ItemOrderDescending", 1) == 1;
			
			CreateOrderButtons(8);
			
			UIEventListener.Get(m_OrderButtonList[0]).onClick = delegate(GameObject x){ Order(0); };
			UIEventListener.Get(m_OrderButtonList[1]).onClick = delegate(GameObject x){ Order(1); };
			UIEventListener.Get(m_OrderButtonList[2]).onClick = delegate(GameObject x){ Order(2); };
			UIEventListener.Get(m_OrderButtonList[3]).onClick = delegate(GameObject x){ Order(3); };
			UIEventListener.Get(m_OrderButtonList[4]).onClick = delegate(GameObject x){ Order(4); };
			UIEventListener.Get(m_OrderButtonList[5]).onClick = delegate(GameObject x){ Order(5); };
			UIEventListener.Get(m_OrderButtonList[6]).onClick = delegate(GameObject x){ Order(6); };
			UIEventListener.Get(m_OrderButtonList[7]).onClick = delegate(GameObject x){ Order(7); };
			break;
		}

		// Shows the restored option's text, which is an empty string if the saved index has no
		// matching enum case.
		m_Label.text = GetOrderText(m_Index);
		SetSequenceSwitchLabel();
		m_OrderButtonsGrid.Reposition();

		// The menu opens from the main button and closes when the block is clicked, so the block
		// dismisses the menu on a click outside the options.
		UIEventListener.Get(m_Button).onClick = delegate(GameObject x){ m_Menu.SetActive(true); };
		UIEventListener.Get(m_Block).onClick = delegate(GameObject x){ m_Menu.SetActive(false); };
		UIEventListener.Get(m_SequenceSwitch).onClick = delegate(GameObject x){ SwitchSequence(); };
	}

	/// <summary>
	/// Creates nAmount buttons under the grid, labelling button i with the text for index i;
	/// SetData calls Reposition afterwards to lay them out.
	/// </summary>
	private void CreateOrderButtons(int nAmount)
	{
		for(int i=0; i<nAmount; i++)
		{
			OrderButton orderButton = OrderButton.Create(m_OrderButtonsGrid.transform);
			orderButton.m_ButtonLabel.text = GetOrderText(i);
			m_OrderButtonList.Add(orderButton);
		}
	}

	/// <summary>
	/// Maps an index to display text through a nested switch on m_OrderType and then on the
	/// matching enum, fetching each label from _STRINGDATA_ by id.
	/// </summary>
	private string GetOrderText(int nIndex)
	{
		switch(m_OrderType)
		{
		case OrderType.Hero:
		{
			switch((HeroOrderType)nIndex)
			{
			case HeroOrderType.Get:
				return _STRINGDATA_.GetString(2504);
			case HeroOrderType.Rank:
				return _STRINGDATA_.GetString(1025);
			case HeroOrderType.Attack:
				return _STRINGDATA_.GetString(1028);
			case HeroOrderType.Saber:
				return _STRINGDATA_.GetString(401);
			case HeroOrderType.Rider:
				return _STRINGDATA_.GetString(402);
			case HeroOrderType.Caster:
				return _STRINGDATA_.GetString(403);
			case HeroOrderType.Priest:
				return _STRINGDATA_.GetString(404);
			case HeroOrderType.Pope:
				return _STRINGDATA_.GetString(405);
			case HeroOrderType.Archer:
                return _STRINGDATA_.GetString(406);
			}
			break;
		}
		case OrderType.Equip:
		{
			switch((EquipOrderType)nIndex)
			{
			case EquipOrderType.All:
				return _STRINGDATA_.GetString(2836);
			case EquipOrderType.Star:
				return _STRINGDATA_.GetString(2837);
			case EquipOrderType.GetTime:
				return _STRINGDATA_.GetString(2838);
			case EquipOrderType.Attack:
				return _STRINGDATA_.GetString(2839);
			case EquipOrderType.HeroWarrior:
				return _STRINGDATA_.GetString(2843);
			case EquipOrderType.HeroKnight:
				return _STRINGDATA_.GetString(2844);
			case EquipOrderType.HeroMaster:
				return _STRINGDATA_.GetString(2845);
			case EquipOrderType.HeroSage:
				return _STRINGDATA_.GetString(2846);
			case EquipOrderType.HeroBishop:
				return _STRINGDATA_.GetString(2847);
			case EquipOrderType.HeroArcher:
				return _STRINGDATA_.GetString(2848);
			}
			break;
		}
		case OrderType.Item:
		{
			switch((ItemOrderType)nIndex)
			{
			case ItemOrderType.All:
				return _STRINGDATA_.GetString(2504);
			case ItemOrderType.HeroRankUp:
				return _STRINGDATA_.GetString(2505);
			case ItemOrderType.HeroSurmount:
				return _STRINGDATA_.GetString(2506);
			case ItemOrderType.Gift:
				return _STRINGDATA_.GetString(2507);
			case ItemOrderType.EquipAffix:
				return _STRINGDATA_.GetString(2508);
			case ItemOrderType.EquipRankUp:
				return _STRINGDATA_.GetString(2509);
			case ItemOrderType.OpenBox:
				return _STRINGDATA_.GetString(2510);
			case ItemOrderType.Other:
				return _STRINGDATA_.GetString(2511);
			}
			break;
		}
		}
		// Reached for OrderType.None or for an index with no case, such as -1 or 9 for Item.
		return string.Empty;
	}

	/// <summary>
	/// Flips the direction, refreshes the toggle label and saves only the direction key; the
	/// selected index and the menu's open state stay as they are.
	/// </summary>
	private void SwitchSequence()
	{
		m_IsDescending = !m_IsDescending;
		SetSequenceSwitchLabel();

		switch(m_OrderType)
		{
		case OrderType.None:
			return;
		case OrderType.Hero:
			PlayerPrefs.SetInt("HeroOrderDescending", m_IsDescending ? 1 : 0);
			break;
		case OrderType.Equip:
			PlayerPrefs.SetInt("EquipOrderDescending", m_IsDescending ? 1 : 0);
			break;
		case OrderType.Item:
			PlayerPrefs.SetInt("ItemOrderDescending", m_IsDescending ? 1 : 0);
			break;
		}

		// Called even for a type with no direction key, since None returns before reaching this
		// line.
		m_OrderAction();
	}

	/// <summary>
	/// Picks between two fixed label strings based only on m_IsDescending.
	/// </summary>
	private void SetSequenceSwitchLabel()
	{
		if(m_IsDescending)
		{
			m_SequenceSwitchLabel.text = "順";
		}
		else
		{
			m_SequenceSwitchLabel.text = "逆";
		}
	}

	/// <summary>
	/// Saves the index and the current direction when isSave is true, updates the label, closes the
	/// menu and fires the callback.
	/// </summary>
	public void Order(int nIndex, bool isSave = true)
	{
		switch(m_OrderType)
		{
		case OrderType.None:
			return;
		case OrderType.Hero:
			if(isSave)
			{
				PlayerPrefs.SetInt("HeroOrder", nIndex);
				PlayerPrefs.SetInt("HeroOrderDescending", m_IsDescending ? 1 : 0);
			}
			// The label is read back from PlayerPrefs, so with isSave false it keeps showing the
			// stored option while m_Index still becomes nIndex.
			m_Label.text = GetOrderText(PlayerPrefs.GetInt("HeroOrder", 0));
			break;
		case OrderType.Equip:
			if(isSave)
			{
				PlayerPrefs.SetInt("EquipOrder", nIndex);
				PlayerPrefs.SetInt("EquipOrderDescending", m_IsDescending ? 1 : 0);
			}
			m_Label.text = GetOrderText(PlayerPrefs.GetInt("EquipOrder", 0));
			break;
		case OrderType.Item:
			if(isSave)
			{
				PlayerPrefs.SetInt("ItemOrder", nIndex);
				PlayerPrefs.SetInt("ItemOrderDescending", m_IsDescending ? 1 : 0);
			}
			m_Label.text = GetOrderText(PlayerPrefs.GetInt("ItemOrder", 0));
			break;
		}

		// Set after the switch, so for OrderType.None the early return leaves m_Index unchanged
		// and the callback is not fired.
		m_Index = nIndex;
		m_Menu.SetActive(false);

		// Runs after m_Index and the label are updated, so a list rebuilt inside the callback sees
		// the new choice.
		m_OrderAction();
	}

	/// <summary>
	/// Returns a new list, since LINQ sorting and FindAll both copy, so the input list is never
	/// reordered. Get and Attack return right after their own sort; the other cases filter and then
	/// fall through to the shared rank sort.
	/// </summary>
	public List<DB_HERO_DATA> GetHeroOrderList(List<DB_HERO_DATA> dbHeroDataList)
	{
		List<DB_HERO_DATA> resultHeroDataList = new List<DB_HERO_DATA>();

		switch((HeroOrderType)m_Index)
		{
		case HeroOrderType.Get:
			if(m_IsDescending)
			{
				resultHeroDataList = dbHeroDataList.OrderByDescending(data => data.lUniqueID).ToList();
			}
			else
			{
				resultHeroDataList = dbHeroDataList.OrderBy(data => data.lUniqueID).ToList();
			}
			return resultHeroDataList;
		case HeroOrderType.Rank:
			// Rank keeps every hero and relies on the shared rank and level sort below.
			resultHeroDataList = dbHeroDataList;
			break;
		case HeroOrderType.Attack:
			if(m_IsDescending)
			{
				// Sorts by element 1 of the array GetHeroBaseAttr returns; OrderBy is stable, so
				// heroes with equal values keep their input order.
				resultHeroDataList = dbHeroDataList.OrderByDescending(data => GData.PlayerParams.GetHeroBaseAttr(data)[1]).ToList();
			}
			else
			{
				resultHeroDataList = dbHeroDataList.OrderBy(data => GData.PlayerParams.GetHeroBaseAttr(data)[1]).ToList();
			}
			return resultHeroDataList;
		case HeroOrderType.Saber:
			// The profession filters call _HERODATA_.GetData for each hero; an unmatched index
			// leaves the empty list from the declaration, so the result is empty.
			resultHeroDataList = dbHeroDataList.FindAll(data => _HERODATA_.GetData(data.heroID).eProfessionType == _HERODATA_.ProfessionType.WARRIOR);
			break;
		case HeroOrderType.Rider:
			resultHeroDataList = dbHeroDataList.FindAll(data => _HERODATA_.GetData(data.heroID).eProfessionType == _HERODATA_.ProfessionType.GSR);
			break;
		case HeroOrderType.Caster:
			resultHeroDataList = dbHeroDataList.FindAll(data => _HERODATA_.GetData(data.heroID).eProfessionType == _HERODATA_.ProfessionType.SSR);
			break;
		case HeroOrderType.Priest:
			resultHeroDataList = dbHeroDataList.FindAll(data => _HERODATA_.GetData(data.heroID).eProfessionType == _HERODATA_.ProfessionType.MASTER);
			break;
		case HeroOrderType.Pope:
			resultHeroDataList = dbHeroDataList.FindAll(data => _HERODATA_.GetData(data.heroID).eProfessionType == _HERODATA_.ProfessionType.PRIEST);
			break;
		case HeroOrderType.Archer:
			resultHeroDataList = dbHeroDataList.FindAll(data => _HERODATA_.GetData(data.heroID).eProfessionType == _HERODATA_.ProfessionType.FIGHTER);
			break;
		}

		// Direction applies only to rank; level is always descending as the tie-breaker. For
		// example, ascending with ranks 2/level 5, 1/level 3 and 1/level 7 gives 1/7, 1/3, 2/5.
		if(m_IsDescending)
		{
			return resultHeroDataList.OrderByDescending(data => data.rank).ThenByDescending(data => data.level).ToList();
		}
		else
		{
			return resultHeroDataList.OrderBy(data => data.rank).ThenByDescending(data => data.level).ToList();
		}
	}

	/// <summary>
	/// Follows the same pattern as GetHeroOrderList: All, GetTime and Attack return a single-key
	/// sort, and the other cases filter and then sort by cRank with cLevel descending.
	/// </summary>
	public List<DB_EQUIP_DATA> GetEquipOrderList(List<DB_EQUIP_DATA> dbEquipDataList)
	{
		List<DB_EQUIP_DATA> resultEquipDataList = new List<DB_EQUIP_DATA>();

		switch((EquipOrderType)m_Index)
		{
		case EquipOrderType.All:
			if(m_IsDescending)
			{
				resultEquipDataList = dbEquipDataList.OrderByDescending(data => data.uEquipID).ToList();
			}
			else
			{
				resultEquipDataList = dbEquipDataList.OrderBy(data => data.uEquipID).ToList();
			}
			return resultEquipDataList;
		case EquipOrderType.Star:
			resultEquipDataList = dbEquipDataList;
			break;
		case EquipOrderType.GetTime:
			if(m_IsDescending)
			{
				resultEquipDataList = dbEquipDataList.OrderByDescending(data => data.lUniqueID).ToList();
			}
			else
			{
				resultEquipDataList = dbEquipDataList.OrderBy(data => data.lUniqueID).ToList();
			}
			return resultEquipDataList;
		case EquipOrderType.Attack:
			if(m_IsDescending)
			{
				// Sorts by element 0 of the array GetEquipAttr returns, in the selected direction.
				resultEquipDataList = dbEquipDataList.OrderByDescending(data => GData.PlayerParams.GetEquipAttr(data)[0]).ToList();
			}
			else
			{
				resultEquipDataList = dbEquipDataList.OrderBy(data => GData.PlayerParams.GetEquipAttr(data)[0]).ToList();
			}
			return resultEquipDataList;
		case EquipOrderType.HeroWarrior:
			// Each class filter keeps equipment whose cGrowUpFormula equals one of two values,
			// here 1 or 2; the pairs across the six cases are disjoint.
			resultEquipDataList = dbEquipDataList.FindAll(data => _EQUIPDATA_.GetData(data.uEquipID).cGrowUpFormula == 1 || _EQUIPDATA_.GetData(data.uEquipID).cGrowUpFormula == 2);
			break;
		case EquipOrderType.HeroKnight:
			resultEquipDataList = dbEquipDataList.FindAll(data => _EQUIPDATA_.GetData(data.uEquipID).cGrowUpFormula == 3 || _EQUIPDATA_.GetData(data.uEquipID).cGrowUpFormula == 4);
			break;
		case EquipOrderType.HeroMaster:
			resultEquipDataList = dbEquipDataList.FindAll(data => _EQUIPDATA_.GetData(data.uEquipID).cGrowUpFormula == 11 || _EQUIPDATA_.GetData(data.uEquipID).cGrowUpFormula == 12);
			break;
		case EquipOrderType.HeroSage:
			resultEquipDataList = dbEquipDataList.FindAll(data => _EQUIPDATA_.GetData(data.uEquipID).cGrowUpFormula == 5 || _EQUIPDATA_.GetData(data.uEquipID).cGrowUpFormula == 6);
			break;
		case EquipOrderType.HeroBishop:
			resultEquipDataList = dbEquipDataList.FindAll(data => _EQUIPDATA_.GetData(data.uEquipID).cGrowUpFormula == 7 || _EQUIPDATA_.GetData(data.uEquipID).cGrowUpFormula == 8);
			break;
		case EquipOrderType.HeroArcher:
			resultEquipDataList = dbEquipDataList.FindAll(data => _EQUIPDATA_.GetData(data.uEquipID).cGrowUpFormula == 9 || _EQUIPDATA_.GetData(data.uEquipID).cGrowUpFormula == 10);
			break;
		}

		// As with heroes, direction affects only cRank; equal ranks always list the higher cLevel
		// first.
		if(m_IsDescending)
		{
			return resultEquipDataList.OrderByDescending(data => data.cRank).ThenByDescending(data => data.cLevel).ToList();
		}
		else
		{
			return resultEquipDataList.OrderBy(data => data.cRank).ThenByDescending(data => data.cLevel).ToList();
		}
	}

	/// <summary>
	/// Always ends with an ItemID sort in the selected direction, with Num descending for equal
	/// ItemIDs, whichever filter was applied.
	/// </summary>
	public List<DB_ITEM_DATA> GetItemOrderList(List<DB_ITEM_DATA> dbItemDataList)
	{
		List<DB_ITEM_DATA> resultItemDataList = new List<DB_ITEM_DATA>();
		
		switch((ItemOrderType)m_Index)
		{
		case ItemOrderType.All:
			// All keeps every item, including any whose cType none of the filters below selects.
			resultItemDataList = dbItemDataList;
			break;
		case ItemOrderType.HeroRankUp:
			resultItemDataList = dbItemDataList.FindAll(data => _ITEMDATA_.GetData(data.ItemID).cType == 2);
			break;
		case ItemOrderType.HeroSurmount:
			resultItemDataList = dbItemDataList.FindAll(data => _ITEMDATA_.GetData(data.ItemID).cType == 27);
			break;
		case ItemOrderType.Gift:
			resultItemDataList = dbItemDataList.FindAll(data => _ITEMDATA_.GetData(data.ItemID).cType == 1);
			break;
		case ItemOrderType.EquipAffix:
			resultItemDataList = dbItemDataList.FindAll(data => _ITEMDATA_.GetData(data.ItemID).cType == 29);
			break;
		case ItemOrderType.EquipRankUp:
			resultItemDataList = dbItemDataList.FindAll(data => _ITEMDATA_.GetData(data.ItemID).cType == 3);
			break;
		case ItemOrderType.OpenBox:
			resultItemDataList = dbItemDataList.FindAll(data => _ITEMDATA_.GetData(data.ItemID).cType == 22);
			break;
		case ItemOrderType.Other:
			// Other keeps items whose cType is one of the listed values. cType 6, like any value
			// above 29, is matched by no filter and appears only under All.
			resultItemDataList = dbItemDataList.FindAll(data => _ITEMDATA_.GetData(data.ItemID).cType == 4 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 5 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 7 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 8 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 9 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 10 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 11 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 12 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 13 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 14 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 15 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 16 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 17 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 18 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 19 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 20 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 21 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 23 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 24 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 25 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 26 ||
			                                                     _ITEMDATA_.GetData(data.ItemID).cType == 28);
			break;
		}
		
		// For example, descending with ItemID 5/Num 2, 5/Num 9 and 3/Num 1 gives 5/9, 5/2, 3/1;
		// ascending gives 3/1, 5/9, 5/2.
		if(m_IsDescending)
		{
			return resultItemDataList.OrderByDescending(data => data.ItemID).ThenByDescending(data => data.Num).ToList();
		}
		else
		{
			return resultItemDataList.OrderBy(data => data.ItemID).ThenByDescending(data => data.Num).ToList();
		}
    }
}
