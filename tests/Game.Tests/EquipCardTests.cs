/*
 * Tests the equipment reveal card. A MakeItemWnd built from a list of equipment records shows one
 * EquipCard at a time: the card flies in, then a press or a second's wait snaps it into place, and
 * the equipment appears and then hides before the next card. Each test starts a fresh game with
 * one hero through TestGame.Start. NewCard builds a single card on its own under the main screen,
 * so a test can check it without the window.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using static TestGame;

// The equipment reveal: EquipCard, set going by MakeItemWnd.
public class EquipCardTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own fresh start.
    /// </summary>
    public EquipCardTests()
    {
        Start(new[] { Hero(1, 1, 12, 1) });
    }

    /// <summary>
    /// Loads the card prefab, places it under the main screen at the zero position, then hands it
    /// the record with 0 as the second argument.
    /// </summary>
    private static EquipCard NewCard(DB_EQUIP_DATA equip)
    {
        EquipCard card = GData.dataLoadManager.LoadUI<EquipCard>("THSGUIEx/MakeItem/EquipCard");
        GameMainObject.InitTransform(MainScreenControll.g_Instance.transform, card.transform, Vector3.zero);
        card.SetData(equip, 0);
        return card;
    }

    /// <summary>
    /// Each rank star maps to whether it is shown; a rank-3 record gives three trues and then two
    /// falses.
    /// </summary>
    private static bool[] Stars(EquipCard card)
    {
        return card.m_RankStar.Select(s => s.gameObject.activeSelf).ToArray();
    }

    [Fact]
    public void Reveal_FliesInLightsWaitsSnapsShowsTheEquipmentAndHides_OneCardAfterAnother()
    {
        MakeItemWnd wnd = MakeItemWnd.Create(new[] { Equip(50, 1005, 3), Equip(51, 1002, 1) });
        EquipCard card = All<EquipCard>().Single();
        Assert.True(card.gameObject.activeSelf);
        Assert.True(card.GetComponent<TweenPosition>().enabled);

        // Half a second in, the card is still in flight and the window's light effect exists, but
        // the card's own flash has not been added yet.
        EngineLoop.RunSeconds(0.5f);
        Assert.NotNull(Child(wnd, "sys_light09g(Clone)"));
        Assert.NotEqual(Vector3.zero, card.transform.localPosition);
        Assert.Null(Child(card, "sys_card1(Clone)"));

        // A press skips the rest of the flight: one frame later the card is at zero, the tween is
        // off and the flash is on, while the sprite is still hidden.
        EngineLoop.PressMouseButton();
        EngineLoop.Frame();
        Assert.Equal(Vector3.zero, card.transform.localPosition);
        Assert.False(card.GetComponent<TweenPosition>().enabled);
        Assert.NotNull(Child(card, "sys_card1(Clone)"));
        Assert.False(card.m_EquipSpriteObject.activeSelf);

        // One more second shows the sprite, named after the equipment ID and using the sprite name
        // "equip" plus that ID.
        EngineLoop.RunSeconds(1);
        Assert.True(card.m_EquipSpriteObject.activeSelf);
        Assert.Equal("EquipID_1005", card.m_EquipSpriteObject.name);
        Assert.Equal("equip1005", card.m_EquipSpriteObject.GetComponent<UISprite>().spriteName);
        Assert.Equal(new[] { true, true, true, false, false }, Stars(card));
        // The second card does not exist until the first is done.
        Assert.Single(All<EquipCard>());

        // After one more second the card hides and both effects are removed.
        EngineLoop.RunSeconds(1);
        Assert.False(card.gameObject.activeSelf);
        Assert.Null(Child(wnd, "sys_light09g(Clone)"));
        Assert.Null(Child(card, "sys_card1(Clone)"));

        // The second card waits its full second without a press.
        EquipCard second = All<EquipCard>().Last();
        Assert.Equal(1002u, second.m_DBEquip.uEquipID);
        // With no press, 0.9 seconds is not enough for the card to land, but 1.1 seconds is.
        EngineLoop.RunSeconds(0.9f);
        Assert.NotEqual(Vector3.zero, second.transform.localPosition);
        EngineLoop.RunSeconds(0.2f);
        Assert.Equal(Vector3.zero, second.transform.localPosition);
        // The second card then needs a further two seconds to show and hide, and after the last
        // card the window is gone.
        EngineLoop.RunSeconds(2.1f);
        Assert.True(MakeItemWnd.g_Instance == null);
    }

    [Fact]
    public void ShowCardResult_ShowsAtOnce_AndATapRaisesOnClick()
    {
        EquipCard card = NewCard(Equip(50, 1001, 2));
        EquipCard clicked = null;
        card.OnClick += c => clicked = c;

        // Shows the finished card at once, with no flight.
        card.ShowCardResult();

        Assert.True(card.gameObject.activeSelf);
        Assert.True(card.m_EquipSpriteObject.activeSelf);
        Assert.Equal(new[] { true, true, false, false, false }, Stars(card));
        // Tapping the card raises OnClick and passes the card itself.
        Tap(card.gameObject);
        Assert.Same(card, clicked);
    }

    [Fact]
    public void Ranks_ChooseTheirEffects_AndAMissingRecordLeavesTheCardUnset()
    {
        // There is one frame effect per rank from 1 to 5, and ranks 1 and 2 share the same frame.
        string[] frames = { "sys_light3b", "sys_light3b", "sys_light3g", "sys_light3r", "sys_light3y" };
        for (int rank = 1; rank <= 5; rank++)
        {
            EquipCard card = NewCard(Equip(50 + rank, 1001, (byte)rank));
            Assert.NotNull(Child(card, frames[rank - 1] + "(Clone)"));
            // The effect is put on the "Main" layer.
            Assert.Equal(LayerMask.NameToLayer("Main"), Child(card, frames[rank - 1] + "(Clone)").layer);
        }

        // A null record and an ID of 999 both leave the card unset, with no record and no click
        // listener.
        foreach (EquipCard unset in new[] { NewCard(null), NewCard(Equip(60, 999, 3)) })
        {
            Assert.Null(unset.m_DBEquip);
            Assert.Null(unset.GetComponent<UIEventListener>());
            // Only the sprite holder and the stars: no effect was added.
            Assert.Equal(1 + unset.m_RankStar.Length, unset.transform.childCount);
        }

        // The reveal removes unset cards at once and shows only the set ones, then closes.
        MakeItemWnd wnd = MakeItemWnd.Create(new[] { null, Equip(60, 999, 3), Equip(61, 1002, 1) });
        // Of the three entries, only the card with unique ID 61 ends up under the window.
        EquipCard shown = All<EquipCard>().Single(c => c.transform.parent == wnd.transform);
        Assert.Equal(61, shown.m_DBEquip.lUniqueID);
        // A single card needs about 3.2 seconds before the window closes.
        EngineLoop.RunSeconds(3.2f);
        Assert.True(MakeItemWnd.g_Instance == null);
    }
}
