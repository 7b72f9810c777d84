/*
 * Boss base class: subclasses override SendKillBoss, and ToggleMesh moves every object in Meshs
 * onto the given layer.
 */
using UnityEngine;

public class Boss : MonoBehaviour {

    public GameObject[] Meshs;


    /// <summary>
    /// The base version sends nothing.
    /// </summary>
    virtual public void SendKillBoss(string id, float damage)
    {

        
    }

    public void ToggleMesh (int layer)
    {
        foreach(var t in Meshs)
        {
            t.gameObject.layer = layer;
         }
    }

}
