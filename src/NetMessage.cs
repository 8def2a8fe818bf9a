/// <summary>
/// A message to or from the game server: [byte msgType][int index][int bigIndex][content].
/// </summary>
public class NetMessage
{
    public byte msgType;
    public int index;
    public int bigIndex;
    public object content;

    /// <summary>
    /// Reads the type, index and bigIndex, and keeps the rest as the content bytes.
    /// </summary>
    public static NetMessage Deserialize(byte[] bytes)
    {
        PacketBuffer buffer = new PacketBuffer(bytes);
        NetMessage message = new NetMessage();
        buffer.ReadByte(out message.msgType);
        buffer.ReadInt(out message.index);
        buffer.ReadInt(out message.bigIndex);
        buffer.ReadBytes(out byte[] content, bytes.Length - buffer.Position);
        message.content = content;
        return message;
    }
}
