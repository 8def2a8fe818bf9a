/*
 * Pools particle-effect objects per VFXType. The first Take loads every prefab under Prefabs/VFX,
 * turns off looping on their particle systems and hooks scene unloading. After that, Take reuses a
 * returned object of the requested type or instantiates the prefab, and Return puts an object back
 * into that type's queue.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class EffectPool
{
    private static Dictionary<VFXType, Queue<GameObject>> vfxCache = new Dictionary<VFXType, Queue<GameObject>>();//缓存特效对象池
    private static GameObject[] vfxGO;//所有特效信息

    /// <summary>
    /// 加载特效
    /// </summary>
    public static void LoadPrefabs()
    {
        var vfxPath = "Prefabs/VFX/";
        GameObject[] gos = ResourceLoader.Instance.LoadAllPrefab<GameObject>(vfxPath);
        // The array has one slot per prefab found, and each prefab goes to the slot of the VFXType
        // member whose name equals the prefab's name.
        vfxGO = new GameObject[gos.Length];
        for (int i = 0; i < gos.Length; i++)
        {
            GameObject vfx = gos[i];
            var pss = vfx.GetComponentsInChildren<ParticleSystem>(true);
            foreach (var e in pss)
            {
                var ma = e.main;
                ma.loop = false;
            }
            VFXType type;
            Enum.TryParse(vfx.name, out type);
            vfxGO[(int)type] = vfx;
        }
    }

    private static void vfx_SceneUnloaded(Scene scene)
    {
        //场景退出时清空所有缓存
        foreach (var e in vfxCache.Values)
        {
            e.Clear();
        }
    }

    /// <summary>
    /// 获取特效对象
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static GameObject Take(VFXType type)
    {
        if (vfxGO == null)
        {
            LoadPrefabs();
            SceneManager.sceneUnloaded += vfx_SceneUnloaded;
        }
        GameObject go = null;

        Queue<GameObject> queue;
        if (!vfxCache.TryGetValue(type, out queue))
        {
            queue = new Queue<GameObject>();
            vfxCache[type] = queue;
        }
        if (queue.Count > 0)
        {
            go = queue.Dequeue();
        }
        else
        {
            go = GameObject.Instantiate(vfxGO[(int)type]);
        }
        return go;
    }

    /// <summary>
    /// Take creates a type's queue, so Return expects an earlier Take of the same type.
    /// </summary>
    public static void Return(VFXType type, GameObject go)
    {
        vfxCache[type].Enqueue(go);
    }
}
