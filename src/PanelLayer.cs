/// <summary>
/// The layers under UIRoot that panels are loaded into, named as UIRoot's children.
/// </summary>
public enum PanelLayer
{
    Stages,
    Items,
    Popup,
    System,
    Message,
    Normal,
}
