/*
 * Drives the follow camera for the local player and, after that player dies, for teammates.
 * SetTarget hands a player to CameFollow and sets CanUse. FixedUpdate then moves the camera each
 * physics step, hides the skill icon once that player's hp reaches zero, and masks out layer 13
 * for a Red player or layer 12 otherwise. ToggleTarget steps CurrentIndex through the player's own
 * team list in MultiBattle and switches the target after a 0.2 second delay.
 */
using UnityEngine;
using System.Collections;

public class CameraManager : MonoBehaviour
{

    public Transform target;
    public bool CanUse;
    public bool isRunTeamOther;
    public bool isEnempty;
    public int CurrentIndex = 0;
    private Player player;
    public CameFollow freeLookCam;
    public CameraShake CameraShake;
    public  GameObject MainMeunObj;

    private void FixedUpdate()
    {
        // Only follows after SetTarget has set CanUse. Unity's bool test on target is also false
        // for a destroyed transform.
        if (CanUse && target)
        {
            
            freeLookCam.Follow();
            if(player.hp <=0&& player!=null)
            {
                   SkillSystem._instance.SkillIco.gameObject.SetActive(false);
            }
        }

        // This runs even when CanUse is false, so player must be set through SetTarget before the
        // first physics step. It also replaces the all-layers mask that SetTarget sets.
        if (player.playerCamp == Player.PlayerCamp.Red)
        {
            freeLookCam.SetCullMask(13);
        }
        else
        {
            freeLookCam.SetCullMask(12);
        }
    }

    /// <summary>
    /// Only sets isEnempty when the watched player's team list is empty. Otherwise it leaves
    /// everything unchanged.
    /// </summary>
    public void FollowPlayerisDead()
    {
        if (player.playerCamp == Player.PlayerCamp.Red)
        {
            
            if (MultiBattle.instance.RedTeam.Count == 0)
            {
                isEnempty = true;
                return;
            }
        }
        else
        {
            if (MultiBattle.instance.BlueTeam.Count == 0)
            {
                isEnempty = true;
                return;
            }
        }
    }

    public void ToggleTarget()
    {
        // On Windows the index moves on only in a frame where X is pressed. On Android every call
        // moves it, and on other platforms it stays put.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetKeyDown(KeyCode.X))
            {
                CurrentIndex += 1;
            }
        }else if(Application.platform == RuntimePlatform.Android)
        {
            CurrentIndex += 1;
        }

        if (player.playerCamp == Player.PlayerCamp.Red)
        {
            if (MultiBattle.instance.RedTeam.Count != 0)
            {
                // The modulo wraps the index into the team. For example, index 3 in a team of 3
                // gives 0 and follows the first member.
                CurrentIndex = CurrentIndex % MultiBattle.instance.RedTeam.Count;
                StartCoroutine(WaitFollowNewPlayer(MultiBattle.instance.RedTeam[CurrentIndex]));
            }
        }
        else if (MultiBattle.instance.BlueTeam.Count != 0)
        {
            CurrentIndex = CurrentIndex % MultiBattle.instance.BlueTeam.Count;
            StartCoroutine(WaitFollowNewPlayer(MultiBattle.instance.BlueTeam[CurrentIndex]));
        }

        // Set whether or not a teammate was found, so an empty team still marks this as done.
        isRunTeamOther = true;

    }

    // 等待n秒跟随新的玩家
    public IEnumerator WaitFollowNewPlayer(GameObject newPlayer)
    {
        // The new target is taken only after 0.2 seconds, and each call starts its own coroutine.
        yield return new WaitForSeconds(0.2f);
        SetTarget(newPlayer);
    }

    /// <summary>
    /// The object must carry a Player component, because FixedUpdate reads its hp and camp every
    /// step. Setting CanUse is what starts the following.
    /// </summary>
    public void SetTarget(GameObject target)
    {
        MainMeunObj.SetActive(false);
        player = target.GetComponent<Player>();
        this.target = target.transform;
        freeLookCam.SetTarget(target);
        CanUse = true;
        freeLookCam.camera.cullingMask = -1;
    }

    //回到主界面
    public void BackMainMeun()
    {
        // Puts the camera at the origin, turned 90 degrees about Y, with a 78-degree view for the
        // main menu.
        freeLookCam.gameObject.transform.position = new Vector3(0,0,0);
        freeLookCam.gameObject.transform.rotation = Quaternion.Euler(0,90,0);
        freeLookCam.gameObject.GetComponent<Camera>().fieldOfView = 78f;
        MainMeunObj.SetActive(true);
    }

    //加大视野
    public void AddFOV()
    {
       // "Base" mode uses narrower angles: 37 here against 17 in SunFOV. Other modes use 57
       // against 37.
       if(MultiBattle.instance.GameMode =="Base")
        {
            freeLookCam.gameObject.GetComponent<Camera>().fieldOfView = 37;
        }
        else
        {
            freeLookCam.gameObject.GetComponent<Camera>().fieldOfView = 57;
        }
    }

    public void SunFOV()
    {
        
        if(MultiBattle.instance.GameMode =="Base")
        {
            freeLookCam.gameObject.GetComponent<Camera>().fieldOfView = 17;
        }
        else
        {
             freeLookCam.gameObject.GetComponent<Camera>().fieldOfView = 37;
        }
    }
}
