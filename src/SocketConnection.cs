/*
 * A TCP client whose constructor connects, blocking, and starts an asynchronous receive loop. Each
 * completed receive appends bytes to cache. If no parse is running, ParseMessages cuts off packets
 * framed as a 4-byte body length followed by the body, deserializes each with
 * NetMessage.Deserialize, and appends it to ReceivedMessages. SendRaw builds the same framing
 * around msgType, index, bigIndex and optional serialized content. LoginMsgHandler, also declared
 * here, keeps the most recently awakened instance in a static field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using UnityEngine;

public class LoginMsgHandler : MonoBehaviour , IMessageHandler
{
    public static LoginMsgHandler Instance;
    void Awake()
    {
        // Each Awake overwrites the field, so it holds the last handler to wake.
        Instance = this;
    }
    public void HandleMessage(NetMessage msgData)
    {
        var retDetail = msgData.bigIndex;
    }
}
public class GameData : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
public class FightMsgHandler : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}

public class SocketConnection : Singleton<SocketConnection>
{
    
    public List<NetMessage> ReceivedMessages=new List<NetMessage>();
    
    string IP = "127.0.0.1";
    int port = 6699;

    Socket socket;
    TcpClient tcp;
    byte[] receiveBuffer = new byte[1024];
    List<byte> cache=new List<byte>();
    private bool isHandlerStart = false;

    /// <summary>
    /// 连接服务器并开始接收数据
    /// </summary>
    public SocketConnection()
    {
        try
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // Connect blocks until it succeeds or fails. On failure the socket is closed and the
            // exception leaves the constructor.
            socket.Connect(IP, port);
            socket.BeginReceive(receiveBuffer,0,receiveBuffer.Length, SocketFlags.None,ReceiveCallBack,receiveBuffer);
        }
        catch (Exception)
        {
            socket.Close();
            throw;
        }
        
    }

    public void Update()
    {
    }



    /// <summary>
    /// 收到消息回调
    /// </summary>
    /// <param name="asyncResult"></param>
    void ReceiveCallBack(IAsyncResult asyncResult)
    {
    
        try
        {
            // EndReceive returning 0 means the remote side closed the connection.
            int length=socket.EndReceive(asyncResult);
            if (length == 0)
            {
                socket.Close();
                return;
            }
            byte[] bytes = new byte[length];
            
            // Only the bytes actually received are copied; the rest of receiveBuffer is stale.
            Buffer.BlockCopy(receiveBuffer,0,bytes,0,length);
            cache.AddRange(bytes);
            // BeginReceive callbacks run on a thread-pool thread, so cache and ReceivedMessages
            // are filled there. The flag prevents a second parse pass from starting while one is
            // running.
            if (!isHandlerStart)
            {
                isHandlerStart = true;
                ParseMessages();
            }
            // The next receive starts only after this one is handled, so callbacks for this socket
            // do not overlap.
            socket.BeginReceive(receiveBuffer,0,receiveBuffer.Length, SocketFlags.None,ReceiveCallBack,receiveBuffer);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            socket.Close();
        }
       
    }

    /// <summary>
    /// 收到消息处理
    /// </summary>
    public void ParseMessages()
    {
        // Each call extracts one packet and recurses until ExtractPacket returns null. The final
        // null clears isHandlerStart.
        byte[] bytes = ExtractPacket(ref cache);
        
        if (bytes == null)
        {
            isHandlerStart = false;
            return;
        }
        
        
        NetMessage msgData = NetMessage.Deserialize(bytes);
        ReceivedMessages.Add(msgData);
        
        ParseMessages(); 
    }

    /// <summary>
    /// 将二进制数组解码得到消息体的二进制数组
    /// </summary>
    /// <param name="bytes"></param>
    /// <returns></returns>
    public byte[] ExtractPacket(ref List<byte> bytes)
    {
        // Fewer than 4 bytes cannot hold the length prefix yet.
        if (bytes.Count < 4)
        {
            return null;
        }

        //将数据放到流中
        MemoryStream stream = new MemoryStream(bytes.ToArray());
        //获取为首的int值
        BinaryReader reader = new BinaryReader(stream);
        int length = reader.ReadInt32();
        // The length counts only the body, not its 4-byte prefix. With 10 cached bytes and a
        // prefix of 4, the 4-byte body is returned and 2 bytes stay in cache.
        if (length > stream.Length-stream.Position)
        {
            stream.Close();
            reader.Close();
            return null;
        }
        byte[] body = reader.ReadBytes(length);
        // The list passed in is rebuilt with the leftover bytes, so a partial next packet waits
        // for more data.
        bytes.Clear();
        bytes.AddRange( reader.ReadBytes((int)(stream.Length-stream.Position)));
        stream.Close();
        reader.Close();
      
        return body;
    }


    /// <summary>
    /// 编码
    /// </summary>
    /// <param name="data"></param>
    public void SendMessage(NetMessage data)
    {
        // Only the message's four fields are sent, through the same framing as SendRaw.
        SendRaw(data.msgType, data.index, data.bigIndex, data.content);
    }

    /// <summary>
    /// 编码
    /// </summary>
    public void SendRaw(byte msgType, int index, int bigIndex, object content)
    {
        // The body is 1 byte of msgType, 4 of index, 4 of bigIndex, then content bytes with no
        // length of their own. With null content, the body is 9 bytes and the packet is 13.
        PacketBuffer body = new PacketBuffer();
        body.WriteByte(msgType);
        body.WriteInt(index);
        body.WriteInt(bigIndex);
        if (content != null)
        {
            body.WriteBytes(MessageSerializer.Serialize(content));
        }

        PacketBuffer packet=new PacketBuffer();
        
        // The prefix is the body length without the prefix itself, the form ExtractPacket expects.
        packet.WriteInt(body.Length);
        packet.WriteBytes(body.ToArray());

        try
        {
            // Socket.Send blocks the caller until the data is handed to the socket.
            socket.Send(packet.ToArray());//把数据编码之后发送出去
        }
        catch (Exception)
        {
            throw;
        }

    }
}
