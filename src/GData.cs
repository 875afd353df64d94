using UnityEngine;
using System;
using TELRELIN.Data;

/// <summary>
/// The game's shared objects: the loader, the player's data and the server's clock.
/// </summary>
public static class GData
{
    public static DataLoadManager dataLoadManager;

    public static PlayerParams PlayerParams;

    /// <summary>
    /// The server's clock. No clock message comes from a server here, so it follows the device's.
    /// </summary>
    public static DateTime ServerTime
    {
        get { return DateTime.Now; }
    }

    /// <summary>
    /// 建立特效物件: the effect's prefab under parent at localPosition, on the "Main" layer, with
    /// a RenderQueueController holding renderQueue.
    /// </summary>
    public static GameObject CreateEffectObject(string path, Transform parent, int renderQueue, Vector3 localPosition)
    {
        GameObject effect = (GameObject)GameObject.Instantiate(dataLoadManager.LoadObject(path));
        GameMainObject.InitTransform(parent, effect.transform, localPosition);
        effect.SetLayer(LayerMask.NameToLayer("Main"));
        RenderQueueController.AddRenderQueueController(effect, renderQueue);
        return effect;
    }
}
