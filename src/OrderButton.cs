/*
 * Builds a sort-menu choice from its prefab and places it under the given parent at its origin,
 * with unit scale.
 */
using UnityEngine;

/// <summary>
/// One choice of the sort menu.
/// </summary>
public class OrderButton : MonoBehaviour
{
    public UILabel m_ButtonLabel;

    public static OrderButton Create(Transform parent)
    {
        OrderButton orderButton = GData.dataLoadManager.LoadUI<OrderButton>("THSGUIEx/Other/OrderButton");
        GameMainObject.InitTransform(parent, orderButton.transform, Vector3.zero);
        return orderButton;
    }
}
