/*
 * One puzzle button row: serialized settings read from the button config asset, plus public
 * runtime-only fields. ConfigRepository indexes rows by panel and button name and finds them for a
 * puzzle through PuzzleId and Phase. At load it also appends a trailing slash to SpriteDir and
 * resets the runtime fields.
 */
using System;
using UnityEngine;

[Serializable]
public class PuzzleBtnCOData
{
    [SerializeField]
    string btnName;
    [SerializeField]
    string panelName;
    [SerializeField]
    string puzzleId;
    [SerializeField]
    int phase;
    [SerializeField]
    int initValue;
    [SerializeField]
    int rightValue;
    /// <summary>
    /// The array fields start as empty arrays rather than null.
    /// </summary>
    [SerializeField]
    int[] valueRange = new int[0];
    [SerializeField]
    string valueLoopType;
    [SerializeField]
    string spriteDir;
    [SerializeField]
    string[] sprites = new string[0];
    [SerializeField]
    string viewObj;
    [SerializeField]
    float[] moveDistance = new float[0];
    [SerializeField]
    float[] horIncLimit = new float[0];
    [SerializeField]
    float[] vertIncLimit = new float[0];
    [SerializeField]
    string btnSe;

    /// <summary>
    /// NonSerialized, so these values never come from or go into the asset. They hold runtime
    /// state, and LoadPuzzleBtnConfigs sets them to false, 0, null, null and Vector3.zero.
    /// </summary>
    [NonSerialized]
    public bool IsBackward;
    [NonSerialized]
    public int ClickCount;
    [NonSerialized]
    public float[] HorBorder, VertBorder;
    [NonSerialized]
    public Vector3 ViewObjInitPos;

    public string BtnName { get { return btnName; } set { btnName = value; } }
    public string PanelName { get { return panelName; } set { panelName = value; } }
    public string PuzzleId { get { return puzzleId; } set { puzzleId = value; } }
    public int Phase { get { return phase; } set { phase = value; } }
    public int InitValue { get { return initValue; } set { initValue = value; } }
    public int RightValue { get { return rightValue; } set { rightValue = value; } }
    public int[] ValueRange { get { return valueRange; } set { valueRange = value; } }
    public string ValueLoopType { get { return valueLoopType; } set { valueLoopType = value; } }
    public string SpriteDir { get { return spriteDir; } set { spriteDir = value; } }
    public string[] Sprites { get { return sprites; } set { sprites = value; } }
    public string ViewObj { get { return viewObj; } set { viewObj = value; } }
    public float[] MoveDistance { get { return moveDistance; } set { moveDistance = value; } }
    public float[] HorIncLimit { get { return horIncLimit; } set { horIncLimit = value; } }
    public float[] VertIncLimit { get { return vertIncLimit; } set { vertIncLimit = value; } }
    public string BtnSe { get { return btnSe; } set { btnSe = value; } }
}
