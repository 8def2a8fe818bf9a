using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Turns a message's content into bytes: bytes as they are, anything else as UTF-8 JSON.
/// </summary>
public static class MessageSerializer
{
    public static byte[] Serialize(object content)
    {
        byte[] bytes = content as byte[];
        if (bytes != null)
        {
            return bytes;
        }
        return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(content));
    }
}
