/*
 * A polling TCP client driven once per frame by a coroutine started through MonoLizer. Each Update
 * does one of three things: starts a connect, watches a pending connect until it completes or
 * times out, or, once connected, sends a heartbeat and checks the pending read. Received bytes
 * pile up in receiveBuffer. ReceiveCallBack cuts them into length-prefixed packets, copies each
 * body into a reusable MemoryStream, and appends the id and stream to packetIds and streamPool for
 * other code to consume. Close disposes the clients and then, depending on Init's flag, either
 * schedules a reconnect one second later or disables the client.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using UnityEngine;

internal class ReceiveArgs
{
}

public partial class NetworkClient : Singleton<NetworkClient>
{
    
    public enum ServerRole : int
    {
        /// <summary>
        /// 连接网关
        /// </summary>
        Gate=0,
        /// <summary>
        /// 连接游戏账号
        /// </summary>
        Account=1,
    }
    // 服务器的地址
    private string mGameServerAddress = "127.0.0.1";
    /// <summary>
    /// 服务器端口号
    /// </summary>
    private int mGameServerPort = 6699;
    
    
    // 客户端
    private TcpClient mClient;
    // 正在连接中的客户端
    private TcpClient mAsyncClient;
    // 连接的服务器类型
    private ServerRole mState;
    //连接超时
    private bool isConnectTimeOut = false;
    /// <summary>
    /// This counts frames spent polling the pending connect. The connect times out only when both
    /// this exceeds 200 and mAsyncClientExpireTime has passed.
    /// </summary>
    private int mAsyncClientTestNum;
    private int mAsyncClientExpire;
    private float mAsyncClientExpireTime;
    // 断线重连次数
    private int mReconnectTimes;
    // 已经接收的字节数
    public int receivedBytes;
    // 接受字节的缓冲区
    public byte[] receiveBuffer = new byte[1024 * 1024 * 2];
    // 等待接收的轮询次数
    private int mReceivePollCount;
    // 接收超时的时间点
    private float receiveExpireTime = 0.0f;
    // 接收超时的时长
    private float receiveTimeout;
    // 重新连接的延迟
    private float reconnectedDelayTime;
    // 是否允许连接
    public bool isEnabled;
    // 断开后是否重连
    private bool mIsReconnect;
    // 每帧驱动Update的协程
    private Coroutine mUpdateRoutine;
    // 是否暂停接收
    public bool isPaused;
    /// <summary>
    /// BeginConnect and BeginRead are started with no callback. Update polls IsCompleted on these
    /// handles each frame instead.
    /// </summary>
    private IAsyncResult mConnectResult;
    private IAsyncResult mReceiveResult;
    public MemoryStream pendingStream = new MemoryStream();
    /// <summary>
    /// packetIds and streamPool are parallel lists: entry i of each belongs to the same packet,
    /// appended in arrival order.
    /// </summary>
    public List<int> packetIds=new List<int>();
    /// <summary>
    /// ReceiveCallBack takes from the front of this list before allocating a new stream.
    /// </summary>
    public List<MemoryStream> unusedStreams=new List<MemoryStream>();
    public List<MemoryStream> streamPool=new List<MemoryStream>();

    #region API

    /// <summary>
    /// 开启网络系统
    /// </summary>
    /// <param name="ip"></param>
    /// <param name="port"></param>
    /// <param name="connectState"></param>
    /// <param name="isReconnect"></param>
    public void Init(string ip, int port, ServerRole connectState, bool isReconnect = false)
    {
        // An already open connection is not closed here. The new address and role take effect on
        // the next connect attempt.
        mGameServerAddress = ip;
        mGameServerPort = port;
        mState = connectState;
        mIsReconnect = isReconnect;
        mReconnectTimes = 0;
        isEnabled = true;
        receivedBytes = 0;
        // The frame loop is started only once; later Init calls only change settings and re-enable
        // connecting.
        if (mUpdateRoutine == null)
        {
            mUpdateRoutine = MonoLizer.Instance.StartRoutine(UpdateRoutine());
        }
    }

    /// <summary>
    /// 检测网络是否可连接
    /// </summary>
    public void TryConnect()
    {
        if (!isEnabled)
        {
            return;
        }

        // While reconnecting, Close pushes this one second ahead, so attempts are at least a
        // second apart.
        if (reconnectedDelayTime > Time.time)
        {
            return;
        }

        if (mClient != null)
        {
            return;
        }

        if (mAsyncClient != null)
        {
            return;
        }
        
        try
        {
            mAsyncClient = new TcpClient();
            // The client being connected is passed as the state object. Its completion is detected
            // by Update polling mConnectResult, with a two-second deadline.
            mConnectResult = mAsyncClient.BeginConnect(mGameServerAddress, mGameServerPort, null, mAsyncClient);
            mAsyncClientTestNum = 0;
            mAsyncClientExpireTime = Time.time + 2;
        }
        catch (Exception)
        {
            throw;
        }
       
    }

    /// <summary>
    /// 关闭连接，需要重连时稍后由Update重新连接
    /// </summary>
    public void Close()
    {
        // Both clients are disposed. mReceiveResult is nulled so Update stops polling a dead read,
        // and receivedBytes is reset so a partial packet is dropped.
        if (mClient != null)
        {
            mClient.Close();
            mClient = null;
        }
        if (mAsyncClient != null)
        {
            mAsyncClient.Close();
            mAsyncClient = null;
        }
        mReceiveResult = null;
        receivedBytes = 0;
        // With reconnect on, isEnabled stays true and Update's last branch calls TryConnect again
        // once the delay passes.
        if (mIsReconnect)
        {
            reconnectedDelayTime = Time.time + 1;
        }
        else
        {
            isEnabled = false;
        }
    } 

    #endregion
    
    #region Implements

    /// <summary>
    /// 每帧调用Update；如Unity一样，某帧抛出的异常只记录，下一帧照常调用
    /// </summary>
    private IEnumerator UpdateRoutine()
    {
        while (true)
        {
            try
            {
                Update();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            // The yield stays outside the try because C# forbids yield return inside a try block
            // that has a catch clause.
            yield return null;
        }
    }

    private void Update()
    {
        if (mClient != null)
        {
            // While paused, neither the heartbeat nor read polling runs, so the read timeout is
            // not checked either.
            if (isPaused)
            {
                return;
            }
            
            HandlePing();
            if (mReceiveResult != null)
            {
                // Both conditions must hold: more than 200 polls since the last BeginRead and the
                // deadline passed. At 60 frames per second, 200 polls take about 3.3 seconds, so
                // any shorter receiveTimeout is stretched to that.
                if (mReceivePollCount > 200 && Time.time > receiveExpireTime)
                {
                    Close();
                    return;
                }
        
                mReceivePollCount++;
                
                if (mReceiveResult.IsCompleted)
                {
                    try
                    {
                        var readNum = mClient.GetStream().EndRead(mReceiveResult);
                        receivedBytes += readNum;
                        // EndRead returning 0 means the remote side closed the connection.
                        if (readNum == 0)
                        {
                            Close();
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        Close();
                        throw;
                    }
                    ReceiveCallBack(null,null);
                    
                    if (mClient != null)
                    {
                        try
                        {
                            // The next read appends after any unparsed remainder that
                            // ReceiveCallBack moved to the buffer's start, limited to the free
                            // space left.
                            mReceiveResult = mClient.GetStream().BeginRead(receiveBuffer, receivedBytes,
                                receiveBuffer.Length - receivedBytes, null, null);
                            receiveExpireTime = Time.time + receiveTimeout;
                            mReceivePollCount = 0;
                        }
                        catch (Exception)
                        {
                            Close();
                            throw;
                        }
                    }

                }
            }
        }
        else if(mAsyncClient != null)
        {
            if (mAsyncClientTestNum > 200 && Time.time > mAsyncClientExpireTime)
            {
                // On timeout the pending client is moved into mClient so Close disposes it along
                // the normal path.
                mClient = mAsyncClient;
                mAsyncClient = null;
                mConnectResult = null;
                Close();
                return;
            }
            
            mAsyncClientTestNum++;
            if (mConnectResult.IsCompleted)
            {
                mClient = mAsyncClient;
                mAsyncClient = null;
                mConnectResult = null;
                // A completed connect that is not Connected means the attempt failed. Close then
                // applies the reconnect delay or disables the client.
                if (!mClient.Connected)
                {
                    Close();
                    Debug.LogWarning("connect to " + mGameServerAddress + ":" + mGameServerPort + " failed");
                    return;
                }

                try
                {
                    // NoDelay sends small writes such as the 8-byte heartbeat at once. The 2000 ms
                    // timeouts bound synchronous calls like the heartbeat Write.
                    mClient.NoDelay = true;
                    mClient.Client.SetSocketOption(SocketOptionLevel.Socket,SocketOptionName.SendTimeout,2000);
                    mClient.Client.SetSocketOption(SocketOptionLevel.Socket,SocketOptionName.ReceiveTimeout,2000);
                    mClient.Client.SetSocketOption(SocketOptionLevel.Socket,SocketOptionName.KeepAlive,true);
                    mReceiveResult = mClient.GetStream().BeginRead(receiveBuffer, 0, receiveBuffer.Length, null, null);
                    receiveExpireTime = Time.time + receiveTimeout;
                    mReceivePollCount = 0;
                    ConnectCallBack(mClient,null);
                }
                catch (Exception)
                {
                    Close();
                    throw;
                }
            }
        }
        else
        {
            TryConnect();
        }
    }

    private void ReceiveCallBack(object objState, ReceiveArgs args)
    {
        int upos = 0;
        
        // Each packet is a 4-byte length that counts the whole packet including the header, then a
        // 4-byte id, in the machine's byte order. With receivedBytes 20 and a first header of
        // length 12: 4 body bytes are copied and upos becomes 12. If the next length is 16, it
        // exceeds the 8 bytes left, so the loop stops.
        while ((receivedBytes - upos) >= 8)//包头长度为8字节
        {
            //包长度
            int len = BitConverter.ToInt32(receiveBuffer, upos);
            
            //包id
            int pkId = BitConverter.ToInt32(receiveBuffer, upos+4);
            // A length below the header size cannot frame a packet, so the connection and its
            // buffer are dropped.
            if (len < 8)
            {
                Close();
                return;
            }
            // An incomplete packet stays in the buffer until more bytes arrive.
            if (len>receiveBuffer.Length||len>receivedBytes-upos)
            {
                break;
            }
            
            //申请流对象
            MemoryStream stream=null;
            if (unusedStreams.Count > 0)
            {
                stream = unusedStreams[0];
                // A reused stream is emptied and rewound before the new body is written.
                stream.SetLength(0);
                stream.Position = 0;
                unusedStreams.RemoveAt(0);
            }
            else {
                stream = new MemoryStream();
            }
            //写包体内容
            stream.Write(receiveBuffer,upos+8,len-8);
            // The stream is rewound so a consumer reads the body from the start.
            stream.Position = 0;
            
            //放到等待队列
            upos += len;
            //包的先后顺序
            packetIds.Add(pkId);
            streamPool.Add(stream);
        }

        //移除已经解析的数据
        if (upos > 0)
        {
            // In the example above, the 8 leftover bytes move to offset 0 and receivedBytes
            // becomes 8.
            Buffer.BlockCopy(receiveBuffer, upos, receiveBuffer, 0, receivedBytes - upos);
            receivedBytes -= upos;
        }
    }
    
    #endregion

    // 下次心跳的时间点
    private float mNextPingTime;

    /// <summary>
    /// 心跳：连接中每隔几秒发送只有包头的包（长度8，id 0）
    /// </summary>
    private void HandlePing()
    {
        if (Time.time < mNextPingTime)
        {
            return;
        }
        // A heartbeat is sent at most once every 3 seconds.
        mNextPingTime = Time.time + 3;
        byte[] ping = new byte[8];
        BitConverter.GetBytes(8).CopyTo(ping, 0);
        try
        {
            // This is a synchronous write, bounded by the 2000 ms send timeout. On failure, Close
            // nulls mReceiveResult, so the rest of this Update skips the read.
            mClient.GetStream().Write(ping, 0, ping.Length);
        }
        catch (Exception)
        {
            Close();
        }
    }

    /// <summary>
    /// 连接成功
    /// </summary>
    private void ConnectCallBack(TcpClient client, object state)
    {
        mReconnectTimes = 0;
        Debug.Log("connected to " + mGameServerAddress + ":" + mGameServerPort);
    }
}
