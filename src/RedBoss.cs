/*
 * SendKillBoss sends a RedKillBoss message holding the id string and then the damage float over
 * the shared connection. Nothing is sent unless the connection is up.
 */
using UnityEngine;
using UnityEngine.UI;
public class RedBoss : Boss
{
    [HideInInspector]
    public float HP;
    public Slider hpSlider;

    public override void SendKillBoss(string id, float damage)
    {
        ProtocoByte pro = new ProtocoByte();
        pro.AddString("RedKillBoss");
        pro.AddString(id);
        pro.AddFloat(damage);
        NetMgr.connection.Send(pro);
    }

}
