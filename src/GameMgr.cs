/*
 * Scene-wide record of the local player's id, shown name, deaths and kills, reached through the
 * static game field that Awake sets. ReInit zeroes the two counters and keeps the id and name.
 */
using UnityEngine;

public class GameMgr : MonoBehaviour {

    public string id = string.Empty;

    public string showname = string.Empty;

    public int die =0;

    public int killNum=0;

    public static GameMgr game;

	void Awake()
    {
        game = this;
    }

    public void ReInit()
    {
        die = 0;
        killNum = 0;
    }
}
