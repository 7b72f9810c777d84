/*
 * Finds a player object's camp by scanning the tanks array, which lets two objects be tested for
 * the same camp.
 */
using UnityEngine;

public class Battle : MonoBehaviour {

    public static Battle instance;

    public Battle_Tank[] tanks;
	// Use this for initialization
	void Start () {
        instance = this;
	}

    public int GetCamp(GameObject tanksObj)
    {
        for (int i = 0; i < tanks.Length; i++)
        {
            Battle_Tank t = tanks[i];
            // A null slot ends the scan with 0, as does an object that matches no tank.
            if(t == null)
                return 0;
            if(t.player.gameObject == tanksObj)
               return t.camp;
        }
        return 0;
    }

    	
	public bool IsSameCamp(GameObject g1,GameObject g2)
	{
        // Two objects that are both unmatched get camp 0 and so count as the same camp.
        return GetCamp(g1) == GetCamp(g2);
	}
}
