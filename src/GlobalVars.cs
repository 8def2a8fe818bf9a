namespace Main
{
    /// <summary>
    /// Paths of the clips that the panels play.
    /// </summary>
    public static class GlobalVars
    {
        public const string Path_Audio_Popup = "Audio/popup";
        public const string Path_Audio_Close = "Audio/close";
        public const string Path_Audio_Se_Nav = "Audio/Se/nav";
    }
}
