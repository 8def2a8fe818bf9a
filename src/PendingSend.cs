/// <summary>
/// 待发送的消息
/// </summary>
public class PendingSend : ActionBase
{
    private byte msgType;
    private int index;
    private int bigIndex;
    private object content;

    public PendingSend(byte msgType, int index, int bigIndex, object content)
    {
        this.msgType = msgType;
        this.index = index;
        this.bigIndex = bigIndex;
        this.content = content;
    }

    /// <summary>
    /// The stored fields go to SocketConnection.SendRaw unchanged, so framing and writing happen
    /// only when Send is called.
    /// </summary>
    public void Send()
    {
        SocketConnection.Instance.SendRaw(msgType, index, bigIndex, content);
    }
}
