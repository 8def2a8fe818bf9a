/*
 * A singleton registry and loader for UI panels. It finds the object tagged UIRoot, maps each
 * PanelLayer to the child of that root with the same name, and keeps a name-to-panel dictionary.
 * Panels add themselves to that dictionary from Awake and remove themselves from OnDestroy.
 * GetPanel returns a registered panel or instantiates the prefab at Prefabs/UI/Panel/<name> under
 * the requested layer. The remaining methods instantiate, destroy or clear objects under a layer
 * without touching the dictionary.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class PanelManager : Singleton<PanelManager>
{

    public Transform UIRoot;


    private readonly string uiPanelBasePath = "Prefabs/UI/Panel/";

    private Dictionary<string, ProjBasePanelCtrl> AllPanelsDic = new Dictionary<string, ProjBasePanelCtrl>();

    private Dictionary<PanelLayer, Transform> uiLayerDic = new Dictionary<PanelLayer, Transform>();


    public PanelManager()
    {
        // Init runs from the constructor, so an object tagged UIRoot must exist when the singleton
        // is first created. Otherwise the .transform access throws.
        Init();
    }

    public override void Init()
    {
        // The guard keeps a repeat call from re-adding layer keys, which Dictionary.Add would
        // reject with an exception.
        if (isInit)
        {
            return;
        }

        if (UIRoot == null)
        {
            UIRoot = GameObject.FindGameObjectWithTag("UIRoot").transform;
        }

        InitUILayerDic();
        isInit = true;
    }

    public void RegisterPanel(GameObject gameObject)
    {
        SetPanelPool(gameObject);
    }

    private void SetPanelPool(GameObject gameObject)
    {
        // The indexer overwrites, so a second panel with the same name replaces the first. An
        // object without a ProjBasePanelCtrl stores null.
        AllPanelsDic[gameObject.name] = gameObject.GetComponent<ProjBasePanelCtrl>();
    }

    public void UnregisterPanel(string name, ProjBasePanelCtrl panel)
    {
        if (AllPanelsDic.TryGetValue(name, out ProjBasePanelCtrl registered) && ReferenceEquals(registered, panel))
        {
            AllPanelsDic.Remove(name);
        }
    }

    /// <summary>
    /// 初始化字典定义窗体上的层级
    /// </summary>
    private void InitUILayerDic()
    {
        // Transform.Find with a plain name searches direct children only. A missing child stores
        // null, and panels loaded into that layer end up at the scene root.
        uiLayerDic.Add(PanelLayer.Stages, UIRoot.Find(PanelLayer.Stages.ToString()));
        uiLayerDic.Add(PanelLayer.Items, UIRoot.Find(PanelLayer.Items.ToString()));
        uiLayerDic.Add(PanelLayer.Popup, UIRoot.Find(PanelLayer.Popup.ToString()));
        uiLayerDic.Add(PanelLayer.System, UIRoot.Find(PanelLayer.System.ToString()));
        uiLayerDic.Add(PanelLayer.Message, UIRoot.Find(PanelLayer.Message.ToString()));
        uiLayerDic.Add(PanelLayer.Normal, UIRoot.Find(PanelLayer.Normal.ToString()));
    }

    /// <summary>
    /// 得到UI层的物体
    /// </summary>
    /// <param name="layerEnum"></param>
    /// <returns></returns>
    public Transform GetLayer(PanelLayer layerEnum)
    {
        return uiLayerDic[layerEnum];
    }

    /// <summary>
    /// 将字符串转为面板的枚举
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static PanelId ParsePanelId(string id)
    {
        // Enum.Parse is case-sensitive and throws ArgumentException for a name that PanelId does
        // not define.
        return (PanelId) Enum.Parse(typeof(PanelId), id);
    }

    /// <summary>
    /// 得到某类UI上的某个组件
    /// </summary>
    /// <param name="uiName"></param>
    /// <param name="uiLayer"></param>
    /// <returns></returns>
    public ProjBasePanelCtrl GetPanel(string uiName, PanelLayer uiLayer = PanelLayer.Message)
    {
        if (string.IsNullOrEmpty(uiName))
        {
            return null;
        }

        //如果显示的UI列表已经有了这个名字的UI，直接让它当显示就行
        ProjBasePanelCtrl ctrl;
        // A registered panel is returned as is, even if uiLayer differs from the layer it was
        // loaded into.
        if (AllPanelsDic.TryGetValue(uiName, out ctrl))
        {
            return ctrl;
        }

        //生成UI
        GameObject go = LoadPanel(uiPanelBasePath + uiName, uiLayer);

        if (!go)
        {
            return null;
        }

        // This returns null when the prefab has no ProjBasePanelCtrl component.
        ctrl = go.GetComponent<ProjBasePanelCtrl>();

        return ctrl;
    }

    /// <summary>
    /// 显示UI传入泛型,利用反射得出名字，实例化物体
    /// </summary>
    /// <param name="uiLayer"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T GetPanelOf<T>(PanelLayer uiLayer = PanelLayer.Message) where T : ProjBasePanelCtrl
    {
        string uiName = BasePanelCtrl.GetPanelName<T>();
        return GetPanel(uiName, uiLayer) as T;
    }

    /// <summary>
    /// 显示之后立即关闭窗口
    /// </summary>
    /// <param name="uiName"></param>
    /// <param name="isFadeOut"></param>
    public void ClosePanel(string uiName, bool isFadeOut = false)
    {
        // isFadeOut becomes Close's handlerDisable, so the default closes without fading. If the
        // panel is not registered, it is loaded just to be closed, and a missing prefab makes this
        // line throw.
        GetPanel(uiName, PanelLayer.Message).Close(isFadeOut, false);
    }

    /// <summary>
    /// 在指定层级上实例化UI
    /// </summary>
    /// <param name="uiPath"></param>
    /// <param name="uiLayer"></param>
    /// <returns></returns>
    public GameObject LoadPanel(string uiPath, PanelLayer uiLayer)
    {
        return InstantiateUnder(uiPath, uiLayerDic[uiLayer]);
    }

    /// <summary>
    /// 在指定父物体下实例化UI
    /// </summary>
    /// <param name="uiPath"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public GameObject InstantiateUnder(string uiPath, Transform parent)
    {
        GameObject go = ResourceLoader.Instance.GetClonePrefab(uiPath);
        if (go != null)
        {
            // worldPositionStays false keeps the prefab's local layout, and position and scale are
            // then reset. Nothing is indexed or registered here.
            go.transform.SetParent(parent, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }

        return go;
    }

    /// <summary>
    /// 销毁UI物体
    /// </summary>
    /// <param name="go"></param>
    public void DestroyView(GameObject go)
    {
        // Unity destroys the object at the end of the frame, not immediately.
        UnityEngine.Object.Destroy(go);
    }

    /// <summary>
    /// 删除该层级的所有UI
    /// </summary>
    /// <param name="uiLayer"></param>
    public void ClearLayer(PanelLayer uiLayer)
    {
        UiUtil.ClearChilds(uiLayerDic[uiLayer]);
    }

    /// <summary>
    /// 清空层级后在该层级上生成UI
    /// </summary>
    /// <param name="uiPath"></param>
    /// <param name="uiLayer"></param>
    /// <returns></returns>
    public GameObject LoadPanelFresh(string uiPath, PanelLayer uiLayer)
    {
        // The layer is cleared before loading, so the new object is the only one added to it
        // afterwards.
        ClearLayer(uiLayer);
        return LoadPanel(uiPath, uiLayer);
    }
}
