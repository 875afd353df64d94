/*
 * Shows one equipment card and plays its reveal animation. SetData must run first: it looks up the
 * equipment record, builds the hidden equipment sprite, picks three effect names from the rank,
 * and attaches the frame effect and click handler. The ShowCard coroutine then slides the card in
 * and spawns the light effect. It waits for a click or one second, centres the card with a fire
 * effect, and reveals the sprite and rank stars. After two more seconds it removes the light and
 * fire effects and hides the card.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using System;

public class EquipCard : BaseWnd 
{
	/// <summary>
	/// One star per rank step; ShowRanks turns on the first cRank of them and hides the rest.
	/// </summary>
	public UISprite[] m_RankStar;

	/// <summary>
	/// Parent that MakeSprite places the generated equipment sprite under.
	/// </summary>
	public GameObject m_SpriteObject;

    [HideInInspector]
    public DB_EQUIP_DATA m_DBEquip;

	/// <summary>
	/// Frame effect created in SetData as a child of the card; DestroyEffects does not remove it.
	/// </summary>
	private GameObject m_FrameEffectObj;

    [HideInInspector]
    public event Action<EquipCard> OnClick;

	
    //索引
	public int m_Index;

    //實際Sprite物件
	public GameObject m_EquipSpriteObject;

    /// <summary>
    /// Spawned by ShowCard under the MakeItemWnd instance rather than under the card;
    /// DestroyEffects removes it.
    /// </summary>
    private GameObject LightEffectObject;

    private GameObject FireEffectObject;

    /// <summary>
    /// Effect names are chosen by rank in SetData; ranks outside 1 to 5 leave all three as they
    /// were before the call.
    /// </summary>
    private string stLightEffectName = string.Empty;

    private string stFireEffectName = string.Empty;

    private string stFrameEffectName = string.Empty;

	public void SetData (DB_EQUIP_DATA dbEquip, int index)
	{
        // A null record, or an ID missing from the equipment table, leaves the card untouched: no
        // sprite, no effects and no click handler.
        if (dbEquip == null)
            return;

        _EQUIPDATA_ equip = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(dbEquip.uEquipID);

        if (equip == null)
            return;

        // m_DBEquip must be set before MakeSprite runs, because MakeSprite names the sprite object
        // from its uEquipID.
        m_DBEquip = dbEquip;

        m_Index = index;

        MakeSprite(equip);

		// Ranks 1 and 2 share the same names; ranks 3 to 5 each get their own set.
		switch (m_DBEquip.cRank)
		{
			case 1:
			{
                stLightEffectName = "sys_light09b";

                stFireEffectName = "sys_card1";

                stFrameEffectName = "sys_light3b";
			}
			break;

			case 2:
			{
                stLightEffectName = "sys_light09b";

                stFireEffectName = "sys_card1";

                stFrameEffectName = "sys_light3b";
			}
			break;

			case 3:
			{
                stLightEffectName = "sys_light09g";

                stFireEffectName = "sys_card1";

                stFrameEffectName = "sys_light3g" ;
			}
			break;

			case 4:
			{
                stLightEffectName = "sys_light09r";

                stFireEffectName = "sys_card1a-1";

                stFrameEffectName = "sys_light3r";
			}
			break;

			case 5:
			{
                stLightEffectName = "sys_light09y";

                stFireEffectName = "sys_card1b-1";

                stFrameEffectName = "sys_light3y";
			}
			break;
		}

        m_FrameEffectObj = GData.CreateEffectObject("Data/par/Sys_effect/" + stFrameEffectName, transform, 0, new Vector3(0, 0, -5));

        // 設定點擊事件
        UIEventListener.Get(gameObject).onClick = (o) =>
        {
            // The event is read at click time, so handlers added to OnClick after SetData still
            // fire; with no handler the click does nothing.
            if (OnClick != null)
            {
                OnClick(this);
            }
        };
	}

    /// <summary>
    /// Builds a new child of m_SpriteObject at its origin on the Main layer, loads the equip atlas
    /// from the record's face atlas folder, sizes the sprite to its pixels, and leaves it inactive
    /// until ShowCardResult.
    /// </summary>
    private void MakeSprite(_EQUIPDATA_ equip)
    {
        m_EquipSpriteObject = new GameObject();
        m_EquipSpriteObject.transform.parent = m_SpriteObject.transform;
        m_EquipSpriteObject.transform.localPosition = Vector3.zero;
        m_EquipSpriteObject.name = "EquipID_" + m_DBEquip.uEquipID;
        m_EquipSpriteObject.SetLayer(LayerMask.NameToLayer("Main"));

        UISprite equipSprite = m_EquipSpriteObject.AddComponent<UISprite>();
        equipSprite.atlas = GData.dataLoadManager.LoadAtlas(equip.pFaceAtlas + "/equip");
        equipSprite.spriteName = equip.pSprite;
        equipSprite.MakePixelPerfect();

        m_EquipSpriteObject.SetActive(false);
    }

    /// <summary>
    /// Only ranks 3 and 4 have an effect here; any other rank returns null without creating
    /// anything. The instance is placed under trans at localPosition and registered with
    /// RenderQueueController.
    /// </summary>
    private GameObject SpecialEffect(Transform trans, Vector3 localPosition, byte rank)
	{
		string effectPath = "Data/par/Sys_effect/";
		string effectName = string.Empty;

		switch (rank)
		{
		case 4:
			effectName = "sys_light3r";
			break;

		case 3:
			effectName = "sys_light3y";
			break;
		}
        if (effectName != string.Empty)
        {
            GameObject effect = (GameObject)GameObject.Instantiate(GData.dataLoadManager.LoadObject(effectPath + effectName));
            GameMainObject.InitTransform(trans, effect.transform, localPosition);
            effect.SetLayer(LayerMask.NameToLayer("Main"));
            RenderQueueController.AddRenderQueueController(effect);

            return effect;
        }

        return null;
	}

    /// <summary>
    /// The wait ends on the first frame that sees a left mouse press, or once the summed frame time
    /// reaches one second, so a click cuts the slide-in short. Without a click the reveal takes
    /// about three seconds: one waiting, one with the fire effect and one showing the result.
    /// </summary>
    public IEnumerator ShowCard()
    {
        GetComponent<TweenPosition>().enabled = true;
        gameObject.SetActive(true);

        float fTime = 0;

        yield return new WaitUntil(() =>
        {
            fTime += Time.deltaTime;

            // LightEffectObject is null only on the first pass, so the light effect is spawned
            // once and not again while it exists.
            if (fTime < 1 && LightEffectObject == null)
            {
                LightEffectObject = GData.CreateEffectObject("Data/par/Sys_effect/" + stLightEffectName, MakeItemWnd.g_Instance.transform, 3, new Vector3(0, 0, -260));
            }

            if (Input.GetMouseButtonDown(0) || fTime >= 1)
                return true;

            return false;
        });

        // Stops the slide tween wherever it is and snaps the card to its parent's origin, so an
        // early click does not leave it midway.
        MoveCardToCenter();

        FireEffectObject = GData.CreateEffectObject("Data/par/Sys_effect/" + stFireEffectName, transform, 1, new Vector3(0, 0, -5));

        yield return new WaitForSeconds(1);

        ShowCardResult();

        yield return new WaitForSeconds(1);

        DestroyEffects();

        gameObject.SetActive(false);
    }

    private void MoveCardToCenter()
    {
        GetComponent<TweenPosition>().enabled = false;
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Public, so the final state can be shown without the animation; it centres and activates the
    /// card itself.
    /// </summary>
    public void ShowCardResult()
    {
        MoveCardToCenter();
        m_EquipSpriteObject.SetActive(true);
        gameObject.SetActive(true);
        ShowRanks();
    }

    public void DestroyEffects()
    {
        if (LightEffectObject != null)
            DestroyImmediate(LightEffectObject);

        if (FireEffectObject != null)
            DestroyImmediate(FireEffectObject);
    }

    /// <summary>
    /// With five stars and cRank 3, stars 0 to 2 show and stars 3 to 4 hide; a rank at or above the
    /// star count shows them all.
    /// </summary>
    private void ShowRanks()
    {
        for (int i = 0; i < m_RankStar.Length; i++)
        {
            if (i < m_DBEquip.cRank)
            {
                m_RankStar[i].gameObject.SetActive(true);
            }
            else
            {
                m_RankStar[i].gameObject.SetActive(false);
            }
        }
    }
}
