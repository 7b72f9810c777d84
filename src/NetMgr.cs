/*
 * Owns the shared static Connect, forwards Update to it, and builds the heartbeat message, whose
 * only field is Heat.
 */
using UnityEngine;
using System.Net.Sockets;


public class NetMgr
{
    //构建连接对象
    public static Connect connection = new Connect();

    public static void Update()
    {

        connection.Update();
    }


    public static Protoco GetHeatBaseProtoco()
    {
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("Heat");
        return proto;
    }

}
