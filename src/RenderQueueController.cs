using UnityEngine;

/// <summary>
/// Keeps an effect's render queue, so that it draws over the UI it stands on.
/// </summary>
public class RenderQueueController : MonoBehaviour
{
    public int m_RenderQueue;

    public static RenderQueueController AddRenderQueueController(GameObject go, int renderQueue = 0)
    {
        RenderQueueController controller = go.AddComponent<RenderQueueController>();
        controller.m_RenderQueue = renderQueue;
        return controller;
    }
}
