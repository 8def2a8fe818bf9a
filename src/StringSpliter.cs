/// <summary>
/// Reads the item markers of an action's target text.
/// </summary>
public static class StringSpliter
{
    /// <summary>
    /// "?" gives the objects related to the item in use, "??" those of the last item got; anything
    /// else is not a marker.
    /// </summary>
    public static bool TrySplit(string text, out string[] names)
    {
        string marker = PanelUtils.StripSpaces(text);
        names = null;
        if (marker == "?")
        {
            names = PanelUtils.GetPrimaryItems();
        }
        else if (marker == "??")
        {
            names = PanelUtils.GetSecondaryItems();
        }
        return names != null;
    }
}
