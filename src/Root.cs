/*
 * At start, opens the login panel and sets MultiBattle's IsHaveShadows to true only on the Windows
 * editor or player. Every frame it pumps the network connection, so queued messages get dispatched
 * and heartbeats get sent.
 */
using UnityEngine;
using System.Net.Sockets;


public class Root : MonoBehaviour
{
    void Start()
    {
        PanelMgr.instance.OpenPanel<LoginPanel>(string.Empty);
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            MultiBattle.instance.IsHaveShadows = true;
        }
        else
        {
            MultiBattle.instance.IsHaveShadows = false;
        }
    }

    void Update()
    {
        NetMgr.Update();


    }

}
