using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// Puts the object and all its children on the layer.
    /// </summary>
    public static void SetLayer(this GameObject go, int layer)
    {
        go.layer = layer;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            go.transform.GetChild(i).gameObject.SetLayer(layer);
        }
    }

    public static void SetActive(this Component component, bool value)
    {
        component.gameObject.SetActive(value);
    }
}
