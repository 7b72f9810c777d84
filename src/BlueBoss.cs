/*
 * A boss whose kill report sends a "BlueKillBoss" message with the killer id and damage through
 * NetMgr.connection.
 */
using UnityEngine;
using UnityEngine.UI;
public class BlueBoss : Boss {

    [HideInInspector]
    public float  HP;

    public Slider hpSlider;

    //杀死了Boss
    public override void SendKillBoss(string id, float damage)
    {
        // The message carries the name, the id and the damage, in that order.
        ProtocoByte protoco = new ProtocoByte();
        protoco.AddString("BlueKillBoss");
        protoco.AddString(id);
        protoco.AddFloat(damage);
        NetMgr.connection.Send(protoco);
    }
}
