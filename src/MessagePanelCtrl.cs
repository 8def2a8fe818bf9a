/*
 * Plays scripted dialogue from the message config one line at a time with a typewriter tween.
 * Start loads the list and indexes every line beginning "Start_" as a branch tag that points at
 * the line after it. GotoPlot jumps to a tag, shows the panel and plays the first line. Each
 * background click either completes the running line at once, starts the next one, or on an "End"
 * line closes the panel. After the "Ending" branch, that "End" line also closes the stage, item
 * and nav panels, resets game data and shows the enter panel.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessagePanelCtrl : ProjBasePanelCtrl
{
    /// <summary>
    /// adv的显示速度
    /// </summary>
    [Header("每秒出几个字")]
    public int speed = 20;

    /// <summary>
    /// 对话标识的 Key 是标识，Value 是所对应的脚本下标
    /// </summary>
    private Dictionary<string, int> tagDic = new Dictionary<string, int>();
    /// <summary>
    /// 最后一个标识存在的地方
    /// </summary>
    private readonly string endTag = "End";
    /// <summary>
    /// 分支点头部标识
    /// </summary>
    private readonly string branchTagHead = "Start_";
    /// <summary>
    /// 游戏结尾对应的对话分支
    /// </summary>
    private readonly string tagEnding = "Ending";

    public Button btnBg;
    public Text txtTitle;
    public Text txtMsg;
    /// <summary>
    /// 現在文本の項目番号
    /// </summary>
    private int _messageIndex = 0;
    /// <summary>
    /// 現在文本
    /// </summary>
    private MessageCOData[] _messageList;

    /// <summary>
    /// Stops further lines after an End line until GotoPlot clears it.
    /// </summary>
    private bool isEnd;
    /// <summary>
    /// Set by GotoPlot. Only the "Ending" branch triggers the game reset on End.
    /// </summary>
    private string currBranch;
    private Tween _tweenText;

    public override void Start()
    {
        _messageList = Singleton<ConfigRepository>.Instance.GetMessages();
        InitTags();

        btnBg = GetComponent<Button>(nameof(btnBg));
        btnBg.onClick.Add(OnClickBgHandler);

        txtMsg = GetComponent<Text>(nameof(txtMsg));
    }

    private void InitTags()
    {
        for (int i = 0; i < _messageList.Length; ++i)
        {
            var t = _messageList[i].Text;
            if (t.StartsWith(branchTagHead))
            {
                // Example: "Start_Intro" at index 4 maps "Intro" to 5, so playback starts after
                // the tag line. Replace removes every occurrence of the prefix, not just the
                // leading one.
                tagDic.Add(t.Replace(branchTagHead, ""), i + 1);
            }
        }
    }

    private void OnClickBgHandler()
    {
        RefreshMessage();
    }

    private void RefreshMessage()
    {
        // 还在播放中
        if (_tweenText != null && _tweenText.IsPlaying())
        {
            // _messageIndex has already moved past the playing line, hence the -1 when writing out
            // its full text.
            _tweenText.Pause();

            txtMsg.text = _messageList[_messageIndex - 1].Text;
            return;
        }

        // 如果结束之后又被点击无处理
        if (isEnd)
        {
            return;
        }

        // 如果完成播放则清掉数据
        if (_messageList != null && _messageIndex > _messageList.Length - 1)
        {
            // Running past the last line drops the list.
            _messageList = null;
            return;
        }

        // 清理之前的文字
        txtMsg.text = "";

        // Trimmed so the End tag matches despite surrounding spaces.
        var currMsg = _messageList[_messageIndex].Text.Trim();

        // 正常播放阶段，如果遇到结束标识
        if (currMsg == endTag)
        {
            // The End line is never displayed and the index is not advanced past it.
            isEnd = true;
            base.Close(false, false);

            if (this.currBranch == tagEnding)
            {
                Singleton<PanelManager>.Instance.GetPanel(GameData2.GetLastStage(), PanelLayer.Message).Close(true, false);
                Singleton<PanelManager>.Instance.GetPanelOf<ItemPanelCtrl>(PanelLayer.Message).Close(true, false);
                Singleton<PanelManager>.Instance.GetPanelOf<NavPanelCtrl>(PanelLayer.Message).Close(true, false);

                GameData2.ResetAllData();
                Singleton<PanelManager>.Instance.GetPanelOf<EnterPanelCtrl>(PanelLayer.Message).SetView(true);
            }

            return;
        }

        // 计算播放时间
        var time = 1f * currMsg.Length / speed;
        _tweenText = txtMsg.DOText(currMsg, time);

        // Advanced after the tween starts, which is why the skip branch above reads index minus
        // one.
        _messageIndex++;
    }

    /// <summary>
    /// 跳转到指定的文本
    /// </summary>
    /// <param name="key"></param>
    public void GotoPlot(string key)
    {
        // Passes an empty branch, so the key alone picks the tag.
        GotoPlot("", key);
    }

    public void GotoPlot(string currBranch, string key)
    {
        if (!string.IsNullOrEmpty(key))
        {
            // A non-empty key, with spaces stripped, replaces the branch argument. An empty key
            // keeps the branch as passed.
            currBranch = PanelUtils.StripSpaces(key);
        }

        if (!tagDic.TryGetValue(currBranch, out int start))
        {
            // Unknown tags do nothing, and the panel is not shown.
            return;
        }
        _messageIndex = start;

        // The panel is shown before the end flag and branch are reset and before the first line
        // plays.
        SetView(true);

        this.isEnd = false;
        this.currBranch = currBranch;

        RefreshMessage();
    }
}
