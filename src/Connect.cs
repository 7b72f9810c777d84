/*
 * Wraps one TCP socket with length-prefixed framing. Conect opens the socket and posts an
 * asynchronous receive, and ReciveCb appends each chunk to a fixed 2048-byte buffer. ProcessData
 * cuts out each complete frame (a 4-byte length followed by the body), decodes it through the pro
 * prototype and queues it in msd. Update, called on the main thread, dispatches the queued
 * messages and sends a heartbeat once 30 seconds pass since the last one. Send puts the length in
 * front of each encoded message, and pro must be set before any data arrives.
 */
using UnityEngine;
using System.Net.Sockets;
using System;
using System.Linq;

public class Connect
{
    //构建连接
    private const int SIZE = 1024 * 2;
    private Socket socket;
    private byte[] readBuffer = new byte[SIZE];
    private int bufferCount;

    private byte[] lenByte = new byte[4];
    private int len;

    public Protoco pro;

    public enum Status { None = 0, Connected = 1, DisableConnect = 2, };
    /// <summary>
    /// Send refuses to send unless stat is Connected; a receive error sets DisableConnect, and
    /// Close sets None.
    /// </summary>
    public Status stat = Status.None;

    /// <summary>
    /// Because lastTickTime starts at 0 and is compared with Time.time, the first heartbeat goes
    /// out once the game clock passes 30 seconds.
    /// </summary>
    public float lastTickTime = 0;
    public float heatTime = 30;

    public MsgDistribution msd = new MsgDistribution();

    bool DisConnect = false;

    //连接
    public bool Conect(string host, int port)
    {
        try
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.Connect(host, port);
            // The read starts at offset bufferCount and is limited to the free space left in
            // readBuffer; stat becomes Connected only after the read is posted.
            socket.BeginReceive(readBuffer, bufferCount, SIZE - bufferCount, 0, ReciveCb, readBuffer);
            stat = Status.Connected;
            return true;

        }
        catch (System.Exception)
        {
            // If connecting or posting the read fails, stat keeps its value and the method returns
            // false.
            socket.Close();
            return false;
        }
    }
    //回调
    public void ReciveCb(IAsyncResult ar)
    {
        try
        {
            int count = socket.EndReceive(ar);
            // An EndReceive of 0 means the peer closed: no new read is posted.
            if (count == 0)
            {
                throw new SocketException((int)SocketError.ConnectionReset);
            }
            // New bytes land after whatever partial frame ProcessData left at the front of the
            // buffer.
            bufferCount += count;
            ProcessData();
            // The next read resumes after the kept bytes, so a frame split across several reads is
            // joined in place.
            socket.BeginReceive(readBuffer, bufferCount, SIZE - bufferCount, 0, ReciveCb, readBuffer);

        }
        catch (Exception Ex)
        {
            string msg = Ex.Message;
            // Exceptions that are not socket errors, such as a bad length from ProcessData, map to
            // Success and are only logged. A peer close is raised as ConnectionReset.
            SocketError error = Ex is SocketException ? ((SocketException)Ex).SocketErrorCode : SocketError.Success;
            if (error == SocketError.ConnectionAborted)
            {
                MultiBattle.instance.OpenKickOff();
            }
            else if (error == SocketError.ConnectionReset)
            {
                MultiBattle.instance.OpenDisable();
            }
            else
            {
                Debug.Log(msg);
            }
            
            // No new receive is posted after an error, so reading stops until Conect is called
            // again.
            stat = Status.DisableConnect;

        }
    }
    //断开
    public bool Close()
    {
        try
        {
            socket.Close();
            stat = Status.None;
            // Closing also sends the player back to the login panel.
            PanelMgr.instance.OpenPanel<LoginPanel>(string.Empty);
            return true;
        }
        catch (Exception Ex)
        {
            Debug.Log("连接失败" + Ex.Message);
            return false;
        }
    }
    public void ProcessData()
    {
        if (bufferCount < 4)
        {
            return;
        }
        // The prefix is read with BitConverter, which uses the machine's own byte order, the same
        // order Send writes it in.
        Array.Copy(readBuffer, lenByte, 4);
        len = BitConverter.ToInt32(lenByte, 0);
        // A frame must fit the buffer together with its prefix, so len can be 0 to 2044; any other
        // value throws into ReciveCb's handler.
        if (len < 0 || len > SIZE - 4)
        {
            throw new InvalidOperationException("协议长度无效: " + len);
        }
        // For example, with bufferCount 10 and len 20 the method waits for 14 more bytes before
        // decoding.
        if (bufferCount < 4 + len)
        {
            return;
        }
        Protoco remainPro = pro.Decode(readBuffer, 4, len);
        //分发协议
        lock (msd.myList)
        {
            msd.myList.Add(remainPro);
        }
        // The bytes of the next frame move to the front: with bufferCount 30 and len 20, 6 bytes
        // are left at offset 0.
        int count = bufferCount - len - 4;
        Array.Copy(readBuffer, 4 + len, readBuffer, 0, count);
        bufferCount = count;
        if (bufferCount > 0)
        {
            // The method calls itself so that several frames received in one read are all queued.
            ProcessData();
        }
    }

    public bool Send(Protoco pro)
    {
        if (stat != Status.Connected)
        {
            return false;
        }

        byte[] bytes = pro.Encode();
        // For example, a 12-byte body is sent as 16 bytes: the length 12 in four bytes, then the
        // body.
        byte[] length = BitConverter.GetBytes(bytes.Length);
        byte[] sendbyte = length.Concat(bytes).ToArray();

        socket.Send(sendbyte);
        return true;
    }

    public bool Send(Protoco pro, MsgDistribution.Delegate cb)
    {
        // The one-shot listener is keyed by the outgoing message's own name, so it fires on the
        // next received message with that same name.
        string name = pro.GetName();
        return Send(pro, name, cb);
    }

    public bool Send(Protoco pro, string cbName, MsgDistribution.Delegate cb)
    {
        if (stat != Status.Connected)
        {
            return false;
        }
        // When the connection is not up, no listener is registered.
        msd.AddOneLister(cbName, cb);
        return Send(pro);
    }

    public void Update()
    {
        // Queued messages are dispatched on the calling thread before the heartbeat check runs.
        msd.Update();
        if (stat == Status.Connected && Time.time - lastTickTime > heatTime)
        {
            Protoco protoco = NetMgr.GetHeatBaseProtoco();
            Send(protoco);
            lastTickTime = Time.time;
        }
    }
}
