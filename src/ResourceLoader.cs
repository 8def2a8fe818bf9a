using UnityEngine;

/// <summary>
/// Loads prefabs, assets and config files from Resources.
/// </summary>
public class ResourceLoader : Singleton<ResourceLoader>
{
    /// <summary>
    /// A new instance of the prefab at path, or null when there is none.
    /// </summary>
    public GameObject GetClonePrefab(string path)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        if (!prefab)
        {
            return null;
        }
        return Object.Instantiate(prefab);
    }

    public T GetOriginalAsset<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }

    public T LoadConfigFile<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }

    public T[] LoadAllPrefab<T>(string folder) where T : Object
    {
        return Resources.LoadAll<T>(folder);
    }
}
