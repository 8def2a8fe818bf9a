/// <summary>
/// Base of the actions that wait to be carried out, such as PendingSend.
/// </summary>
public class ActionBase
{
}
