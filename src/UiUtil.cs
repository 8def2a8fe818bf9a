using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// UI helpers that the panels share.
/// </summary>
public static class UiUtil
{
    /// <summary>
    /// Shows the direct children but the one named except, which stays as it is.
    /// </summary>
    public static void ShowChilds(GameObject go, string except)
    {
        SetChildsActive(go, except, true);
    }

    /// <summary>
    /// Hides the direct children but the one named except, which stays as it is.
    /// </summary>
    public static void HideChilds(GameObject go, string except = null)
    {
        SetChildsActive(go, except, false);
    }

    private static void SetChildsActive(GameObject go, string except, bool active)
    {
        foreach (Transform child in Childs(go.transform))
        {
            if (child.name != except)
            {
                child.gameObject.SetActive(active);
            }
        }
    }

    private static List<Transform> Childs(Transform parent)
    {
        List<Transform> childs = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            childs.Add(parent.GetChild(i));
        }
        return childs;
    }

    public static void SetAlpha(Graphic graphic, float alpha)
    {
        Color color = graphic.color;
        color.a = alpha;
        graphic.color = color;
    }

    /// <summary>
    /// Destroys every child.
    /// </summary>
    public static void ClearChilds(Transform parent)
    {
        foreach (Transform child in Childs(parent))
        {
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// The T of each child whose name starts with prefix, in order.
    /// </summary>
    public static List<T> GetChildsItem<T>(Transform parent, string prefix) where T : Component
    {
        List<T> items = new List<T>();
        foreach (Transform child in Childs(parent))
        {
            T item = child.GetComponent<T>();
            if (child.name.StartsWith(prefix) && item)
            {
                items.Add(item);
            }
        }
        return items;
    }

    /// <summary>
    /// Multiplies the rgb of the material's colour.
    /// </summary>
    public static void ModifyColorIntensity(Material material, float intensity)
    {
        Color color = material.color;
        material.color = new Color(color.r * intensity, color.g * intensity, color.b * intensity, color.a);
    }

    /// <summary>
    /// The T of the descendant with that name.
    /// </summary>
    public static T GetComponent<T>(this GameObject go, string name) where T : Component
    {
        foreach (Transform child in go.GetComponentsInChildren<Transform>(true))
        {
            if (child.name == name && child.GetComponent<T>())
            {
                return child.GetComponent<T>();
            }
        }
        return null;
    }

    public static void Add(this UnityEvent unityEvent, UnityAction action)
    {
        unityEvent.AddListener(action);
    }
}
