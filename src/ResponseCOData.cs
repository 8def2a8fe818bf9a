/*
 * Holds the settings of one button response in private serialized fields, each exposed through a
 * matching get/set property that does no checks. The [Serializable] class with [SerializeField]
 * fields lets Unity's serializer store and fill values that stay private. ButtonItems is the only
 * property with no backing field: it reads and writes a string list in GameData2 under a key built
 * from the panel and button names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ResponseCOData
{
    [SerializeField]
    string btnName;

    [SerializeField]
    string panelName;

    [SerializeField]
    int state;

    [SerializeField]
    string eventBatch;

    [SerializeField]
    int stamina;

    [SerializeField]
    string plotId;

    [SerializeField]
    bool childOnly;

    /// <summary>
    /// The array fields start as empty arrays, so a newly built instance holds no null array here.
    /// </summary>
    [SerializeField]
    string[] targetToShow = new string[0];

    [SerializeField]
    string[] targetToHide = new string[0];

    [SerializeField]
    string[] targetToDestroy = new string[0];

    [SerializeField]
    string[] targetToChangeState = new string[0];

    [SerializeField]
    string[] nextState = new string[0];

    [SerializeField]
    string targetToGotItem;

    [SerializeField]
    string[] neededItem = new string[0];

    [SerializeField]
    bool destroyNeededItem;

    [SerializeField]
    string tipUnusable;

    [SerializeField]
    string itemUsedSe;

    [SerializeField]
    string tipUsed;

    [SerializeField]
    float duration;

    [SerializeField]
    string tipText;

    [SerializeField]
    string panelToOpen;

    [SerializeField]
    string[] targetToReplaceImage = new string[0];

    [SerializeField]
    string[] newImage = new string[0];

    /// <summary>
    /// The float arrays are plain lists of numbers, and nothing in this class fixes how many
    /// elements they must have.
    /// </summary>
    [SerializeField]
    float[] moveDistance = new float[0];

    [SerializeField]
    string targetToMoveBy;

    [SerializeField]
    float[] scale = new float[0];

    [SerializeField]
    string targetToScale;

    [SerializeField]
    float[] rotation = new float[0];

    [SerializeField]
    string targetToRotate;

    [SerializeField]
    string[] clipPath = new string[0];

    [SerializeField]
    string[] targetToAnimate = new string[0];

    [SerializeField]
    float second;

    [SerializeField]
    int btnValue;

    [SerializeField]
    string btnSe;

    /// <summary>
    /// Setters assign directly, so assigning null to an array property replaces its empty default.
    /// </summary>
    public string BtnName { get => btnName; set => btnName = value; }
    public string PanelName { get => panelName; set => panelName = value; }
    public int State { get => state; set => state = value; }
    public string EventBatch { get => eventBatch; set => eventBatch = value; }
    public int Stamina { get => stamina; set => stamina = value; }
    public string PlotId { get => plotId; set => plotId = value; }
    public bool ChildOnly { get => childOnly; set => childOnly = value; }
    public string[] TargetToShow { get => targetToShow; set => targetToShow = value; }
    public string[] TargetToHide { get => targetToHide; set => targetToHide = value; }
    public string[] TargetToDestroy { get => targetToDestroy; set => targetToDestroy = value; }
    public string[] TargetToChangeState { get => targetToChangeState; set => targetToChangeState = value; }
    public string[] NextState { get => nextState; set => nextState = value; }
    public string TargetToGotItem { get => targetToGotItem; set => targetToGotItem = value; }
    public string[] NeededItem { get => neededItem; set => neededItem = value; }
    public bool DestroyNeededItem { get => destroyNeededItem; set => destroyNeededItem = value; }
    public string TipUnusable { get => tipUnusable; set => tipUnusable = value; }
    public string ItemUsedSe { get => itemUsedSe; set => itemUsedSe = value; }
    public string TipUsed { get => tipUsed; set => tipUsed = value; }
    public float Duration { get => duration; set => duration = value; }
    public string TipText { get => tipText; set => tipText = value; }
    public string PanelToOpen { get => panelToOpen; set => panelToOpen = value; }
    public string[] TargetToReplaceImage { get => targetToReplaceImage; set => targetToReplaceImage = value; }
    public string[] NewImage { get => newImage; set => newImage = value; }
    public float[] MoveDistance { get => moveDistance; set => moveDistance = value; }
    public string TargetToMoveBy { get => targetToMoveBy; set => targetToMoveBy = value; }
    public float[] Scale { get => scale; set => scale = value; }
    public string TargetToScale { get => targetToScale; set => targetToScale = value; }
    public float[] Rotation { get => rotation; set => rotation = value; }
    public string TargetToRotate { get => targetToRotate; set => targetToRotate = value; }
    public string[] ClipPath { get => clipPath; set => clipPath = value; }
    public string[] TargetToAnimate { get => targetToAnimate; set => targetToAnimate = value; }
    public float Second { get => second; set => second = value; }
    public int BtnValue { get => btnValue; set => btnValue = value; }
    public string BtnSe { get => btnSe; set => btnSe = value; }
    /// <summary>
    /// The key is panelName + "_" + btnName, for example "Room_Door". Each get reloads the list
    /// from GameData2, so renaming the panel or button reads a different key and no longer sees
    /// items saved under the old names. Setting the property saves the given list under the current
    /// key.
    /// </summary>
    public List<string> ButtonItems { get => GameData2.LoadStringList(PanelUtils.JoinWithUnderscore(panelName, btnName)); set => GameData2.SaveStringList(PanelUtils.JoinWithUnderscore(panelName, btnName), value); }
}
