/// <summary>
/// How a puzzle button steps through its values.
/// </summary>
public enum ValueLoopType
{
    Loop,
    PingPong,
    PingPong_Ring,
}
