/*
 * Turns a button press into a scripted sequence of scene changes. OnClick checks stamina and
 * builds a key from the panel and button names. It reads that key's current stage from passStage
 * and looks up a response config under key plus stage, and a puzzle config under the key alone.
 * The response's event text is split into steps that ExecuteActionsRoutine runs in order, and
 * ExecuteActionRoutine sends each step to a handler by its prefix. The handlers show, hide or
 * destroy objects, swap images, animate, change stages or item counts, or open panels.
 * LoadDictionaries must run first, since clicks and handlers read and write the two shared
 * dictionaries and save them through GameData2.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class ButtonActions : Singleton<ButtonActions>
{
    // 過關條件(開過的關卡數)
    private Dictionary<string, int> passStage;
    // 道具(擁有數量)
    private Dictionary<string, int> propValue;

    /// <summary>
    /// Replaces both dictionaries with what GameData2 returns, passing keepSaved through. Anything
    /// that reads passStage or propValue depends on this having run.
    /// </summary>
    public void LoadDictionaries(bool keepSaved)
    {
        // 初始化 有讀檔過
        passStage = GameData2.GetBtnStates(keepSaved);
        propValue = GameData2.GetBtnValues(keepSaved);
    }

    /// <summary>
    /// 處理按鈕事件
    /// </summary>
    /// <param name="btn">被按的按鈕</param>
    /// <param name="parent">parent</param>
    public IEnumerator OnClick(Button btn, ProjBasePanelCtrl parent)
    {
        // 檢查體力
        if (!StaminaCtrl.Instance.CheckHasStamina())
            yield break;

        // This key is shared by GetCheckStage, GetItemCount and the puzzle lookup, so all of them
        // track the same button.
        string btnName = btn.name;
        // panelName+btnName
        string stageName_btn = PanelUtils.JoinWithUnderscore(parent.name, btnName);

        // An unseen button starts at stage 1, and that default is written into passStage.
        int chk = GetCheckStage(stageName_btn);
        ResponseCOData data;
        // Response keys carry the stage as a suffix, e.g. key "X" at stage 2 is looked up as
        // "X_2". Raising the stage with ChangeState therefore switches which response a later
        // press gets.
        bool haveResp = ConfigRepository.Instance.TryGetResponse($"{stageName_btn}_{chk}", out data);
        // 該按鈕對應事件
        PuzzleBtnCOData cod;
        bool chkpzl = ConfigRepository.Instance.TryGetPuzzleButton(stageName_btn, out cod);

        // With neither a response nor a puzzle the press does nothing, and no stamina is used.
        if (!haveResp && !chkpzl)
        {
            yield break;
        }

        if (haveResp)
        {
            // 播放按鈕音效
            AudioManager.Instance.PlaySe(data.BtnSe, null);

            // Called only for its side effect: a button with no item entry gets one set to 0. The
            // returned count is discarded.
            GetItemCount(stageName_btn);

            string txt = data.EventBatch;
            // An empty event batch ends the whole coroutine, so no stamina is consumed and the
            // puzzle branch below is also skipped for this press.
            if (txt.Length <= 0)
            {
                yield break;
            }

            yield return ExecuteActionsRoutine(btn, parent, txt, data);
            // Stamina is charged only after every step, including waits and animations, has
            // finished. The cost is the response's Stamina value.
            StaminaCtrl.Instance.ConsumeStamina(data.Stamina);
        }
        // 有解謎設定則開啟解謎玩法
        if (chkpzl)
        {
            // The parent is cast to BasePzlPanelCtrl, so a button with a puzzle config must sit on
            // such a panel or the cast throws.
            PuzzleManager.Instance.OnClick(btn, (BasePzlPanelCtrl)parent, cod);
        }
    }

    /// <summary>
    /// 處理 OnClick 多個事件
    /// </summary>
    /// <param name="btn">被按的按鈕</param>
    /// <param name="parent">parent</param>
    /// <param name="nowText">事件(文字)</param>
    /// <param name="basedata">反應資料</param>
    /// <returns></returns>
    public IEnumerator ExecuteActionsRoutine(Button btn, ProjBasePanelCtrl parent, string nowText, ResponseCOData basedata)
    {
        // Steps are split on '-' unless the text contains '+', in which case '+' is the only
        // separator and any '-' stays inside a step. For example, "ShowDoor-Wait0.5-HideKey"
        // yields three steps.
        string[] actions = nowText.Split('-');
        if (nowText.Contains("+"))
            actions = nowText.Split('+');
        bool isUsePzl = false;
        string btnName = btn.name;

        for (int i = 0; i < actions.Length; i++)
        {
            string nowAct = actions[i];
            string preAct = "";
            // Checks on the previous step run before each step from the second on.
            if (i - 1 >= 0)
            {
                preAct = actions[i - 1];
                // A Wait step does nothing when it runs, because no handler prefix matches it. Its
                // delay is applied before the following step. In "ShowA-Wait1.5-HideB", HideB
                // waits 1.5 seconds. A Wait at the end of the text has no effect.
                if (preAct.StartsWith("Wait"))
                {
                    float sec = float.Parse(PanelUtils.StripSpaces(preAct.Replace("Wait", "")));
                    yield return new WaitForSeconds(sec);
                }
                else if (preAct.StartsWith("UseItem") && !isUsePzl)
                {
                    yield break;
                }
            }

            if (nowAct.StartsWith("UseItem"))
            {
                string act = nowAct.Replace("UseItem", "");
                string prop = "";
                string failActions = "";
                // "UseItemFail(ShowA,HideB)" leaves prop empty and failActions "(ShowA,HideB)".
                // Any other text after UseItem is taken as the item name, and its fail list is
                // then empty.
                if (act.Contains("Fail"))
                {
                    failActions = act.Replace("Fail", "");
                }
                else
                {
                    prop = act;
                }
                isUsePzl = ItemUsageManager.Instance.UseItem(btn, basedata, prop);

                if (isUsePzl)
                    continue;
                // Runs only when UseItem returned false. ExecuteActionList returns at once on an
                // empty list.
                yield return ExecuteActionList(failActions, btn, parent, basedata);
            }
            else
            {
                yield return ExecuteActionRoutine(btn, parent, nowAct, basedata);
            }
        }

    }

    /// <summary>
    /// 執行單一事件(無反應資料)
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="parent"></param>
    /// <param name="act"></param>
    public IEnumerator ExecuteSingleActionRoutine(Button btn, ProjBasePanelCtrl parent, string act)
    {
        // Passes no response data, so this is only usable while a FlagState flag is set; otherwise
        // the branches below read fields of the null basedata.
        yield return ExecuteActionRoutine(btn, parent, act, null);
    }

    /// <summary>
    /// 送出反應 3個
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="parent"></param>
    /// <param name="act"></param>
    /// <param name="basedata"></param>
    public IEnumerator ExecuteActionRoutine(Button btn, ProjBasePanelCtrl parent, string act, ResponseCOData basedata)
    {
        // Prefixes are tested in order, so "ShowText" and "PopupPanel" must be matched before the
        // shorter "Show". When no flag is set, the response data supplies targets and the inline
        // text overrides them. Inside an action list, InActionList is set and only the inline text
        // is used.
        string btnName;

        // A missing button gives an empty name, which still feeds the ChangeState and GetItem
        // keys.
        if (btn)
            btnName = btn.name;
        else
            btnName = "";
        string parentName = parent.name;

        if (act.StartsWith("PopupPanel"))
        {
            if (FlagState.IsEmpty)
            {
                // Only here is the prefix removed with Substring. The other branches use Replace,
                // which removes every occurrence of the prefix word from the argument.
                PopupPanel(basedata.PanelToOpen, act.Substring("PopupPanel".Length));
            }
            else
            {
                PopupPanel(act.Substring("PopupPanel".Length));
            }
        }
        else if (act.StartsWith("ShowText"))
        {
            if (FlagState.IsEmpty)
            {
                ShowText(basedata.TipText, basedata.TipUnusable, basedata.TipUsed, act.Replace("ShowText", ""));
            }
            else
            {
                ShowText(act.Replace("ShowText", ""));
            }
        }
        else if (act.StartsWith("Show"))
        {
            if (FlagState.IsEmpty)
            {
                ShowElements(parent, btn, basedata.TargetToShow, basedata.ChildOnly, act.Replace("Show", ""));
            }
            else
            {
                ShowElements(parent, btn, false, act.Replace("Show", ""));
            }
        }
        else if (act.StartsWith("Hide"))
        {
            if (FlagState.IsEmpty)
            {
                HideElements(parent, btn, basedata.TargetToHide, basedata.ChildOnly, act.Replace("Hide", ""));
            }
            else
            {
                HideElements(parent, btn, false, act.Replace("Hide", ""));
            }
        }
        else if (act.StartsWith("Destroy"))
        {
            if (FlagState.IsEmpty)
            {
                DestroyElements(parent, btn, basedata.TargetToDestroy, basedata.ChildOnly, act.Replace("Destroy", ""));
            }
            else
            {
                DestroyElements(parent, btn, false, act.Replace("Destroy", ""));
            }
        }
        else if (act.StartsWith("ReplaceImage"))
        {
            if (FlagState.IsEmpty)
            {
                ReplaceImage(parent, btn, basedata.TargetToReplaceImage, basedata.NewImage, act.Replace("ReplaceImage", ""));
            }
            else
            {
                ReplaceImage(parent, btn, act.Replace("ReplaceImage", ""));
            }
        }
        else if (act.StartsWith("ChangeColor"))
        {
            // Always uses the inline text, whatever the flags.
            ChangeColor(parent, btn, act.Replace("ChangeColor", ""));
        }
        else if (act.StartsWith("DoAnimation"))
        {
            if (FlagState.IsEmpty)
            {
                // Yielding makes the step sequence wait until the started animations stop playing.
                yield return DoAnimation(parent, basedata.TargetToAnimate, basedata.ClipPath, act.Replace("DoAnimation", ""));
            }
            else
            {
                yield return DoAnimation(parent, act.Replace("DoAnimation", ""));
            }
        }
        else if (act.StartsWith("ChangeState"))
        {
            if (FlagState.IsEmpty)
            {
                ChangeState(parentName, btnName, basedata.TargetToChangeState, basedata.NextState, act.Replace("ChangeState", ""));
            }
            else
            {
                ChangeState(parentName, btnName, act.Replace("ChangeState", ""));
            }
        }
        else if (act.StartsWith("GotoPlot"))
        {
            if (FlagState.IsEmpty)
            {
                PanelManager.Instance.GetPanelOf<MessagePanelCtrl>(PanelLayer.Message).GotoPlot(basedata.PlotId, act.Replace("GotoPlot", ""));
            }
            else
            {
                PanelManager.Instance.GetPanelOf<MessagePanelCtrl>(PanelLayer.Message).GotoPlot(act.Replace("GotoPlot", ""));
            }
        }
        else if (act.StartsWith("GetItem"))
        {
            // Builds the same panel-and-button key as OnClick, so the count read here is the one
            // SetBV or SetItemCount wrote. It is 0 if never set.
            string key = PanelUtils.JoinWithUnderscore(parentName, btnName);
            int restCount = GetItemCount(key);

            if (FlagState.IsEmpty)
            {
                ItemUsageManager.Instance.ApplyItemEffect(basedata.TargetToGotItem, act.Replace("GetItem", ""), restCount);
            }
            else
            {
                ItemUsageManager.Instance.ApplyItem(act.Replace("GetItem", ""), restCount);
            }
        }
        else if (act.StartsWith("GotoStage"))
        {
            // GotoStage and SetBV read only the inline text.
            GotoStage(parent, act.Replace("GotoStage", ""));
        }
        else if (act.StartsWith("SetBV"))
        {
            SetValueFromAction(parent.name, btn.name, act.Replace("SetBV", ""));
        }
        else if (act.StartsWith("MoveBy"))
        {
            if (FlagState.IsEmpty)
            {
                // MoveBy, Rotate and Scale share the response's Duration field.
                TransformAnimator.Instance.MoveBy(parent, basedata.TargetToMoveBy, basedata.MoveDistance, basedata.Duration, act.Replace("MoveBy", ""));
            }
            else
            {
                TransformAnimator.Instance.MoveBy(parent, act.Replace("MoveBy", ""));
            }
        }
        else if (act.StartsWith("Rotate"))
        {
            if (FlagState.IsEmpty)
            {
                TransformAnimator.Instance.Rotate(parent, basedata.TargetToRotate, basedata.Rotation, basedata.Duration, act.Replace("Rotate", ""));
            }
            else
            {
                TransformAnimator.Instance.Rotate(parent, act.Replace("Rotate", ""));
            }
        }
        else if (act.StartsWith("Scale"))
        {
            if (FlagState.IsEmpty)
            {
                TransformAnimator.Instance.Scale(parent, basedata.TargetToScale, basedata.Scale, basedata.Duration, act.Replace("Scale", ""));
            }
            else
            {
                TransformAnimator.Instance.Scale(parent, act.Replace("Scale", ""));
            }
        }
    }

    /// <summary>
    /// 執行括號內以逗號分隔的事件清單
    /// </summary>
    /// <param name="actionListText"></param>
    /// <param name="btn"></param>
    /// <param name="parent"></param>
    /// <param name="basedata"></param>
    public IEnumerator ExecuteActionList(string actionListText, Button btn, ProjBasePanelCtrl parent, ResponseCOData basedata)
    {
        // All whitespace is removed before the outer brackets are stripped.
        actionListText = Regex.Replace(actionListText, "\\s", "");
        if (string.IsNullOrEmpty(actionListText))
            yield break;

        // The first and last characters are dropped as the enclosing brackets, e.g. "(ShowA,
        // HideB)" becomes "ShowA,HideB" and then two actions.
        string inner = actionListText.Substring(1, actionListText.Length - 2);
        if (string.IsNullOrEmpty(inner))
            yield break;

        string[] actions = inner.Split(new char[] { ',' });
        // InActionList makes each listed action ignore the response data. It is cleared once the
        // whole list has finished.
        FlagState.SetFlags(FlagState.InActionList);
        for (int i = 0; i < actions.Length; i++)
        {
            // Each action gets the null-response path, which relies on the InActionList flag set
            // just above.
            yield return ExecuteSingleActionRoutine(btn, parent, actions[i]);
        }
        FlagState.Clear(FlagState.InActionList);
    }

    /// <summary>
    /// 更改顏色
    /// </summary>
    /// <param name="button"></param>
    public void ChangeColor(ProjBasePanelCtrl parent, Button button, string nowText)
    {
        // Expects "target,r,g,b", e.g. "Lamp,1,0.5,0". The three floats go straight into Unity's
        // Color, whose components are in the 0 to 1 range, and alpha is 1.
        string[] args = PanelUtils.StripSpaces(nowText).Split(new char[] { ',' });
        PanelUtils.ResolveTarget(parent, button, args[0].Trim(),
         out ProjBasePanelCtrl basePanel, out Transform obj);

        if (!obj)
            return;
        // The resolved target needs an Image component for the color to apply.
        Image img = obj.GetComponent<Image>();
        float r = float.Parse(args[1].Trim());
        float g = float.Parse(args[2].Trim());
        float b = float.Parse(args[3].Trim());
        img.color = new Color(r, g, b);
    }

    /// <summary>
    /// 取出物件數量(預設0)
    /// </summary>
    /// <param name="key"></param>
    public int GetItemCount(string key)
    {
        int count;

        // Reading an unknown key also inserts it with 0. That insertion is not saved here; the
        // next SetItemCount save includes it.
        if (!propValue.TryGetValue(key, out count))
        {
            propValue[key] = 0;
            count = 0;
        }

        return count;
    }

    /// <summary>
    /// 依事件文字設定物件數量
    /// </summary>
    /// <param name="parentName"></param>
    /// <param name="pressName"></param>
    /// <param name="text"></param>
    public void SetValueFromAction(string parentName, string pressName, string text)
    {
        // The count is always args[1], so the text needs at least two parts. For "Key,3", the
        // "Key" path is resolved against the current panel and button, and that key is set to 3.
        string[] args = PanelUtils.StripSpaces(text).Split(new char[] { ',' });
        string basePanelName = parentName;
        string btnName = pressName;
        // When the text does not have exactly two parts, the pressing panel and button form the
        // key.
        if (args.Length == 2)
        {
            PanelUtils.SplitPath(parentName, pressName, args[0], out basePanelName, out btnName);
        }

        string key = PanelUtils.JoinWithUnderscore(basePanelName, btnName);
        // int.Parse throws on a count that is not a whole number.
        SetItemCount(key, int.Parse(args[1]));
    }

    /// <summary>
    /// 設定物件數量
    /// </summary>
    /// <param name="key"></param>
    /// <param name="count"></param>
    public void SetItemCount(string key, int count)
    {
        propValue[key] = count;

        // Each call saves the whole item table through GameData2.
        GameData2.SaveBtnValues();
    }

    /// <summary>
    /// 換彈跳窗字
    /// </summary>
    /// <param name="nowText"></param>
    public void PopupPanel(string nowText)
    {
        // An empty panel name here means the inline text alone names the panel.
        PopupPanel("", nowText);
    }
    public void PopupPanel(string panelName, string nowText)
    {
        // Inline text, with spaces stripped, takes precedence over the configured panel name.
        if (!string.IsNullOrEmpty(nowText))
        {
            panelName = PanelUtils.StripSpaces(nowText);
        }

        PanelManager.Instance.GetPanel(panelName, PanelLayer.Message).Open(true);
    }

    /// <summary>
    /// 剧情面板转跳
    /// </summary>
    public void GotoStage(ProjBasePanelCtrl parent, string nowText)
    {
        // The current panel is closed before the target panel on the Message layer is opened.
        parent.Close(true, false);
        string stageName = PanelUtils.StripSpaces(nowText);
        PanelManager.Instance.GetPanel(stageName, PanelLayer.Message).Open(true);
    }

    /// <summary>
    /// checkStage="1"(預設值)
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    private int GetCheckStage(string key)
    {
        int chk = 1;

        // TryGetValue resets chk on a miss, so the default is set again and stored. Like
        // GetItemCount, this does not save.
        if (!passStage.TryGetValue(key, out chk))
        {
            passStage[key] = 1;
            chk = 1;
        }

        return chk;
    }

    public void ChangeState(string parentName, string pressName, string text)
    {
        // The arrays are null here, so the inline text must name the targets.
        ChangeState(parentName, pressName, null, null, text);
    }
    /// <summary>
    /// 更改過關條件
    /// </summary>
    /// <param name="text"></param>
    public void ChangeState(string parentName, string pressName, string[] pressNames, string[] nums, string text)
    {
        if (!string.IsNullOrEmpty(text))
        {
            text = PanelUtils.StripSpaces(text);
            // Format is "targets;stages", e.g. "DoorA,DoorB;2,3" sets DoorA's stage to 2 and
            // DoorB's to 3. Any other number of ';' parts returns without changing or saving
            // anything.
            string[] s = text.Split(new char[] { ';' });
            if (s.Length != 2)
            {
                return;
            }

            // A '?' in the target part uses PanelUtils.GetPrimaryItems() as the targets. The
            // numbers still come from the second part.
            if (s[0].Contains("?"))
            {
                pressNames = PanelUtils.GetPrimaryItems();
                nums = s[1].Split(',');
            }
            else
            {
                pressNames = s[0].Split(',');
                nums = s[1].Split(',');
            }
        }

        for (int i = 0; i < pressNames.Length; i++)
        {
            string targetName = pressNames[i];
            string basePanelName;
            string btnName;
            // Each target name is resolved relative to the pressing panel and button before its
            // key is built.
            PanelUtils.SplitPath(parentName, pressName, targetName, out basePanelName, out btnName);
            string key = PanelUtils.JoinWithUnderscore(basePanelName, btnName);

            // nums is indexed in step with the targets, so it needs at least as many numbers as
            // there are targets. int.Parse throws on a non-integer.
            passStage[key] = int.Parse(nums[i]);
        }

        // Saves once, after all targets have been updated.
        GameData2.SaveBtnStates();
    }

    /// <summary>
    /// 設定過關條件
    /// </summary>
    /// <param name="key"></param>
    /// <param name="count"></param>
    public void SetStateValue(string key, int count)
    {
        // Overwrites the stage for an already-built key and saves at once.
        passStage[key] = count;
        GameData2.SaveBtnStates();
    }

    /// <summary>
    /// 抓物件
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="pressName"></param>
    /// <returns></returns>
    private Transform[] GetTransforms(ProjBasePanelCtrl parent, string[] pressName)
    {
        // The result keeps the order of the names, so index i lines up with animationName[i] in
        // DoAnimation.
        Transform[] transforms = new Transform[pressName.Length];
        for (int i = 0; i < transforms.Length; i++)
        {
            string tmpName = pressName[i].Trim();
            transforms[i] = parent.FindCached<Transform>(tmpName);
        }

        return transforms;
    }

    // ----------------改變自身值的事件----------------
    public IEnumerator DoAnimation(ProjBasePanelCtrl parent, string text)
    {
        yield return DoAnimation(parent, null, null, text);
    }

    public IEnumerator DoAnimation(ProjBasePanelCtrl parent, string[] pressName, string[] animationName, string text)
    {
        // Format is "targets" or "targets;clips". Here '?' anywhere in the text, not only in the
        // target part, selects the primary items.
        if (!string.IsNullOrEmpty(text))
        {
            text = PanelUtils.StripSpaces(text);
            string[] s = text.Split(new char[] { ';' });

            if (text.Contains("?"))
            {
                pressName = PanelUtils.GetPrimaryItems();
            }
            else
            {
                pressName = s[0].Split(',');
            }

            if (s.Length == 2)
            {
                if (!string.IsNullOrEmpty(s[1]))
                {
                    animationName = s[1].Split(',');
                    // When clip names are given, their count must match the targets or nothing is
                    // played. An empty clip part leaves animationName as it was passed in.
                    if (animationName.Length != 0 && pressName.Length != animationName.Length)
                        yield break;
                }
            }
        }

        List<Animation> animations = new List<Animation>();
        Transform[] transforms = GetTransforms(parent, pressName);

        if (animationName == null || animationName.Length == 0)
        {
            // Without clip names, only existing Animation components play. Each plays its default
            // clip, or else the clip named like the object. Components with no clips at all are
            // skipped.
            foreach (Transform t in transforms)
            {
                var aniCpn = t.GetComponent<Animation>();
                if (aniCpn)
                {
                    if (!aniCpn.clip && aniCpn.GetClipCount() == 0)
                        continue;
                    if (aniCpn.clip)
                        aniCpn.Play();
                    else
                        aniCpn.Play(t.name);
                    animations.Add(aniCpn);
                }
            }
        }
        else
        {
            for (int i = 0; i < transforms.Length; i++)
            {
                Transform t = transforms[i];

                var aniCpn = t.GetComponent<Animation>();
                if (!aniCpn)
                {
                    // The added component has playAutomatically off, so nothing plays until the
                    // explicit Play below.
                    aniCpn = t.gameObject.AddComponent<Animation>();
                    aniCpn.playAutomatically = false;
                }

                // A clip already assigned takes precedence; the given name is loaded only when
                // none is set. A target is skipped if ResourceLoader finds no clip under that
                // name.
                if (!aniCpn.clip)
                {
                    string key = animationName[i].Trim();
                    aniCpn.clip = ResourceLoader.Instance.GetOriginalAsset<AnimationClip>(key);
                    if (!aniCpn.clip)
                        continue;
                }
                aniCpn.Play();

                animations.Add(aniCpn);
            }
        }

        // 檢查是否播放完
        WaitForSeconds wfs = new WaitForSeconds(0.05f);
        // Polls every 0.05 seconds, waiting on each animation in turn, so the total wait is set by
        // the longest one. The null check ends the wait if the object is destroyed meanwhile.
        if (animations.Count > 0)
            foreach (var item in animations)
            {
                while (item && item.isPlaying)
                {
                    yield return wfs;
                }
            }
    }

    /// <summary>
    /// 顯示提示文字
    /// </summary>
    /// <param name="nowText"></param>
    public void ShowText(string nowText)
    {
        ShowText("", "", "", nowText);
    }
    public void ShowText(string tipText, string tipUnusable, string tipUsed, string nowText)
    {
        string tip = "";
        // The first non-blank of tipText, tipUnusable and tipUsed is chosen. For example, an empty
        // tipText with tipUnusable "Locked" gives "Locked". Inline text then overrides all three.
        if (tipText.Trim().Length > 0)
        {
            tip = tipText;
        }
        else if (tipUnusable.Trim().Length > 0)
        {
            tip = tipUnusable;
        }
        else if (tipUsed.Trim().Length > 0)
        {
            tip = tipUsed;
        }

        if (!string.IsNullOrEmpty(nowText))
        {
            tip = PanelUtils.StripSpaces(nowText).Trim();
        }

        // The chosen tip goes to the TipPanelCtrl on the Message layer. It can be empty if no
        // source had text.
        PanelManager.Instance.GetPanelOf<TipPanelCtrl>(PanelLayer.Message).ShowTip(tip);
    }

    /// <summary>
    /// 顯示物件
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="button"></param>
    /// <param name="nowText"></param>
    public void ShowElements(ProjBasePanelCtrl parent, Button button, bool childOnly, string nowText)
    {
        ShowElements(parent, button, null, childOnly, nowText);
    }
    public void ShowElements(ProjBasePanelCtrl parent, Button button, string[] objsName, bool childOnly, string nowText)
    {
        if (!string.IsNullOrEmpty(nowText))
        {
            // StringSpliter.TrySplit is tried first. If it fails, the names are split on commas
            // with spaces stripped.
            if (!StringSpliter.TrySplit(nowText, out objsName))
                objsName = PanelUtils.StripSpaces(nowText).Split(new char[] { ',' });
        }

        foreach (var targetName in objsName)
        {
            PanelUtils.ResolveTarget(parent, button, targetName.Trim(), out ProjBasePanelCtrl basePanel, out Transform obj);

            if (obj)
            {
                // childOnly acts only on targets whose direct parent is the pressed button's
                // transform; other targets are skipped.
                if (childOnly && obj.parent != button.transform)
                    continue;

                obj.gameObject.SetActive(true);
                // Records the change under the resolved panel's name. Show, Hide, Destroy and
                // ReplaceImage each pass a different code.
                GameData2.SetChangedObj(basePanel.name, obj.name, "2");
            }
        }
    }

    /// <summary>
    /// 隱藏物件
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="button"></param>
    /// <param name="nowText"></param>
    public void HideElements(ProjBasePanelCtrl parent, Button button, bool childOnly, string nowText)
    {
        HideElements(parent, button, null, childOnly, nowText);
    }
    public void HideElements(ProjBasePanelCtrl parent, Button button, string[] objsName, bool childOnly, string nowText)
    {
        if (!string.IsNullOrEmpty(nowText))
        {
            if (!StringSpliter.TrySplit(nowText, out objsName))
                objsName = PanelUtils.StripSpaces(nowText).Split(new char[] { ',' });
        }

        foreach (var targetName in objsName)
        {
            PanelUtils.ResolveTarget(parent, button, targetName.Trim(), out ProjBasePanelCtrl basePanel, out Transform obj);

            if (obj)
            {
                if (childOnly && obj.parent != button.transform)
                    continue;

                obj.gameObject.SetActive(false);
                GameData2.SetChangedObj(basePanel.name, obj.name, "3");
            }
        }
    }

    /// <summary>
    /// 刪除物件
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="button"></param>
    /// <param name="nowText"></param>
    public void DestroyElements(ProjBasePanelCtrl parent, Button button, bool childOnly, string nowText)
    {
        DestroyElements(parent, button, null, childOnly, nowText);
    }
    public void DestroyElements(ProjBasePanelCtrl parent, Button button, string[] objsName, bool childOnly, string nowText)
    {
        if (!string.IsNullOrEmpty(nowText))
        {
            // Destroy reads targets from either the primary items or a comma list, and does not
            // use StringSpliter.
            if (nowText.Contains("?"))
            {
                objsName = PanelUtils.GetPrimaryItems();
            }
            else
            {
                objsName = PanelUtils.StripSpaces(nowText).Split(new char[] { ',' });
            }
        }

        foreach (var targetName in objsName)
        {
            PanelUtils.ResolveTarget(parent, button, targetName.Trim(), out ProjBasePanelCtrl basePanel, out Transform obj);

            if (obj)
            {
                if (childOnly && obj.parent != button.transform)
                    continue;
                // Unity's Destroy takes effect at the end of the frame, so obj.name is still
                // readable on the next line.
                GameObject.Destroy(obj.gameObject);
                GameData2.SetChangedObj(basePanel.name, obj.name, "1");
            }
        }
    }

    public void ReplaceImage(ProjBasePanelCtrl parent, Button button, string text)
    {
        ReplaceImage(parent, button, null, null, text);
    }
    /// <summary>
    /// Button的Image寫入Resource內的圖檔
    /// </summary>
    public void ReplaceImage(ProjBasePanelCtrl parent, Button button, string[] targetNames, string[] imageNames, string text)
    {
        if (!string.IsNullOrEmpty(text))
        {
            // Format is "targets;images", with a '?' in the text selecting the primary items. The
            // call returns unchanged unless there are exactly two parts and the two lists have
            // equal counts.
            string[] setDatas = PanelUtils.StripSpaces(text).Split(new char[] { ';' });
            if (setDatas.Length != 2)
                return;
            if (text.Contains("?"))
            {
                targetNames = PanelUtils.GetPrimaryItems();
            }
            else
            {
                targetNames = setDatas[0].Split(',');
            }
            imageNames = setDatas[1].Split(',');
            if (targetNames.Length != imageNames.Length)
                return;
        }

        for (int i = 0; i < targetNames.Length; i++)
        {
            PanelUtils.ResolveTarget(parent, button, targetNames[i].Trim(), out ProjBasePanelCtrl basePanel, out Transform obj);
            string imgName = imageNames[i].Trim();
            if (!obj)
                continue;

            // The target needs an Image component. The sprite is loaded by name through
            // ResourceLoader.
            obj.GetComponent<Image>().sprite = ResourceLoader.Instance.GetOriginalAsset<Sprite>(imgName);
            // The stored code carries the image name, e.g. "4-DoorOpen", so the image in use is
            // kept with the change.
            GameData2.SetChangedObj(basePanel.name, obj.name, "4-" + imgName);
        }
    }
}
