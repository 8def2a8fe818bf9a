/*
 * When a collider enters this trigger, shows and hides the configured objects and clones the next
 * background prefab under the backgrounds parent. It then schedules an older background for
 * removal three seconds later and invokes OnBoxTrig. HiddingGO marks whether each hidden object is
 * destroyed or only deactivated.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class HiddingGO
{
    public GameObject go;
    public bool isDetroy;
}
public class TriggerBox : MonoBehaviour
{
    [Header("触发时出现的物体")]
    public GameObject[] appearings;

    [Header("资源路径")]
    public string path;

    [Header("触发时隐藏的物体")]
    public HiddingGO[] hidings;

    public UnityEvent OnBoxTrig;

    private BoxCollider boxTriggerCol;

    private readonly string assetPath = "Prefabs/Scenes/Scene03/bg/";

    private string curBg;

    private Transform bgTrans;

    private void Start()
    {
        boxTriggerCol = GetComponent<BoxCollider>();
        // Backgrounds live under this box's grandparent, and the box's own parent is the current
        // background.
        bgTrans = transform.parent.parent;
        curBg = transform.parent.name;
    }

    private void OnTriggerEnter(Collider other)
    {
        foreach (var go in appearings)
        {
            go.SetActive(true);
        }
        foreach (var hiding in hidings)
        {
            if (hiding.isDetroy) Destroy(hiding.go);
            else hiding.go.SetActive(false);
        }
        var bg = ResourceLoader.Instance.GetClonePrefab(assetPath + path);
        bg.transform.SetParent(bgTrans, false);
        HandleBox();
        curBg = bg.name;
        OnBoxTrig.Invoke();
    }

    private void HandleBox()
    {
        // HandleBox runs before curBg is updated, so it works from the previous background's name.
        // "bg_05(Clone)" gives index 4 and schedules "bg_04" for destruction after 3 seconds,
        // while "bg_01" gives 0 and nothing is removed.
        var bgName = curBg.Replace("(Clone)", "");
        int index;
        if (!int.TryParse(bgName.Split('_')[1], out index))
        {
            Debug.LogError("获取背景编号错误,背景名称:" + bgName);
            return;
        }
        index -= 1;
        if (index < 1)
        {
            return;
        }
        bgName = "bg_" + ((index < 10) ? "0" + index : index.ToString());
        Transform buttomEmptyBG = bgTrans.Find(bgName);
        // Cloned backgrounds carry the "(Clone)" suffix in their names, so both forms are tried.
        if (!buttomEmptyBG) buttomEmptyBG = bgTrans.Find(bgName + "(Clone)");
        Destroy(buttomEmptyBG.gameObject, 3f);
    }
}
