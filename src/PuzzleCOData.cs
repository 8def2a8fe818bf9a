/*
 * One puzzle definition row read from the puzzle config asset, plus the runtime CurrPhase.
 * ConfigRepository indexes it by Id, and button rows refer to it through their PuzzleId. On load
 * the repository appends a trailing slash to SpriteDir and sets CurrPhase back to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class PuzzleCOData
{
    [SerializeField]
    string id;
    [SerializeField]
    string panelName;
    [SerializeField]
    string pzlType;
    [SerializeField]
    int phaseNum;
    [SerializeField]
    string answer;
    [SerializeField]
    bool manualCheck;
    /// <summary>
    /// The bool, int and string arrays default to empty arrays, not null.
    /// </summary>
    [SerializeField]
    bool[] toNextEvenWrong = new bool[0];
    [SerializeField]
    int[] valueRange = new int[0];
    [SerializeField]
    int countsPerRow;
    [SerializeField]
    string rightBehaviors;
    [SerializeField]
    string wrongBehavior;
    [SerializeField]
    string spriteDir;
    [SerializeField]
    string[] sprites = new string[0];
    [SerializeField]
    string rightTip;
    [SerializeField]
    string wrongTip;
    [SerializeField]
    string rightSound;
    [SerializeField]
    string wrongSound;
    [SerializeField]
    bool keepOpen;
    /// <summary>
    /// Not serialized, so the asset never stores progress. It starts at 1 here and
    /// LoadPuzzleConfigs sets it to 1 again, so phase counting begins at 1 rather than 0.
    /// </summary>
    [NonSerialized]
    public int CurrPhase = 1;

    /// <summary>
    /// Some properties rename their fields, such as PuzzleType for pzlType. Unity fills asset data
    /// by field name, so it is the fields that must keep their names.
    /// </summary>
    public string Id { get { return id; } set { id = value; } }
    public string PanelName { get { return panelName; } set { panelName = value; } }
    public string PuzzleType { get { return pzlType; } set { pzlType = value; } }
    public int PhaseNum { get { return phaseNum; } set { phaseNum = value; } }
    public string Answer { get { return answer; } set { answer = value; } }
    public bool ManualCheck { get { return manualCheck; } set { manualCheck = value; } }
    public int CountsPerRow { get { return countsPerRow; } set { countsPerRow = value; } }
    public string RightBehaviors { get { return rightBehaviors; } set { rightBehaviors = value; } }
    public string WrongBehavior { get { return wrongBehavior; } set { wrongBehavior = value; } }
    public bool[] ToNextEvenWrong { get { return toNextEvenWrong; } set { toNextEvenWrong = value; } }
    public int[] ValueRange { get { return valueRange; } set { valueRange = value; } }
    public string SpriteDir { get { return spriteDir; } set { spriteDir = value; } }
    public string[] Sprites { get { return sprites; } set { sprites = value; } }
    public string RightTip { get { return rightTip; } set { rightTip = value; } }
    public string WrongTip { get { return wrongTip; } set { wrongTip = value; } }
    public string RightSound { get { return rightSound; } set { rightSound = value; } }
    public string WrongSound { get { return wrongSound; } set { wrongSound = value; } }
    public bool KeepOpen { get { return keepOpen; } set { keepOpen = value; } }
}
