/*
 * Per-scene map data: spawn points, boss and pickup positions, prefabs, and tile objects indexed
 * by callers. The spawn methods instantiate a prefab at a listed position and parent it under the
 * map. SpawnTitle hides tiles named in a '+'-separated string. DoFunnySomething counts its calls
 * and fires every Funny on each FunnyInterval-th call. Leaving the map's trigger sends 120 damage
 * to the locally controlled player.
 */
using UnityEngine;

public class Map : MonoBehaviour {

    public Transform RedSpawnTransform;
    public Transform BlueSpawnTransform;


    public Light DirctLight;


    public Transform[] RedBossPos;
    public Transform[] BlueBossPos;
    public Transform[] NuclearPos;
    public GameObject[] mapTitles;
    public Transform[] DateAmmoPos;
    public Transform[] SunPos;

    public GameObject AmmoFactoryPrefabs;
    public GameObject NuclearPrefabs;
    public GameObject SunPrefabs;

    public Funny[] Funnys;
    public int FunnyInterval;
    private int FunnyTime;

    public delegate void HandleFunny();
    public static event HandleFunny FunnyThing;


  
    void OnTriggerExit(Collider o)
    {
        if (o.tag == "Player")
        {
            Player player = o.GetComponent<Player>();
            if (player && player.playercontol == Player.PlayerContol.player)
            {

                player.SendHit(player.name, 120);

            }

        }
    }

    public void SpawnNuclear(int index)
    {
        // index must be valid for NuclearPos. Parenting the object under the map keeps it with the
        // map's hierarchy.
        GameObject nuclear = Instantiate(NuclearPrefabs, NuclearPos[index].transform.position, Quaternion.identity);
        nuclear.transform.parent = this.gameObject.transform;
    }

    public void SpawnTitle(string mapdate)
    {
        // For example, "1+0+1" hides only mapTitles[1]. Any entry other than "0" leaves its tile
        // as it is. A string with more entries than mapTitles throws IndexOutOfRangeException.
        string[] mapdates = mapdate.Split('+');
        for(int i=0;i<mapdates.Length;i++)
        {
            if(mapdates[i]=="0")
            {
                mapTitles[i].gameObject.SetActive(false);
            }
        }

    }



    public void SpawnAmmoFactory(int index)
    {
        GameObject fac = Instantiate(AmmoFactoryPrefabs, DateAmmoPos[index].transform.position, Quaternion.identity);
        fac.transform.parent = this.gameObject.transform;
    }

    public void DoFunnySomething()
    {

        // With a FunnyInterval of 3, calls 3, 6 and 9 fire the events, and the count goes back to
        // 0 after each firing. An interval of 0 or less is never matched.
        FunnyTime++;
     
        if (FunnyTime == FunnyInterval)
        {
            foreach (var t in Funnys)
            {
                t.DoSomething();
            }
            FunnyTime = 0;
        }
    }

    /// <summary>
    /// Creates two suns per call under the map. If index1 and index2 are equal, both appear at the
    /// same point.
    /// </summary>
    public void DoSunSomething(int index1,int index2)
    {
        GameObject sun1 = Instantiate(SunPrefabs, SunPos[index1].transform.position, Quaternion.identity);
        sun1.transform.parent = this.gameObject.transform;

        GameObject sun2 = Instantiate(SunPrefabs, SunPos[index2].transform.position, Quaternion.identity);
        sun2.transform.parent = this.gameObject.transform;
    }
	
	
	
}
