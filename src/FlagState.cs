using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Static bit set shared by all callers; bit 1 is FlagOne and bit 2 is FlagTwo, so both can be on
/// together, giving 3.
/// </summary>
public class FlagState
{
    private static int flags = 0;
    public const int NoFlags = 0;
    public const int FlagOne = 1;
    public const int FlagTwo = 2;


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
            return flags == 0;
        }
    }
    public static bool IsFlagTwoSet
    {
        get
        {
            return (flags & 2) == 2;
        }
    }
    public static bool IsFlagOneSet
    {
        get
        {
            return (flags & 1) == 1;
        }
    }
}
