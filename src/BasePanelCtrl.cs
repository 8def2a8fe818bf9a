/*
 * A base MonoBehaviour for UI panels. On Awake it indexes the Transform, InputField, Button,
 * Image, Text, Toggle, Slider and ScrollRect components under the panel by GameObject name,
 * registers the panel with PanelManager and sets its starting visibility. It also finds or builds
 * the panel's fade and intercept masks. Open and Close show or hide the panel's children through
 * UiUtil and tween the FadeMask alpha with DOTween. A faded Close finishes in a coroutine after
 * fadeDuration, and Open can cancel that coroutine. One static intercept Button is shared by all
 * panels and moved under each panel that opens, unless that panel opts out or has its own mask.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class BasePanelCtrl : MonoBehaviour
{
    /// <summary>
    /// UI事件遮罩的名字，每个UI的子物体都可以有一个名为这个
    /// </summary>
    public const string Name_InterceptMask = "InterceptMask";

    /// <summary>
    /// UI事件遮罩  这个UI事件遮罩所有窗口共用
    /// </summary>
    public static Button InterceptMask;

    [HideInInspector] public ProjBasePanelCtrl Parent;
    [HideInInspector] public ProjBasePanelCtrl Next;
    [HideInInspector] public ProjBasePanelCtrl Pre;

    /// <summary>
    /// 管理自己的事件遮罩
    /// </summary>
    public Button btnInterceptMask;

    /// <summary>
    /// 渐变遮罩 糊在了面板的下面，用于实现淡入淡出等效果,但是是单独的个体
    /// </summary>
    public Image FadeMask;

    /// <summary>
    /// 面板淡入淡出的时间
    /// </summary>
    [Header("面板淡入淡出的时间")] public float fadeDuration = 1;

    /// <summary>
    /// 记录UI物体名字，和该组件类型之间的映射
    /// </summary>
    private Dictionary<string, List<Component>> dicUIComponents = new Dictionary<string, List<Component>>();

    /// <summary>
    /// 是否需要事件拦截遮罩
    /// </summary>
    [Header("是否需要事件拦截遮罩")] public bool isInterceptOuter = true;

    /// <summary>
    /// 是否需要淡入淡出遮罩
    /// </summary>
    [Header("是否需要淡入淡出遮罩")] public bool hasFadeMask = true;

    /// <summary>
    /// 是否显示
    /// </summary>
    private bool isShow;

    /// <summary>
    /// 淡出后关闭面板的协程，重新打开时停掉
    /// </summary>
    private Coroutine closing;

    /// <summary>
    /// Within this class, Open returns early while this is true and Close returns early while it is
    /// false. OpenPanel and HidePanel set it, and Open clears it when it cancels a pending close.
    /// </summary>
    public bool IsOpen
    {
        get { return isShow; }
        set { isShow = value; }
    }

    /// <summary>
    /// CanvasGroup组件,用于做DoTween动画，设置透明度之后，同时控制了面板的交互
    /// </summary>
    protected CanvasGroup canvasGroup;

    /// <summary>
    /// 面板是否默认打开
    /// </summary>
    [Header("面板是否默认打开")]
    public bool isOpenByDefault = false;

    /// <summary>
    /// 点击拦截遮罩时是否关闭面板
    /// </summary>
    [Header("点击拦截遮罩时是否关闭面板")]
    public bool isClosePanelOnClickIntercept = false;

    /// <summary>
    /// Every "Ctrl" in the type name is removed: a type named LoginPanelCtrl gives "LoginPanel".
    /// GetPanelOf uses the result both as the registry key and as the prefab name under
    /// Prefabs/UI/Panel/.
    /// </summary>
    public static string GetPanelName<T>() where T : ProjBasePanelCtrl
    {
        return typeof(T).Name.Replace("Ctrl", "");
    }

    /// <summary>
    /// 初始化 将字典填好 根据面板的默认显示，来隐藏或者显示面板。 获取面板UI姐拦截遮罩
    /// </summary>
    protected virtual void Awake()
    {
        // Instantiated objects get a "(Clone)" suffix. Stripping it makes the name match the key
        // RegisterPanel stores and the name GetPanel looks up.
        gameObject.name = gameObject.name.Replace("(Clone)", "");

        //根据面板的类型初始化可以提供的组件
        GetAll<Transform>(gameObject);
        // The key is only the object name, so one object gathers several entries. A button object,
        // for example, ends up with [Transform, Button, Image] in its list, and FindCached picks
        // among them by type.
        GetAll<InputField>(gameObject);
        GetAll<Button>(gameObject);
        GetAll<Image>(gameObject);
        GetAll<Text>(gameObject);
        GetAll<Toggle>(gameObject);
        GetAll<Slider>(gameObject);
        GetAll<ScrollRect>(gameObject);

        // 将面板本身添加到PanelManager中
        PanelManager.Instance.RegisterPanel(gameObject);

        //根据面板的默认开启与关闭，来设置面板的初始状态，用于资源预制体的调整
        if (isOpenByDefault)
        {
            // This only shows children and sets IsOpen. Unlike Open, it applies no fade and does
            // not attach the shared intercept mask.
            OpenPanel();
        }
        else
        {
            HidePanel();
        }

        // 获取渐变遮罩和事件遮罩
        GetFadeMaskAndInterceptMask();
        //初始化
        if (InterceptMask == null)
        {
            // InterceptMask is static, so only a panel whose Awake finds it null loads the prefab.
            // Later panels reuse the same Button.
            InitInterceptMask();
        }
    }

    /// <summary>
    /// 面板渐入 主要实现面板默认打开
    /// </summary>
    protected void OpenPanel()
    {
        // Only visibility and the flag change here. Open adds the intercept mask and the fade on
        // top of this.
        UiUtil.ShowChilds(gameObject, "tip");
        IsOpen = true;
    }

    /// <summary>
    /// 面板渐出
    /// </summary>
    protected void HidePanel()
    {
        UiUtil.HideChilds(gameObject, "tip");
        IsOpen = false;
    }


    /// <summary>
    /// 获取面板的当前物体下有无UI事件遮罩的物体，有则为btnInterceptMask,且其绑定Close事件，用于淡出面板
    /// 若有渐入渐出遮罩，没有则实例化调，有则获取
    /// </summary>
    private void GetFadeMaskAndInterceptMask()
    {
        // A child named InterceptMask becomes this panel's own mask, and AttachInterceptMask then
        // leaves it in place instead of borrowing the shared one. Because interactable follows
        // isClosePanelOnClickIntercept, its onClick fires only when that flag is set.
        btnInterceptMask = FindCached<Button>(Name_InterceptMask);
        if (btnInterceptMask)
        {
            btnInterceptMask.transform.localScale = Vector3.one;
            btnInterceptMask.onClick.AddListener(OnInterceptClicked);
            btnInterceptMask.interactable = isClosePanelOnClickIntercept;
        }

        // 获取渐变遮罩
        FadeMask = FindCached<Image>("FadeMask");
        // There are four cases. An authored mask that is wanted is kept, and an authored one that
        // is not wanted is destroyed. A missing mask that is wanted is built below, and a missing
        // one that is not wanted is left alone.
        if (FadeMask && !hasFadeMask)
        {
            Destroy(FadeMask.gameObject);
            return;
        }

        if (!FadeMask && hasFadeMask)
        {
            // The built mask is transparent black with raycastTarget off, so it never catches
            // input. Anchors 0..1 with a zero sizeDelta stretch it over the whole panel. SetParent
            // appends it as the last sibling, so it draws above the panel's other children.
            GameObject fadeMask = new GameObject("FadeMask");
            fadeMask.transform.SetParent(transform);
            FadeMask = fadeMask.AddComponent<Image>();
            FadeMask.color = new Color(0, 0, 0, 0);
            FadeMask.raycastTarget = false;
            RectTransform rectTransform = fadeMask.GetComponent<RectTransform>();
            rectTransform.localScale = Vector3.one;
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.anchoredPosition = Vector2.zero;
            rectTransform.sizeDelta = Vector2.zero;
        }
    }

    /// <summary>
    /// 初始化事件遮罩
    /// </summary>
    private void InitInterceptMask()
    {
        const string path = "Prefabs/UI/InterceptMask";
        InterceptMask =
            ResourceLoader.Instance.GetClonePrefab(path)
                .GetComponent<Button>();
        // The owner is looked up at click time, so whichever panel the shared mask is parented
        // under when clicked handles the click.
        InterceptMask.onClick.AddListener(() => InterceptMask.GetComponentInParent<ProjBasePanelCtrl>().OnInterceptClicked());
    }
    
    /// <summary>
    /// 获取面板上的CanvasGroup，没有则添加
    /// </summary>
    private void GetCanvasGroup()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (!canvasGroup)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
    }

    /// <summary>
    /// 当该物体被销毁时，从字典中删去这个记录
    /// </summary>
    protected virtual void OnDestroy()
    {
        // Passing this instance makes UnregisterPanel remove the entry only while the registry
        // still points here. A newer panel registered under the same name is left alone.
        PanelManager.Instance.UnregisterPanel(gameObject.name, this as ProjBasePanelCtrl);
    }


    /// <summary>
    /// 给按钮添加点击事件
    /// </summary>
    /// <param name="path"></param>
    /// <param name="function"></param>
    protected virtual void AddButtonListener(string path, UnityAction function)
    {
        // path is an object name, not a hierarchy path. If no Button has that name, FindCached
        // returns null and this line throws a NullReferenceException.
        FindCached<Button>(path).onClick.AddListener(function);
    }

    /// <summary>
    /// 建立物体和组件之间的映射
    /// </summary>
    /// <param name="self"></param>
    /// <typeparam name="T"></typeparam>
    private void GetAll<T>(GameObject self) where T : Component
    {
        //获取泛型脚本所有子物体
        T[] trans = self.GetComponentsInChildren<T>(true);

        //遍历子物体拿到对应的组件，并生成键值对,记录了物体和组建之间的信息
        foreach (T tran in trans)
        {
            // Objects with the same name anywhere below the panel share one list. FindCached then
            // returns the first matching component in the order they were added.
            string objectName = tran.gameObject.name;

            if (dicUIComponents.ContainsKey(objectName))
            {
                dicUIComponents[objectName].Add(tran);
            }
            else
            {
                dicUIComponents.Add(objectName, new List<Component> {tran});
            }
        }
    }

    /// <summary>
    /// 根据泛型父物体删除其子物体字典中的物体
    /// </summary>
    /// <param name="self"></param>
    /// <typeparam name="T"></typeparam>
    private void removeAll<T>(GameObject self) where T : Component
    {
        //获取泛型脚本所有子物体
        T[] trans = self.GetComponentsInChildren<T>(true);

        //遍历子物体，从字典中移除对应的组件
        foreach (var tran in trans)
        {
            string objectName = tran.gameObject.name;
            if (dicUIComponents.ContainsKey(objectName))
            {
                // Only the component is removed; the key stays. A name whose list empties makes
                // FindCached return null and FindAllCached return an empty list.
                dicUIComponents[objectName].Remove(tran);
            }
        }
    }
    

    /// <summary>
    /// 根据物体和组件的类型，得到组件，可用于UI上物体的获取
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public T FindCached<T>(string path) where T : Component
    {
        if (dicUIComponents.ContainsKey(path))
        {
            foreach (Component uiComponent in dicUIComponents[path])
            {
                // This returns the first entry of type T. For a list [Transform, Button, Image],
                // FindCached<Image> skips two entries and returns the Image, while
                // FindCached<Component> returns the Transform.
                if (uiComponent is T)
                {
                    return uiComponent as T;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 获取列表
    /// </summary>
    /// <param name="path"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public List<T> FindAllCached<T>(string path) where T : Component
    {
        // There are two "not found" results: null when the name was never indexed, and an empty
        // list when the name exists but holds no T.
        if (dicUIComponents.ContainsKey(path))
        {
            List<T> res = new List<T>();
            foreach (Component uiComponent in dicUIComponents[path])
            {
                if (uiComponent is T)
                {
                    res.Add(uiComponent as T);
                }
            }

            return res;
        }

        return null;
    }


    /// <summary>
    /// Unity also invokes a method named Reset in the editor when the component is added or reset,
    /// so an override runs then as well.
    /// </summary>
    public virtual void Reset()
    {
    }


    public virtual void OnInit()
    {
    }

    /// <summary>
    /// 开启该UI的渐变遮罩
    /// </summary>
    public virtual void FadeIn()
    {
        if (!FadeMask)
        {
            return;
        }
        // Snapping to alpha 1 first makes the tween start from a fully covering mask, whatever
        // alpha was left before. It then fades linearly to clear over fadeDuration.
        UiUtil.SetAlpha(FadeMask, 1);
        FadeMask.DOFade(0, fadeDuration).SetEase(Ease.Linear);
    }

    /// <summary>
    /// 打开事件遮罩
    /// </summary>
    /// <param name="panel"></param>
    protected virtual void AttachInterceptMask(Transform panel)
    {
        // The method leaves early if the panel opted out of interception, or if it already owns an
        // authored mask that is not the shared one.
        if (!isInterceptOuter)
            return;
        if (btnInterceptMask && btnInterceptMask != InterceptMask)
            return;
        btnInterceptMask = InterceptMask;
        // worldPositionStays false keeps the mask's local layout. Sibling index 0 draws it behind
        // the panel's own children.
        btnInterceptMask.transform.SetParent(panel, false);
        btnInterceptMask.transform.SetSiblingIndex(0);
        // The shared button still carries the previous owner's setting, so each new owner applies
        // its own flag.
        btnInterceptMask.interactable = isClosePanelOnClickIntercept;
    }

    /// <summary>
    /// 点击事件遮罩时关闭自身
    /// </summary>
    protected virtual void OnInterceptClicked()
    {
        // This uses Close's defaults: a faded close that hides the panel without destroying it.
        Close();
    }

    /// <summary>
    /// 显示面板，handlerEnable决定是否播放淡入效果
    /// </summary>
    public virtual void Open(bool handlerEnable = true)
    {
        // During a faded close IsOpen is still true. Clearing it here lets the rest of Open run
        // again, showing the panel and fading the mask back in. Otherwise Open would return early
        // and leave the mask covering the panel.
        if (closing != null)
        {
            StopCoroutine(closing);
            closing = null;
            IsOpen = false;
        }
        if (IsOpen)
            return;
        AttachInterceptMask(transform);
        OpenPanel();
        // Without a fade, the mask is cleared at once so an opaque mask left by FadeOut cannot
        // cover the reopened panel.
        if (handlerEnable)
            FadeIn();
        else if (FadeMask)
            UiUtil.SetAlpha(FadeMask, 0);
    }
    
    /// <summary>
    /// 淡出该UI的渐变遮罩
    /// </summary>
    public virtual void FadeOut()
    {
        if (!FadeMask)
        {
            return;
        }
        // This is the reverse of FadeIn: it starts clear and covers the panel by alpha 1 after
        // fadeDuration.
        UiUtil.SetAlpha(FadeMask, 0);
        FadeMask.DOFade(1, fadeDuration).SetEase(Ease.Linear);
    }
    
    /// <summary>
    /// 关闭窗体
    /// </summary>
    public virtual void Close(bool handlerDisable = true, bool isDestroySelf = false)
    {
        // IsOpen stays true for the whole fade and is cleared only when HidePanel finally runs.
        if (!IsOpen)
            return;
        if (handlerDisable)
        {
            FadeOut();
            closing = StartCoroutine(Run());
            return;
        }
        //实际关闭窗口时做的事情
        closeSelf(isDestroySelf);

        // WaitForSeconds is scaled by Time.timeScale, as a DOTween tween is by default, so the
        // hide lands when the fade-out ends.
        IEnumerator Run()
        {
            yield return new WaitForSeconds(fadeDuration);
            // Clearing this first means that once the close has finished, Open no longer treats it
            // as pending.
            closing = null;
            closeSelf(isDestroySelf);
        }
    }
    /// <summary>
    /// 关闭面板
    /// </summary>
    /// <param name="isDestroySelf"></param>
    private void closeSelf(bool isDestroySelf = false)
    {
        if (isDestroySelf)
        {
            // Destroying the panel runs OnDestroy, which removes it from PanelManager's registry.
            Destroy(gameObject);
        }
        else
        {
            HidePanel();
        }
    }

    /// <summary>
    /// 打开指定的UI
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public virtual void SwitchTo<T>() where T : ProjBasePanelCtrl
    {
        // The target always loads under the Message layer if it is not yet registered. It opens
        // while this panel is still fading out. If no prefab exists, GetPanelOf returns null and
        // Open throws.
        Close();
        (PanelManager.Instance.GetPanelOf<T>(PanelLayer.Message)).Open();
    }

    /// <summary>
    /// 打开指定的UI
    /// </summary>
    /// <param name="uiName"></param>
    public virtual void SwitchToByName(string uiName)
    {
        Close();
        // This matches SwitchTo but looks the panel up by name. A missing prefab makes GetPanel
        // return null, and the Open call throws.
        PanelManager.Instance.GetPanel(uiName, PanelLayer.Message).Open();
    }

    /// <summary>
    /// 给面板加载资源的方法
    /// </summary>
    /// <param name="path"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public virtual GameObject InstantiatePanel(string path, Transform parent)
    {
        GameObject go = ResourceLoader.Instance.GetClonePrefab(path);
        if (!go)
        {
            return null;
        }
        go.transform.SetParent(parent, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        //自动链接资源里面需要控制的组件
        GetAll<Component>(go);
        return go;
    }

    /// <summary>
    /// 释放资源，销毁物体，删除映射关系
    /// </summary>
    public virtual void DestroyPanel(GameObject go)
    {
        // Unindexing runs first while the components are still intact. Destroy itself takes effect
        // at the end of the frame.
        removeAll<Component>(go);
        Destroy(go);
    }

    /// <summary>
    /// 释放并重新加载
    /// </summary>
    /// <param name="path"></param>
    /// <param name="go"></param>
    public GameObject ReplacePanel(string path, Transform go)
    {
        // The parent is read before destroying. The replacement is appended as the last child, so
        // the old sibling position is not kept.
        Transform parent = go.parent;
        DestroyPanel(go.gameObject);
        return InstantiatePanel(path, parent);
    }

    public virtual void OnOpening()
    {
    }

    public virtual void OnClosing()
    {
    }
    
}
