using UnityEngine;
using TELRELIN.GameData;

/// <summary>
/// Loads the game's prefabs, atlases and text tables from Resources.
/// </summary>
public class DataLoadManager
{
    public Object LoadObject(string path)
    {
        return Resources.Load(path);
    }

    /// <summary>
    /// Instantiates the UI prefab and returns its T; with bActive the copy is also shown.
    /// </summary>
    public T LoadUI<T>(string path, bool bActive = false) where T : Component
    {
        GameObject ui = (GameObject)Object.Instantiate(LoadObject(path));
        if (bActive)
        {
            ui.SetActive(true);
        }
        return ui.GetComponent<T>();
    }

    /// <summary>
    /// An atlas is a UIAtlas on its prefab; an atlas whose art is missing is a blank object, which
    /// gets a blank UIAtlas.
    /// </summary>
    public UIAtlas LoadAtlas(string path)
    {
        GameObject atlasObj = (GameObject)LoadObject(path);
        UIAtlas atlas = atlasObj.GetComponent<UIAtlas>();
        return atlas != null ? atlas : atlasObj.AddComponent<UIAtlas>();
    }

    /// <summary>
    /// 讀取所有遊戲表格 (Data/ text tables as TextAssets).
    /// </summary>
    public void LoadGameData()
    {
        TableLoader.LoadAll(path => ((TextAsset)LoadObject(path)).text);
    }
}
