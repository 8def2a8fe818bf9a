using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Static bit set shared by all callers; bit 1 is InActionList and bit 2 is InPuzzlePhase, so both
/// can be on together, giving 3.
/// </summary>
public class FlagState
{
    private static int flags = NoFlags;
    public const int NoFlags = 0;
    public const int InActionList = 1;
    public const int InPuzzlePhase = 2;


    public static void SetFlags(int flag)
    {
        flags |= flag;
    }
    public static void Clear(int flag)
    {
        // Clears only the bits passed in; clearing an unset flag changes nothing, and passing 0
        // leaves every flag as it was.
        flags &= ~flag;
    }
    public static bool IsEmpty
    {
        get
        {
            return flags == NoFlags;
        }
    }
    public static bool IsInPuzzlePhase
    {
        get
        {
            return (flags & InPuzzlePhase) == InPuzzlePhase;
        }
    }
    public static bool IsInActionList
    {
        get
        {
            return (flags & InActionList) == InActionList;
        }
    }
}
