/*
 * Holds the client version number, 17, and a first-launch check stored in PlayerPrefs.
 */
using UnityEngine;

public class GameInfo : MonoBehaviour
{
    private static GameInfo _instance=null;
 
    private int version = 17;

    public static GameInfo GetInstance()
    {
        if (!_instance)
        {
            _instance = new GameInfo();
        }
        return _instance;
    }

    public int GetVersion
    {
        get { return version; }
    }

    public bool IsFirstInGame()
    {
        // Only the key's presence is tested, not the stored 15. The first call writes the key and
        // returns true, and later calls return false while the key remains.
        if (PlayerPrefs.HasKey("InGame"))
        {
            return false;
        }
        else
        {
            PlayerPrefs.SetInt("InGame", 15);
            return true;
        }
    }
	
	
}
