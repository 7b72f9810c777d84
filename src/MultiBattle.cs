/*
 * Runs the client side of one networked team match. StartBattle reads the "Fight" message, loads a
 * map prefab, spawns every listed player and both bosses, then registers handlers for in-match
 * messages on NetMgr.connection.msd. Each handler reads its fields from a ProtocoByte in a fixed
 * order through a shared start offset, finds players by id in the players dictionary, and forwards
 * the result to Player, Map, SkillSystem or UI text. A match ends through ReciveResult,
 * ReciveExitResult or a successful ReciveExit; each one resets the camera manager, removes the
 * handlers, clears the scene and switches back to lobby music.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene component reached by other scripts through the static instance, which Awake overwrites, so
/// only the last instance to wake is reachable that way.
/// </summary>
public class MultiBattle : MonoBehaviour
{
    //单例
    public static MultiBattle instance;

    //玩家预设体
    public GameObject[] RedplayerPerfab;
    /// <summary>
    /// Both prefab arrays are indexed by the model index from the Fight message in CreatPlayer, so
    /// each needs an entry for every index the server can send; the local player's label switch
    /// names indexes 0 to 5.
    /// </summary>
    public GameObject[] BlueplayerPerfab;

    public Color[] color;
    [HideInInspector]
    public List<GameObject> RedTeam;
    [HideInInspector]
    public List<GameObject> BlueTeam;
    //战斗场景中的玩家
    public Dictionary<string, PlayerClass> players = new Dictionary<string, PlayerClass>();

    /// <summary>
    /// Shown when a match starts, toggled by Escape in Update while StartGame is true, and hidden
    /// again by the result and exit handlers.
    /// </summary>
    public GameObject Android_Pause;

    public Text modeText;


    //是否启动游戏 监听pause
    bool isPause;
    /// <summary>
    /// Set true by StartBattle and false by each of the three match-ending handlers; it gates only
    /// the Escape handling in Update.
    /// </summary>
    bool StartGame;

    

    [HideInInspector]
    public AudioMar audioManager;

    [HideInInspector]
    public CameraManager cm;

    /// <summary>
    /// Turned on only when CreatPlayer spawns the local player's id; Awake and ClearScene turn it
    /// off.
    /// </summary>
    public GameObject Android_Controller;
    /// <summary>
    /// Hidden on StartBattle; nothing in this class shows it again.
    /// </summary>
    public GameObject ToggleBth;

    /// <summary>
    /// Instance of the map prefab; the bosses are parented to it, later handlers read its Map
    /// component through mapCom, and ReciveExitResult destroys it.
    /// </summary>
    [HideInInspector]
    public GameObject mapTemps;

    /// <summary>
    /// 1 when the local player is Red and 2 when Blue, set in CreatPlayer; StartBattle reads it
    /// after spawning to pick which side's overhead UI to hide.
    /// </summary>
    [HideInInspector]
    public int teamIndex;

    /// <summary>
    /// Spawned root object of the local player, kept so SkillSystem can be pointed at its Player
    /// component.
    /// </summary>
    GameObject LocalPlayer;

    /// <summary>
    /// Scoreboard root; Awake requires direct children named Player0 through Player7, each with
    /// "name" and "Head" children and an Image of its own.
    /// </summary>
    public Transform PlayerInfoTran;
    /// <summary>
    /// Eight scoreboard rows cached in Awake; index i is the i-th entry of a GetPlayer reply.
    /// </summary>
    List<Transform> perfabs = new List<Transform>();
    //当进入某个场景是销毁
    [HideInInspector]
    public List<GameObject> NeedDestoryPlayer;



    //Boss显示信息
    public Text ShowInfo;

    /// <summary>
    /// Shared status banner used by the Sun, SpawnNuclear and Nuclear handlers; only some of them
    /// start a timer to hide it.
    /// </summary>
    public GameObject StateInfo;

    /// <summary>
    /// Banner for the party event, hidden four seconds after ReciveFunnyTime shows it, or sooner by
    /// HidePlayer.
    /// </summary>
    public GameObject FunnyInfo;



    /// <summary>
    /// Boss instances from the latest StartBattle, destroyed in ClearScene; the RedBoss and
    /// BlueBoss components below drive their health sliders.
    /// </summary>
    GameObject RedBossObject;
    GameObject BlueBossObject;
    RedBoss RedMainBoss;
    BlueBoss BlueMainBoss;

    public bool IsHaveShadows;

    public bool IsPlaySE;

    public Text timerText;

    /// <summary>
    /// ChangeLightQuality only stores a value here; StartBattle copies it onto the new map's
    /// directional light, so a change reaches the next match and not the one running.
    /// </summary>
    LightShadows mapLightShadow = LightShadows.Soft;

    /// <summary>
    /// SkillSystem on the same GameObject; CreatPlayer gives it the local Player, and the obstacle
    /// and landmine handlers use it to place objects.
    /// </summary>
    SkillSystem sksys;


    /// <summary>
    /// Prefab asset picked by mapIndex 0 to 3 in StartBattle; any other index leaves the value from
    /// the previous match in place.
    /// </summary>
    [HideInInspector]
    public GameObject map;
    /// <summary>
    /// Map component of mapTemps, assigned part way through StartBattle and read by the respawn,
    /// sun, party and nuclear handlers.
    /// </summary>
    Map mapCom;


    //判断是否断开悬链
    bool DisableCon;
    //踢掉
    bool KickOff;
    /// <summary>
    /// Mode string from the Fight message; the value "Jump" makes StartBattle read one more string,
    /// a title passed to Map.SpawnTitle.
    /// </summary>
    [HideInInspector]
    public string GameMode;

    /// <summary>
    /// Death overlay; ReciveDieTimer shows it with a countdown, and ReciveRespawn hides it for the
    /// local player.
    /// </summary>
    public GameObject DiePanel;
    Text DieTimeText;
    /// <summary>
    /// Caches components from this GameObject (AudioMar, SkillSystem, CameraManager) and the
    /// scoreboard rows, and switches the touch controls and the scoreboard off until a match or a
    /// GetPlayer reply needs them.
    /// </summary>
    private void Awake()
    {
        instance = this;
        Android_Controller.SetActive(false);
        audioManager = GetComponent<AudioMar>();
        sksys = GetComponent<SkillSystem>();
        // Collects exactly eight rows, Player0 to Player7, which caps how many entries
        // ReciveGetPlayer can display.
        for (int i = 0; i < 8; i++)
        {
            string username = "Player" + i;
            Transform perfab = PlayerInfoTran.Find(username);
            perfabs.Add(perfab);
        }
        // The countdown text lives in a child named DieTimer under DiePanel; SetDieTimerText
        // writes to this cached reference.
        DieTimeText= DiePanel.transform.Find("DieTimer").GetComponent<Text>();
        PlayerInfoTran.gameObject.SetActive(false);
        cm = GetComponent<CameraManager>();
    }



    /// <summary>
    /// Polls input and the two deferred-panel flags once per frame.
    /// </summary>
    private void Update()
    {

        if (StartGame)
        {
            // Escape only acts during a match. isPause true means the pause button is hidden.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!isPause)
                {
                    Android_Pause.SetActive(false);
                    isPause = true;
                }
                else if (isPause)
                {
                    Android_Pause.SetActive(true);
                    isPause = false;
                }

            }
        }

        // Holding Tab only sends a request; the scoreboard appears when the reply reaches
        // ReciveGetPlayer, which is registered only between StartBattle and the end of the match.
        // Releasing Tab hides it at once.
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            ProtocoByte pb = new ProtocoByte();
            pb.AddString("GetPlayer");
            NetMgr.connection.Send(pb);
        }
        if (Input.GetKeyUp(KeyCode.Tab))
        {
            PlayerInfoTran.gameObject.SetActive(false);
        }
        //悬链
        if (DisableCon)
        {
            // The flag is cleared first so the swap runs once. Closing the first child of
            // Canvas/Panel by its name treats that child as the open panel; the scene must contain
            // Canvas/Panel with at least one child.
            DisableCon = false;
            GameObject oldpanel = GameObject.Find("Canvas/Panel").transform.GetChild(0).gameObject;
            PanelMgr.instance.ClosePanel(oldpanel.name);
            PanelMgr.instance.OpenPanel<DisableConPanel>("", "");
        }
        // Same deferred swap as the disconnect case above, opening KickOffPanel instead;
        // OpenKickOff only sets the flag.
        if (KickOff)
        {
            KickOff = false;
            GameObject oldpanel = GameObject.Find("Canvas/Panel").transform.GetChild(0).gameObject;
            PanelMgr.instance.ClosePanel(oldpanel.name);
            PanelMgr.instance.OpenPanel<KickOffPanel>("", "");
        }
    }

    //获取本地对应阵营
    public int GetCamp(GameObject player)
    {
        // Linear scan over every player. The match compares against pclass.player.gameObject, the
        // object holding the Player component, so passing the spawned root finds it only when the
        // component sits on the root. It returns 0 when nothing matches.
        foreach (PlayerClass pclass in players.Values)
        {
            if (pclass.player.gameObject == player)
            {
                return pclass.camp;
            }
        }
        return 0;
    }
    /// <summary>
    /// Two objects that are both unknown each get camp 0, so they compare as the same camp.
    /// </summary>
    public bool isSameCamp(GameObject player1, GameObject player2)
    {
        return (GetCamp(player1) == GetCamp(player2));
    }

    /// <summary>
    /// Removes everything from the previous match: the death overlay, team lists, the players
    /// dictionary, Player-tagged objects, the objects queued in NeedDestoryPlayer, both bosses and
    /// the Map_Main object.
    /// </summary>
    public void ClearScene()
    {
        DiePanel.gameObject.SetActive(false);
        RedTeam.Clear();
        BlueTeam.Clear();
        Android_Controller.SetActive(false);
        players.Clear();
        GameObject[] gameobs = GameObject.FindGameObjectsWithTag("Player");
        // The camera target is released before the Player objects it follows are destroyed below.
        cm.freeLookCam.UnSetTarget();
        if (gameobs.Length > 0)
        {
            for (int i = 0; i < gameobs.Length; i++)
            {
                GameObject.Destroy(gameobs[i]);
            }
        }
        if (NeedDestoryPlayer.Count > 0)
        {
            foreach (GameObject item in NeedDestoryPlayer)
            {
                GameObject.Destroy(item);
            }
        }
        if (RedBossObject)
        {
            GameObject.Destroy(RedBossObject);
        }
        if (BlueBossObject)
        {
            GameObject.Destroy(BlueBossObject);
        }
        // Destroy is deferred to the end of the frame, so objects found here still exist until the
        // frame finishes.
        GameObject.Destroy(GameObject.FindGameObjectWithTag("Map_Main"));

    }

    /// <summary>
    /// Wire order read here: protocol name, mode, player count, map index, then per player id,
    /// team, spawn group, spawn slot and model index, then boss HP, red and blue boss position
    /// indexes, ammo factory count, and a title string only in Jump mode.
    /// </summary>
    public void StartBattle(ProtocoByte pb)
    {
        // The UI resets, StartGame and SkillSystem resets all happen before the protocol name is
        // checked, so a message other than Fight still applies them and then returns.
        timerText.text = "游戏开始";
        timerText.color = new Color(255, 255, 255);
        GameMgr.game.ReInit();
        NeedDestoryPlayer.Clear();
        ToggleController(true);
        ToggleBth.gameObject.SetActive(false);
        Android_Pause.SetActive(true);
        StartGame = true;
        SkillSystem._instance.ReInit();
        SkillSystem._instance.UseNuClear = false;
        // Each GetString, GetInt and GetFloat reads at start and advances it through ref, so the
        // reads must follow the server's field order exactly; one skipped or extra read shifts
        // every field after it.
        int start = 0;
        string proName = pb.GetString(start, ref start);
        if (proName != "Fight")
        {
            return;
        }
        GameMode = pb.GetString(start, ref start);
        int listcount = pb.GetInt(start, ref start);

        // ClearScene runs after the header has been read but before anything is spawned, so the
        // previous match's objects and players entries are gone before the new ones are added.
        ClearScene();
        int mapIndex = pb.GetInt(start, ref start);
        // Map index 0, 1, 2 and 3 load Maps/Main4 through Maps/Main7 from Resources.
        if (mapIndex == 0)
        {
            map = Resources.Load("Maps/Main4") as GameObject;
        }
        else if (mapIndex == 1)
        {
            map = Resources.Load("Maps/Main5") as GameObject;
        }
        else if (mapIndex == 2)
        {
            map = Resources.Load("Maps/Main6") as GameObject;
        }
        else if (mapIndex == 3)
        {
            map = Resources.Load("Maps/Main7") as GameObject;
        }
        // The map is instantiated at the origin, and every spawn point and boss position below is
        // read from this instance.
        mapTemps = GameObject.Instantiate(map);
        mapTemps.transform.position = new Vector3(0, 0, 0);
        audioManager.StopPlayLobbyMusic();
        audioManager.PlayGameMusic();
        // Each iteration reads five fields; CreatPlayer also sets teamIndex when the id is the
        // local one, which the hiding step below depends on.
        for (int i = 0; i < listcount; i++)
        {
            string id = pb.GetString(start, ref start);
            int team = pb.GetInt(start, ref start);
            int spawnPos = pb.GetInt(start, ref start);
            int SpawnID = pb.GetInt(start, ref start);
            int Modeindex = pb.GetInt(start, ref start);
            CreatPlayer(id, team, spawnPos, SpawnID, Modeindex, mapIndex, mapTemps);
        }
        //隐藏身后的player

        if (teamIndex == 1)
        {
            // If the local id was not in the list, teamIndex keeps its earlier value; the starting
            // 0 goes to the else branch and hides Red.
            foreach (var item in players)
            {
                if (item.Value.player.playerCamp == Player.PlayerCamp.Blue)
                {
                    HideEnemyPlayer(item.Value.player);
                }
            }
        }
        else
        {
            foreach (var item in players)
            {
                if (item.Value.player.playerCamp == Player.PlayerCamp.Red)
                {
                    HideEnemyPlayer(item.Value.player);
                }
            }
        }


        // One HP value is used for both bosses, as the maximum and the current value of each
        // slider.
        float BossHp = pb.GetFloat(start, ref start);


        int RedBossIndex = pb.GetInt(start, ref start);
        int BlueBossIndex = pb.GetInt(start, ref start);

        // RedBossIndex and BlueBossIndex select entries in the map's RedBossPos and BlueBossPos
        // arrays, and each boss takes that entry's position and rotation.
        RedBossObject = GameObject.Instantiate(Resources.Load<GameObject>("Boss/RedBoss")
            , mapTemps.GetComponent<Map>().RedBossPos[RedBossIndex].transform.position
            , mapTemps.GetComponent<Map>().RedBossPos[RedBossIndex].transform.rotation);
        RedBossObject.transform.parent = mapTemps.transform;
        BlueBossObject = GameObject.Instantiate(Resources.Load<GameObject>("Boss/BlueBoss")
            , mapTemps.GetComponent<Map>().BlueBossPos[BlueBossIndex].transform.position
            , mapTemps.GetComponent<Map>().BlueBossPos[BlueBossIndex].transform.rotation);
        BlueBossObject.transform.parent = mapTemps.transform;

        RedMainBoss = RedBossObject.GetComponent<RedBoss>();
        BlueMainBoss = BlueBossObject.GetComponent<BlueBoss>();
        // The null checks cover a boss prefab that lacks the matching RedBoss or BlueBoss
        // component.
        if (RedMainBoss)
        {
            RedMainBoss.hpSlider.maxValue = BossHp;
            RedMainBoss.HP = BossHp;
            RedMainBoss.hpSlider.value = RedMainBoss.HP;
        }
        if (BlueMainBoss)
        {
            BlueMainBoss.hpSlider.maxValue = BossHp;
            BlueMainBoss.HP = BossHp;
            BlueMainBoss.hpSlider.value = RedMainBoss.HP;
        }
        // The ammo factory count is read here in sequence, after the boss indexes.
        mapCom = mapTemps.GetComponent<Map>();
        int count = pb.GetInt(start, ref start);
        mapCom.SpawnAmmoFactory(count);
        //把光影质量应用在新创建的光影上
        mapCom.DirctLight.shadows = mapLightShadow;

        // Only Jump mode carries the trailing title string; in other modes this read is absent
        // from the message.
        if (GameMode == "Jump")
        {
            string name = pb.GetString(start, ref start);
            mapCom.SpawnTitle(name);
        }

        //继续监听战斗中要用到的协议
        NetMgr.connection.msd.AddLister("UpdateUnitInfo", ReciveUpdateUnitInfo);
        // Each handler added here has a matching DelLister in ReciveExitResult, ReciveResult and
        // ReciveExit; a new message handler needs an entry in all four lists.
        NetMgr.connection.msd.AddLister("Shooting", ReciveShooting);
        NetMgr.connection.msd.AddLister("Hit", ReciveHit);
        NetMgr.connection.msd.AddLister("Result", ReciveResult);
        NetMgr.connection.msd.AddLister("GetPlayer", ReciveGetPlayer);
        NetMgr.connection.msd.AddLister("LeaveFromGameToRoom", ReciveExit);
        NetMgr.connection.msd.AddLister("ExitResult", ReciveExitResult);
        NetMgr.connection.msd.AddLister("RedKillBoss", ReciveRedKillBoss);
        NetMgr.connection.msd.AddLister("BlueKillBoss", ReciveBlueKillBoss);
        NetMgr.connection.msd.AddLister("Timer", ReciveTimer);
        NetMgr.connection.msd.AddLister("Respawn", ReciveRespawn);
        NetMgr.connection.msd.AddLister("BigTank", ReciveBigTank);
        NetMgr.connection.msd.AddLister("Arrow", ReciveArrow);
        NetMgr.connection.msd.AddLister("Obstancle", ReciveObstancle);
        NetMgr.connection.msd.AddLister("Landmine", ReciveLandmine);
        NetMgr.connection.msd.AddLister("Sheid", ReciveSheid);
        //N2开枪
        NetMgr.connection.msd.AddLister("N2Shooting", ReciveN2Shooting);
        //N3开枪
        NetMgr.connection.msd.AddLister("N3Shooting", ReciveN3Shooting);
        //N4开枪
        NetMgr.connection.msd.AddLister("N4Shooting", ReciveN4Shooting);
        //N5开枪
        NetMgr.connection.msd.AddLister("N5Shooting", ReciveN5Shooting);
        //N6开枪
        NetMgr.connection.msd.AddLister("N6Shooting", ReciveN6Shooting);
        //核弹携带
        NetMgr.connection.msd.AddLister("Nuclear", ReciveNuclear);
        //法子生成
        NetMgr.connection.msd.AddLister("SpawnNuclear", ReciveSpawnNuclear);
        //派对时间
        NetMgr.connection.msd.AddLister("Funny", ReciveFunnyTime);
        //法子
        NetMgr.connection.msd.AddLister("Sun", ReciveSun);






    }

    //法子特效
    public void ReciveSun(Protoco pro)
    {
        // Reads two ints that are handed unchanged to Map.DoSunSomething, and shows a yellow
        // status banner for five seconds.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        int index = data.GetInt(start, ref start);
        int index1 = data.GetInt(start, ref start);
        StateInfo.gameObject.SetActive(true);
        StateInfo.gameObject.GetComponentInChildren<Text>().color = Color.yellow;
        StateInfo.gameObject.GetComponentInChildren<Text>().text = "星星落下来了";
        // Every call starts its own timer, so the first timer to expire hides the banner even if a
        // later message has just shown it again.
        StartCoroutine(WaitHideStateInfo());

        mapCom.DoSunSomething(index, index1);
    }

    IEnumerator WaitHideStateInfo()
    {
        yield return new WaitForSeconds(5);
        StateInfo.gameObject.SetActive(false);
    }


    //狂欢
    public void ReciveFunnyTime(Protoco pro)
    {
        // Carries no fields past the protocol name; it shows the cyan party banner for four
        // seconds and calls Map.DoFunnySomething.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        FunnyInfo.gameObject.SetActive(true);
        FunnyInfo.gameObject.GetComponentInChildren<Text>().color = Color.cyan;
        FunnyInfo.gameObject.GetComponentInChildren<Text>().text = "Party Time！！";
        StartCoroutine(WaitHideFunnyInfo());

        mapCom.DoFunnySomething();
    }

    IEnumerator WaitHideFunnyInfo()
    {
        yield return new WaitForSeconds(4);
        FunnyInfo.gameObject.SetActive(false);
    }


    //生成核弹
    public void ReciveSpawnNuclear(Protoco pro)
    {
        // The banner shown here gets no hide timer; it stays until another handler's timer or
        // HidePlayer turns StateInfo off.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        int num = data.GetInt(start, ref start);
        StateInfo.gameObject.SetActive(true);
        StateInfo.gameObject.GetComponentInChildren<Text>().color = Color.white;
        StateInfo.gameObject.GetComponentInChildren<Text>().text = "反射物出现了";
        // The int read above is passed to Map.SpawnNuclear unchanged.
        mapCom.SpawnNuclear(num);
    }


    //携带核弹
    public void ReciveNuclear(Protoco pro)
    {
        // An unknown id ends the handler before any banner is shown. This one has no local-player
        // check, so NetNuclear runs for the local player as well.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        string id = data.GetString(start, ref start);

        if (!players.ContainsKey(id))
        {
            return;
        }
        PlayerClass pc = players[id];
        StateInfo.gameObject.SetActive(true);
        StateInfo.gameObject.GetComponentInChildren<Text>().color = Color.red;
        StateInfo.gameObject.GetComponentInChildren<Text>().text = "反射物被携带";
        pc.player.NetNuclear();
    }

    public void ReciveN6Shooting(Protoco pro)
    {
        // Messages about the local player are ignored after the lookup, so only remote players
        // replay the shot; unknown ids are dropped.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        string id = data.GetString(start, ref start);
        if (!players.ContainsKey(id))
        {
            return;
        }
        PlayerClass pc = players[id];
        if (id == GameMgr.game.id)
        {
            return;
        }
        pc.player.NetN6Shooting();
    }

    public void ReciveN5Shooting(Protoco pro)
    {
        // Same pattern as ReciveN6Shooting, calling NetN5Shooting.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        string id = data.GetString(start, ref start);
        if (!players.ContainsKey(id))
        {
            return;
        }
        PlayerClass pc = players[id];
        if (id == GameMgr.game.id)
        {
            return;
        }
        pc.player.NetN5Shooting();
    }

    public void ReciveN2Shooting(Protoco pro)
    {
        // Same pattern as ReciveN6Shooting, calling NetN2Shooting.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        string id = data.GetString(start, ref start);
        if (!players.ContainsKey(id))
        {
            return;
        }
        PlayerClass pc = players[id];
        if (id == GameMgr.game.id)
        {
            return;
        }
        pc.player.NetN2Shooting();
    }
    public void ReciveN3Shooting(Protoco pro)
    {
        // Same pattern as ReciveN6Shooting, calling NetN3Shooting.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        string id = data.GetString(start, ref start);
        if (!players.ContainsKey(id))
        {
            return;
        }
        PlayerClass pc = players[id];
        if (id == GameMgr.game.id)
        {
            return;
        }
        pc.player.NetN3Shooting();
    }
    public void ReciveN4Shooting(Protoco pro)
    {
        // Same pattern as ReciveN6Shooting, calling NetN4Shooting.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        string id = data.GetString(start, ref start);
        if (!players.ContainsKey(id))
        {
            return;
        }
        PlayerClass pc = players[id];
        if (id == GameMgr.game.id)
        {
            return;
        }
        pc.player.NetN4Shooting();
    }

    /// <summary>
    /// Counts down one second per step, then asks the server to respawn. Example: Dietimer 9 runs i
    /// from 0 to 9, ten steps, with the text showing 10 down to 1 over about ten seconds.
    /// </summary>
    public IEnumerator ReciveDieTimer(int Dietimer)
    {
        DiePanel.gameObject.SetActive(true);
        DiePanel.transform.Find("DieNum").GetComponent<Text>().text = GameMgr.game.die.ToString();
        int timerLimited = Dietimer;
        // The loop runs timerLimited + 1 times because the bound is inclusive.
        for (int i = 0; i <= timerLimited; i++)
        {
            SetDieTimerText(timerLimited - i);
            yield return new WaitForSeconds(1);
        }
        // The request goes out whether or not a respawn already happened; the overlay closes only
        // when the server's Respawn reply arrives.
        SendSpawn();
    }



    /// <summary>
    /// The server's answer comes back as a Respawn message, handled by ReciveRespawn.
    /// </summary>
    public void SendSpawn()
    {
        ProtocoByte pb = new ProtocoByte();
        pb.AddString("Respawn");
        NetMgr.connection.Send(pb);
    }
    public void SetDieTimerText(int timers)
    {
        // One is added so the displayed number ends at 1 and never shows 0.
        DieTimeText.text = (timers + 1).ToString();
    }

    /// <summary>
    /// 复活系统
    /// </summary>
    /// <param name="pro"></param>
    public void ReciveRespawn(Protoco pro)
    {
        // Reads id and spawn group index; the player moves to child 0 of that group under the
        // spawn root for its camp.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        string id = data.GetString(start, ref start);
        int spawnindex = data.GetInt(start, ref start);
        if (!players.ContainsKey(id))
        {
            return;
        }
        PlayerClass pc = players[id];
        if (pc.player.playerCamp == Player.PlayerCamp.Red)
        {
            // The spawn group must exist as a child of RedSpawnTransform or BlueSpawnTransform and
            // have at least one child of its own.
            pc.player.transform.position = mapCom.RedSpawnTransform.GetChild(spawnindex).GetChild(0).transform.position;
        }
        else
        {
            pc.player.transform.position = mapCom.BlueSpawnTransform.GetChild(spawnindex).GetChild(0).transform.position;
        }
        // The camera flags are reset on every respawn, including those of remote players.
        cm.CanUse = true;
        cm.isEnempty = false;
        cm.isRunTeamOther = false;
        pc.player.Respawn();

        // pc.player.name equals the id only when the Player component sits on the spawned root,
        // which CreatPlayer renames to the id.
        if (pc.player.name == GameMgr.game.id)
        {
            DiePanel.gameObject.SetActive(false);
        }


    }

    /// <summary>
    /// 盾
    /// </summary>
    /// <param name="pro"></param>
    public void ReciveSheid(Protoco pro)
    {
        // Looks up the sender and calls NetSheid; this handler has no local-player check.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        string id = data.GetString(start, ref start);
        if (!players.ContainsKey(id))
        {
            return;
        }
        PlayerClass pc = players[id];
        pc.player.NetSheid();

    }

    private void ReciveObstancle(Protoco pro)
    {
        // Position and look vectors are read in x, y, z order; the obstacle is built from them
        // only when the sender id is known.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        string id = data.GetString(start, ref start);
        Vector3 pos;
        pos.x = data.GetFloat(start, ref start);
        pos.y = data.GetFloat(start, ref start);
        pos.z = data.GetFloat(start, ref start);
        Vector3 look;
        look.x = data.GetFloat(start, ref start);
        look.y = data.GetFloat(start, ref start);
        look.z = data.GetFloat(start, ref start);
        if (!players.ContainsKey(id))
        {
            return;
        }
        PlayerClass pc = players[id];
        sksys.CreateObstacle(pos, look);
    }

    private void ReciveLandmine(Protoco pro)
    {
        // Same field layout as ReciveObstancle; here the sender's Player is passed to CreateMine
        // as well.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        string id = data.GetString(start, ref start);

        Vector3 pos;
        pos.x = data.GetFloat(start, ref start);
        pos.y = data.GetFloat(start, ref start);
        pos.z = data.GetFloat(start, ref start);
        Vector3 look;
        look.x = data.GetFloat(start, ref start);
        look.y = data.GetFloat(start, ref start);
        look.z = data.GetFloat(start, ref start);
        if (!players.ContainsKey(id))
        {
            return;
        }
        PlayerClass pc = players[id];
        sksys.CreateMine(pos, look, pc.player);
    }


    /// <summary>
    /// 箭技能声音
    /// </summary>
    /// <param name="pro"></param>
    public void ReciveArrow(Protoco pro)
    {
        // The third field is read as a string and passed to NetArrow unchanged.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        string id = data.GetString(start, ref start);
        string index = data.GetString(start, ref start);
        if (!players.ContainsKey(id))
        {
            return;
        }
        PlayerClass pc = players[id];
        pc.player.NetArrow(index);
    }


    /// <summary>
    /// 携带大炮弹
    /// </summary>
    /// <param name="pro"></param>
    public void ReciveBigTank(Protoco pro)
    {
        // No local-player check; NetBigTank runs for whichever known player the id names.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        string id = data.GetString(start, ref start);

        if (!players.ContainsKey(id))
        {
            return;
        }
        PlayerClass pc = players[id];
        pc.player.NetBigTank();
    }

    /// <summary>
    /// Ends the match with a single camp field; only the local player's team sees a WinPanel, with
    /// result "V" and camp + 10 as its third argument.
    /// </summary>
    private void ReciveExitResult(Protoco pro)
    {
        Android_Pause.SetActive(false);
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        int camp = data.GetInt(start, ref start);
        // The indexer throws KeyNotFoundException if the local id is missing, so the lookup must
        // happen while players is still filled, before ClearScene.
        PlayerClass p = players[GameMgr.game.id];
        GameObject obj = p.player.gameObject;
        // The map instance is destroyed here directly, and ClearScene later also destroys whatever
        // object carries the Map_Main tag.
        GameObject.Destroy(mapTemps);
        // Re-enables the main camera's listener, since the local player's listener, enabled in
        // CreatPlayer, is destroyed with it.
        if (Camera.main.gameObject.GetComponent<AudioListener>())
        {
            Camera.main.gameObject.GetComponent<AudioListener>().enabled = true;
        }        //相关取消监听
        // The camera manager is made unusable and disabled before BackMainMeun, mirroring how
        // CreatPlayer enabled it for the match.
        cm.CanUse = false;
        cm.isRunTeamOther = false;
        cm.isEnempty = false;
        cm.enabled = false;
        cm.CurrentIndex = 0;
        cm.BackMainMeun();


        ClearScene();
        // The losing side opens no panel in this path.
        if (p.camp == camp)
        {
            PanelMgr.instance.OpenPanel<WinPanel>("", "V", camp + 10, string.Empty);
        }
        StartGame = false;
        // Removes every match handler registered in StartBattle.
        NetMgr.connection.msd.DelLister("UpdateUnitInfo", ReciveUpdateUnitInfo);
        NetMgr.connection.msd.DelLister("Shooting", ReciveShooting);
        NetMgr.connection.msd.DelLister("Hit", ReciveHit);
        NetMgr.connection.msd.DelLister("Result", ReciveResult);
        NetMgr.connection.msd.DelLister("GetPlayer", ReciveGetPlayer);
        NetMgr.connection.msd.DelLister("ExitResult", ReciveExitResult);
        NetMgr.connection.msd.DelLister("LeaveFromGameToRoom", ReciveExit);
        NetMgr.connection.msd.DelLister("RedKillBoss", ReciveRedKillBoss);
        NetMgr.connection.msd.DelLister("BlueKillBoss", ReciveBlueKillBoss);
        NetMgr.connection.msd.DelLister("Timer", ReciveTimer);
        NetMgr.connection.msd.DelLister("Respawn", ReciveRespawn);
        NetMgr.connection.msd.DelLister("BigTank", ReciveBigTank);
        NetMgr.connection.msd.DelLister("Arrow", ReciveArrow);
        NetMgr.connection.msd.DelLister("Obstancle", ReciveObstancle);
        NetMgr.connection.msd.DelLister("Landmine", ReciveLandmine);
        NetMgr.connection.msd.DelLister("Sheid", ReciveSheid);
        //N2开枪
        NetMgr.connection.msd.DelLister("N2Shooting", ReciveN2Shooting);
        //N3开枪
        NetMgr.connection.msd.DelLister("N3Shooting", ReciveN3Shooting);
        //N4开枪
        NetMgr.connection.msd.DelLister("N4Shooting", ReciveN4Shooting);
        //N5开枪
        NetMgr.connection.msd.DelLister("N5Shooting", ReciveN5Shooting);
        //N6开枪
        NetMgr.connection.msd.DelLister("N6Shooting", ReciveN6Shooting);
        //核弹携带
        NetMgr.connection.msd.DelLister("Nuclear", ReciveNuclear);
        //法子生成
        NetMgr.connection.msd.DelLister("SpawnNuclear", ReciveSpawnNuclear);
        //派对时间
        NetMgr.connection.msd.DelLister("Funny", ReciveFunnyTime);
        //法子
        NetMgr.connection.msd.DelLister("Sun", ReciveSun);






        audioManager.StopGameMusic();
        audioManager.PlayLobbyMusic();


    }

    /// <summary>
    /// Reads the winning camp, then the strings "True"/other for death mode, an unused suit flag,
    /// and the per-player money list parsed by GetSelfMoney.
    /// </summary>
    private void ReciveResult(Protoco pro)
    {
        Android_Pause.SetActive(false);
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        int camp = data.GetInt(start, ref start);
        string IsDeath = data.GetString(start, ref start);
        string IsSuit = data.GetString(start, ref start);

        string Moneys = data.GetString(start, ref start);
        // The local entry is captured before ClearScene empties players; p.camp is compared below
        // afterwards.
        PlayerClass p = players[GameMgr.game.id];
        GameObject obj = p.player.gameObject;

        cm.CanUse = false;
        cm.isRunTeamOther = false;
        cm.isEnempty = false;
        cm.enabled = false;
        cm.CurrentIndex = 0;
        cm.BackMainMeun();
        ClearScene();
        // Only the exact text "True" counts as true; any other text, including "true", takes the
        // "V"/"F" branch.
        bool isdead = (IsDeath == "True") ? true : false;
        if (isdead)
        {
            // camp 3 opens the "TS" panel. The "TV" or "TF" open that follows then does nothing,
            // since PanelMgr keeps one WinPanel open at a time.
            if (camp == 3)
            {
                PanelMgr.instance.OpenPanel<WinPanel>("", "TS", camp, GetSelfMoney(Moneys));
            }
            if (p.camp == camp)
            {
                PanelMgr.instance.OpenPanel<WinPanel>("", "TV", camp, GetSelfMoney(Moneys));
            }
            else
            {
                PanelMgr.instance.OpenPanel<WinPanel>("", "TF", camp, GetSelfMoney(Moneys));
            }
        }
        else
        {
            // Camp equal to the local team opens a victory panel, otherwise a defeat panel; the
            // money shown is the local player's share.
            if (p.camp == camp)
            {
                PanelMgr.instance.OpenPanel<WinPanel>("", "V", camp, GetSelfMoney(Moneys));
            }
            else
            {
                PanelMgr.instance.OpenPanel<WinPanel>("", "F", camp, GetSelfMoney(Moneys));
            }
        }
        StartGame = false;
        NetMgr.connection.msd.DelLister("UpdateUnitInfo", ReciveUpdateUnitInfo);
        NetMgr.connection.msd.DelLister("Shooting", ReciveShooting);
        NetMgr.connection.msd.DelLister("Hit", ReciveHit);
        NetMgr.connection.msd.DelLister("GetPlayer", ReciveGetPlayer);
        NetMgr.connection.msd.DelLister("Result", ReciveResult);
        // This list also removes a PlayerLeave handler bound to DelPlayer.
        NetMgr.connection.msd.DelLister("PlayerLeave", DelPlayer);
        NetMgr.connection.msd.DelLister("ExitResult", ReciveExitResult);
        NetMgr.connection.msd.DelLister("LeaveFromGameToRoom", ReciveExit);
        NetMgr.connection.msd.DelLister("RedKillBoss", ReciveRedKillBoss);
        NetMgr.connection.msd.DelLister("BlueKillBoss", ReciveBlueKillBoss);
        NetMgr.connection.msd.DelLister("Timer", ReciveTimer);
        NetMgr.connection.msd.DelLister("Respawn", ReciveRespawn);
        NetMgr.connection.msd.DelLister("BigTank", ReciveBigTank);
        NetMgr.connection.msd.DelLister("Arrow", ReciveArrow);
        NetMgr.connection.msd.DelLister("Obstancle", ReciveObstancle);
        NetMgr.connection.msd.DelLister("Landmine", ReciveLandmine);
        NetMgr.connection.msd.DelLister("Sheid", ReciveSheid);
        //N2开枪
        NetMgr.connection.msd.DelLister("N2Shooting", ReciveN2Shooting);
        //N3开枪
        NetMgr.connection.msd.DelLister("N3Shooting", ReciveN3Shooting);
        //N4开枪
        NetMgr.connection.msd.DelLister("N4Shooting", ReciveN4Shooting);
        //N5开枪
        NetMgr.connection.msd.DelLister("N5Shooting", ReciveN5Shooting);
        //N6开枪
        NetMgr.connection.msd.DelLister("N6Shooting", ReciveN6Shooting);
        //核弹携带
        NetMgr.connection.msd.DelLister("Nuclear", ReciveNuclear);
        //法子生成
        NetMgr.connection.msd.DelLister("SpawnNuclear", ReciveSpawnNuclear);
        //派对时间
        NetMgr.connection.msd.DelLister("Funny", ReciveFunnyTime);
        //法子
        NetMgr.connection.msd.DelLister("Sun", ReciveSun);


        audioManager.StopGameMusic();
        audioManager.PlayLobbyMusic();

    }

    /// <summary>
    /// Parses "id-amount" pairs joined by '+'. Example: "a-10+b-20" with local id "b" splits into
    /// "a-10" and "b-20" and returns "20"; no match returns an empty string.
    /// </summary>
    string GetSelfMoney(string moneys)
    {
        string[] moneylist = moneys.Split('+');
        foreach (string s in moneylist)
        {
            // Each pair needs at least one '-' for onlymoney[1] to exist; an id that itself
            // contains '-' would split at that first '-'.
            string[] onlymoney = s.Split('-');
            if (onlymoney[0] == GameMgr.game.id)
            {
                return onlymoney[1];
            }
        }
        return string.Empty;
    }

    private void ReciveUpdateUnitInfo(Protoco pro)
    {
        // Position and look are read before the lookup; unknown ids and the local player's own
        // updates are dropped, so only remote players are moved through NetForceInfo.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        string id = data.GetString(start, ref start);
        Vector3 pos;
        pos.x = data.GetFloat(start, ref start);
        pos.y = data.GetFloat(start, ref start);
        pos.z = data.GetFloat(start, ref start);
        Vector3 look;
        look.x = data.GetFloat(start, ref start);
        look.y = data.GetFloat(start, ref start);
        look.z = data.GetFloat(start, ref start);
        if (!players.ContainsKey(id))
        {
            return;
        }
        PlayerClass pc = players[id];
        if (id == GameMgr.game.id)
        {
            return;
        }
        pc.player.NetForceInfo(pos, look);
    }


    private void ReciveTimer(Protoco pro)
    {
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        int time = data.GetInt(start, ref start);
        // Two is subtracted from the server value before display; 125 becomes 123 and shows
        // "02:03".
        SetTimerText(time - 2);

    }

    /// <summary>
    /// Splits seconds into minutes and seconds with a literal "0" prefix. Example: 65 gives minute
    /// 1 and second 5, shown as "01:05"; 5 gives "00:05".
    /// </summary>
    void SetTimerText(int timer)
    {
        int minute = timer / 60;
        int second = timer % 60;

        if (second < 10)
        {
            // In the final ten seconds each tick turns the text red, grows it by 0.08, plays a
            // tick, and starts a shrink timer.
            if (minute == 0)
            {
                timerText.color = new Color(255, 0, 0);
                timerText.transform.localScale += new Vector3(0.08f, 0.08f, 0.08f);
                audioManager.PlayTick();
                StartCoroutine(WaitNormalSize());
            }
            else
            {
                timerText.color = new Color(255, 255, 255);
            }

            timerText.text = string.Format("0{0}:0{1}", Mathf.Clamp(minute, 0, minute), Mathf.Clamp(second, 0, second));
        }
        else
        {
            timerText.text = string.Format("0{0}:{1}", Mathf.Clamp(minute, 0, minute), Mathf.Clamp(second, 0, second));
        }


    }

    /// <summary>
    /// Each growth in SetTimerText starts one of these, so overlapping ticks still return the scale
    /// to its starting size.
    /// </summary>
    IEnumerator WaitNormalSize()
    {
        yield return new WaitForSeconds(0.6f);
        timerText.transform.localScale -= new Vector3(0.08f, 0.08f, 0.08f);

    }


    /// <summary>
    /// Builds the scoreboard from a GetPlayer reply: all eight rows are first reset to empty grey,
    /// then the first listcount rows are filled.
    /// </summary>
    private void ReciveGetPlayer(Protoco pro)
    {
        PlayerInfoTran.gameObject.SetActive(true);
        //先全部恢复灰色
        for (int i = 0; i < 8; i++)
        {
            Transform perfab = perfabs[i];
            Text username = perfab.Find("name").GetComponent<Text>();
            username.text = "<空位>";
            Image headImage = perfab.Find("Head").GetComponent<Image>();
            headImage.overrideSprite = null;
            perfab.GetComponent<Image>().color = new Vector4(120 / 255f, 120 / 255f, 120 / 255f, 0.5f);
        }
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proname = data.GetString(start, ref start);
        int listcount = data.GetInt(start, ref start);
        // Each entry reads id, camp, kill count as a float, head index and a "True" death string;
        // listcount must not exceed the eight cached rows.
        for (int i = 0; i < listcount; i++)
        {
            string id = data.GetString(start, ref start);
            int camp = data.GetInt(start, ref start);
            float killnum = data.GetFloat(start, ref start);
            int head = data.GetInt(start, ref start);
            string IsDied = data.GetString(start, ref start);


            // Row i shows the i-th entry, so the order comes from the server, not from camp.
            Transform perfab = perfabs[i];
            Text username = perfab.Find("name").GetComponent<Text>();
            Image headImage = perfab.Find("Head").GetComponent<Image>();

            //加个初始色
            Color color1 = new Color(headImage.color.r, headImage.color.g, headImage.color.b, 0.75f);
            // The head alpha is set back to 0.75 on every refresh, so the 0.3 from an earlier
            // death does not stay on a living player.
            headImage.color = color1;
            string result = "";
            if (IsDied == "True")
            {
                result += "[亡] ";
            }
            result += "名字：" + id;
            // The "me" marker is matched against GameMgr.game.showname, not the id used for
            // lookups elsewhere.
            if (id == GameMgr.game.showname)
            {
                result += "[我]";
            }
            result += "\t ";
            result += "杀敌数：" + killnum.ToString();
            username.text = result;

            // Camp 1 gives a red row and any other camp a blue row; dead players get the same grey
            // in both branches.
            if (camp == 1)
            {
                if (IsDied == "True")
                {
                    perfab.GetComponent<Image>().color = new Vector4(0.5f, 0.5f, 0.5f, 0.3f);
                }
                else
                {
                    perfab.GetComponent<Image>().color = new Vector4(0.8f, 0.0f, 0, 0.5f);
                }
            }
            else
            {
                if (IsDied == "True")
                {
                    perfab.GetComponent<Image>().color = new Vector4(0.5f, 0.5f, 0.5f, 0.3f);
                }
                else
                {
                    perfab.GetComponent<Image>().color = new Vector4(0, 0, 0.8f, 0.5f);
                }
            }

            //死了灰色遮罩
            if (IsDied == "True")
            {
                // Dimming is based on the 0.75 alpha set above, dropping it to 0.3.
                Color color = new Color(headImage.color.r, headImage.color.g, headImage.color.b, 0.3f);
                headImage.color = color;
            }
            //头像
            if (head == 1)
            {
                // Head values 1 to 7 load HeadUI/Head0 to Head6, one lower than the value;
                // anything else clears the override.
                Sprite temp = Resources.Load("HeadUI/Head0", typeof(Sprite)) as Sprite;
                headImage.overrideSprite = temp;
            }
            else if (head == 2)
            {
                Sprite temp = Resources.Load("HeadUI/Head1", typeof(Sprite)) as Sprite;
                headImage.overrideSprite = temp;
            }
            else if (head == 3)
            {
                Sprite temp = Resources.Load("HeadUI/Head2", typeof(Sprite)) as Sprite;
                headImage.overrideSprite = temp;
            }
            else if (head == 4)
            {
                Sprite temp = Resources.Load("HeadUI/Head3", typeof(Sprite)) as Sprite;
                headImage.overrideSprite = temp;
            }
            else if (head == 5)
            {
                Sprite temp = Resources.Load("HeadUI/Head4", typeof(Sprite)) as Sprite;
                headImage.overrideSprite = temp;
            }
            else if (head == 6)
            {
                Sprite temp = Resources.Load("HeadUI/Head5", typeof(Sprite)) as Sprite;
                headImage.overrideSprite = temp;
            }
            else if (head == 7)
            {
                Sprite temp = Resources.Load("HeadUI/Head6", typeof(Sprite)) as Sprite;
                headImage.overrideSprite = temp;
            }
            else
            {
                headImage.overrideSprite = null;
            }
        }

    }


    private void ReciveShooting(Protoco pro)
    {
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        string id = data.GetString(start, ref start);
        int firetype = data.GetInt(start, ref start);
        if (!players.ContainsKey(id))
        {
            return;
        }
        PlayerClass pc = players[id];
        // The local player's own shots are skipped; remote shooters replay the fire type through
        // NetShooting.
        if (id == GameMgr.game.id)
        {
            return;
        }
        pc.player.NetShooting(firetype);
    }
    /// <summary>
    /// Reads the shooter id, the target id and the damage; both ids must be known or the hit is
    /// dropped.
    /// </summary>
    private void ReciveHit(Protoco pro)
    {
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        string id = data.GetString(start, ref start);
        string targetId = data.GetString(start, ref start);//接受伤害的玩家ID
        float FireDemage = data.GetFloat(start, ref start);

        if (!players.ContainsKey(id))
        {
            return;
        }
        PlayerClass pc = players[id];
        if (!players.ContainsKey(targetId))
        {
            return;
        }
        PlayerClass hitpc = players[targetId];







        // The death bookkeeping below runs only when NetBeAttacked returns true.
        if (hitpc.player.NetBeAttacked(FireDemage, pc.player.gameObject))
        {
            ////如果击杀玩家是自己  只有击杀玩家是自己的时候 Die++
            if (hitpc.player.name == GameMgr.game.id)
            {
                // A local death removes control, counts the death and starts a countdown of die +
                // 8 seconds; with die 1 that is 9, shown as 10 to 1.
                hitpc.player.isCanController = false;
                GameMgr.game.die++;
                StartCoroutine(ReciveDieTimer(GameMgr.game.die + 8));
            }

            ////如果击杀对象是自己
            if (pc.player.name == GameMgr.game.id && pc.player.name != hitpc.player.name)
            {
                // Kill credit goes to the local shooter only when the victim is someone else, so
                // self-kills add nothing.
                pc.player.KillSkill();
                GameMgr.game.killNum++;
            }


        }
    }



    //攻击红方
    private void ReciveRedKillBoss(Protoco pro)
    {
        // The banner text depends on who hit the red boss: the local player on Blue, the local
        // player on Red, or a remote Blue attacker. A remote Red attacker shows no text, but the
        // slider is still updated.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        string id = data.GetString(start, ref start);
        float bosshp = data.GetFloat(start, ref start);
        if (!players.ContainsKey(id))
        {
            return;
        }
        PlayerClass pc = players[id];
        //判断是否是攻击自己阵营的Boss
        if (id == GameMgr.game.id)
        {
            if (pc.player.playerCamp == Player.PlayerCamp.Blue)
            {
                ShowInfo.color = Color.red;
                ShowInfo.text = "正中目标点";
                ShowInfo.gameObject.SetActive(true);
            }
            else
            {
                ShowInfo.color = Color.red;
                ShowInfo.text = "误伤";
                ShowInfo.gameObject.SetActive(true);
            }
        }
        else
        {
            if (pc.player.playerCamp == Player.PlayerCamp.Blue)
            {
                ShowInfo.color = Color.red;
                ShowInfo.text = "目标点正遭受攻击";
                ShowInfo.gameObject.SetActive(true);
            }
        }
        // The slider takes the server's HP value directly instead of subtracting damage on the
        // client.
        if (RedMainBoss)
        {
            RedMainBoss.hpSlider.value = bosshp;
        }


        // The hide timer starts even when no text was shown above.
        StartCoroutine(HideShowInfo());
    }

    //攻击蓝方
    private void ReciveBlueKillBoss(Protoco pro)
    {
        // Mirror of ReciveRedKillBoss for the blue boss, with the camps swapped in each check.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        string id = data.GetString(start, ref start);
        float bosshp = data.GetFloat(start, ref start);
        if (!players.ContainsKey(id))
        {
            return;
        }
        PlayerClass pc = players[id];
        //判断是否是攻击自己阵营的Boss
        if (id == GameMgr.game.id)
        {
            if (pc.player.playerCamp == Player.PlayerCamp.Red)
            {
                ShowInfo.color = Color.red;
                ShowInfo.text = "正中目标点";
                ShowInfo.gameObject.SetActive(true);
            }
            else
            {
                ShowInfo.color = Color.red;
                ShowInfo.text = "误伤";
                ShowInfo.gameObject.SetActive(true);
            }
        }
        else
        {
            if (pc.player.playerCamp == Player.PlayerCamp.Red)
            {
                ShowInfo.color = Color.red;
                ShowInfo.text = "目标点正遭受攻击";
                ShowInfo.gameObject.SetActive(true);
            }
        }
        if (BlueMainBoss)
        {
            BlueMainBoss.hpSlider.value = bosshp;
        }

        StartCoroutine(HideShowInfo());
    }

    /// <summary>
    /// Started from CreatPlayer for the local player; after 0.3 s it hides ShowInfo, FunnyInfo and
    /// StateInfo together.
    /// </summary>
    IEnumerator HidePlayer(PlayerClass pc)
    {
        yield return new WaitForSeconds(0.3f);
        ShowInfo.gameObject.SetActive(false);
        FunnyInfo.gameObject.SetActive(false);
        StateInfo.gameObject.SetActive(false);
    }
    //分离协程方法
    IEnumerator HideShowInfo()
    {
        // Every boss hit starts its own two-second timer, so the oldest timer can hide a banner
        // that a newer hit has just set.
        yield return new WaitForSeconds(2f);
        ShowInfo.gameObject.SetActive(false);
    }

    /// <summary>
    /// 生成玩家
    /// </summary>
    /// <param name="id">玩家ID</param>
    /// <param name="team">队伍编号1和2</param>
    /// <param name="spawnPos">出生的方位：左上 右上 左下 右下</param>
    /// <param name="spawnID">出生的具体位置</param>
    public void CreatPlayer(string id, int team, int spawnPos, int spawnID, int modelindex, int mapIndex, GameObject mapTemp)
    {
        // Touch controls turn on as soon as the local id is spawned.
        if (id == GameMgr.game.id)
        {
            Android_Controller.SetActive(true);
        }
        Map mapCom = mapTemp.GetComponent<Map>();
        GameObject obj = null;
        Transform spawn = null;
        //根据team判断场景组般的Spawn列表 这里暂时是1红2蓝
        if (team == 1)
        {
            // Spawn point is child spawnID of child spawnPos under the camp's spawn root. Team 1
            // is Red and any other value is Blue.
            Transform selectRedSpawn = mapCom.RedSpawnTransform;
            Transform SpawnPosLocal = selectRedSpawn.GetChild(spawnPos);
            spawn = SpawnPosLocal.GetChild(spawnID);
            obj = GameObject.Instantiate(RedplayerPerfab[modelindex], spawn.position, Quaternion.identity);

        }
        else
        {
            Transform selectBlueSpawn = mapCom.BlueSpawnTransform;
            Transform SpawnPosLocal = selectBlueSpawn.GetChild(spawnPos);
            spawn = SpawnPosLocal.GetChild(spawnID);
            obj = GameObject.Instantiate(BlueplayerPerfab[modelindex], spawn.position, Quaternion.identity);
        }


        // The root is renamed to the id, and later handlers compare names against GameMgr.game.id.
        obj.name = id;

        if (spawn == null)
        {
            return;
        }
        //生成角色


        PlayerClass pc = new PlayerClass();
        // Player is taken from the root or its children, and RedTeam and BlueTeam store that
        // component's GameObject.
        pc.player = obj.GetComponentInChildren<Player>();
        pc.player.AmmoInfo.gameObject.SetActive(true);
        pc.camp = team;
        if (team == 1)
        {
            pc.player.playerCamp = Player.PlayerCamp.Red;
            RedTeam.Add(pc.player.gameObject);
        }
        else
        {
            pc.player.playerCamp = Player.PlayerCamp.Blue;
            BlueTeam.Add(pc.player.gameObject);
        }


        // Dictionary.Add throws ArgumentException on a duplicate id, so a message that repeats an
        // id stops spawning partway through.
        players.Add(id, pc);
        pc.player.nameText.GetComponent<Text>().text = id;


        //如果是客户端的角色 那么需要挂载相关的脚本和赋值相关的数据！
        if (id == GameMgr.game.id)
        {
            // Model indexes 0 to 5 each have a job label; other indexes leave modeText unchanged.
            switch (modelindex)
            {
                case 0:
                    modeText.text = "你的职业是：火枪手";
                    break;
                case 1:
                    modeText.text = "你的职业是：步枪手";
                    break;
                case 2:
                    modeText.text = "你的职业是：炮弹射手";
                    break;
                case 3:
                    modeText.text = "你的职业是：重机枪手";
                    break;
                case 4:
                    modeText.text = "你的职业是：狙击手";
                    break;
                case 5:
                    modeText.text = "你的职业是：散弹射手";
                    break;
                default:
                    break;
            }
            //获取自己角色的管理器
            LocalPlayer = obj;
            // GetComponent here looks only on the root, while pc.player above may come from a
            // child.
            sksys.player = LocalPlayer.GetComponent<Player>();
            pc.player.playercontol = Player.PlayerContol.player;
            pc.player.nameText.GetComponent<Text>().gameObject.SetActive(false);

            // This listener is the one ReciveExitResult hands back to the main camera when the
            // match ends.
            pc.player.gameObject.GetComponent<AudioListener>().enabled = true;

            if (pc.player.playerCamp == Player.PlayerCamp.Red)
            {
                teamIndex = 1;
            }
            else
            {
                teamIndex = 2;
            }
            // The camera manager follows the local player and starts at view index 0.
            cm.enabled = true;
            cm.SetTarget(pc.player.gameObject);
            cm.CanUse = true;
            cm.CurrentIndex = 0;

            ShowInfo.color = Color.yellow;
            ShowInfo.text = "守护目标";
            ShowInfo.gameObject.SetActive(true);
            // The ShowInfo banner set just above is hidden after 0.3 s.
            StartCoroutine(HidePlayer(pc));
        }
        else
        {
            // Remote players lose their local UI and are switched to network control before Inint
            // runs.
            pc.player.Waitinglider.gameObject.SetActive(false);
            pc.player.Info.gameObject.SetActive(false);
            pc.player.AmmoInfo.gameObject.SetActive(false);
            pc.player.playercontol = Player.PlayerContol.net;
            pc.player.Inint();

        }
    }

    /// <summary>
    /// Applied in StartBattle to the other team's players. The SphereObj is destroyed rather than
    /// deactivated, so reactivating the other parts would not bring it back.
    /// </summary>
    void HideEnemyPlayer(Player p)
    {
        p.nameText.gameObject.SetActive(false);
        p.HpSlider.gameObject.SetActive(false);
        p.AmmoInfo.gameObject.SetActive(false);
        p.Info.gameObject.SetActive(false);
        p.PowerSlider.gameObject.SetActive(false);
        Destroy(p.SphereObj.gameObject);
        p.ViewLight.gameObject.SetActive(false);
    }


    //玩家退出
    private void DelPlayer(Protoco pro)
    {
        // Reads a leaving player's id and removes the entry; unknown ids are ignored.
        int start = 0;
        ProtocoByte data = (ProtocoByte)pro;
        string proName = data.GetString(start, ref start);
        string id = data.GetString(start, ref start);
        if (players.ContainsKey(id))
        {
            Destroy(players[id]);

            players.Remove(id);
        }
    }

    //点击退出Bth
    public void Exit()
    {
        // The server's reply arrives as LeaveFromGameToRoom and is handled by ReciveExit.
        ProtocoByte pb = new ProtocoByte();
        pb.AddString("LeaveFromGameToRoom");
        NetMgr.connection.Send(pb);
    }

    //退出
    private void ReciveExit(Protoco pro)
    {

        // A result of 0 means the server allowed the leave; anything else shows a tip panel and
        // returns with the match and its handlers left running.
        ProtocoByte data = (ProtocoByte)pro;
        int start = 0;
        string proname = data.GetString(start, ref start);
        int result = data.GetInt(start, ref start);
        // On success the room list opens, the camera is reset, handlers are removed and the scene
        // is cleared. The music calls after ClearScene repeat the ones inside this branch.
        if (result == 0)
        {
            Android_Pause.SetActive(false);

            PanelMgr.instance.OpenPanel<RoomList>("");
            //相关取消监听
            cm.CanUse = false;
            cm.isRunTeamOther = false;
            cm.isEnempty = false;
            cm.enabled = false;
            cm.CurrentIndex = 0;
            cm.BackMainMeun();

            StartGame = false;
           

            NetMgr.connection.msd.DelLister("UpdateUnitInfo", ReciveUpdateUnitInfo);
            NetMgr.connection.msd.DelLister("Shooting", ReciveShooting);
            NetMgr.connection.msd.DelLister("Hit", ReciveHit);
            NetMgr.connection.msd.DelLister("Result", ReciveResult);
            NetMgr.connection.msd.DelLister("GetPlayer", ReciveGetPlayer);
            NetMgr.connection.msd.DelLister("ExitResult", ReciveExitResult);
            NetMgr.connection.msd.DelLister("LeaveFromGameToRoom", ReciveExit);
            NetMgr.connection.msd.DelLister("RedKillBoss", ReciveRedKillBoss);
            NetMgr.connection.msd.DelLister("BlueKillBoss", ReciveBlueKillBoss);
            NetMgr.connection.msd.DelLister("Timer", ReciveTimer);
            NetMgr.connection.msd.DelLister("Respawn", ReciveRespawn);
            NetMgr.connection.msd.DelLister("BigTank", ReciveBigTank);
            NetMgr.connection.msd.DelLister("Arrow", ReciveArrow);
            NetMgr.connection.msd.DelLister("Obstancle", ReciveObstancle);
            NetMgr.connection.msd.DelLister("Landmine", ReciveLandmine);
            NetMgr.connection.msd.DelLister("Sheid", ReciveSheid);
            //N2开枪
            NetMgr.connection.msd.DelLister("N2Shooting", ReciveN2Shooting);
            //N3开枪
            NetMgr.connection.msd.DelLister("N3Shooting", ReciveN3Shooting);
            //N4开枪
            NetMgr.connection.msd.DelLister("N4Shooting", ReciveN4Shooting);
            //N5开枪
            NetMgr.connection.msd.DelLister("N5Shooting", ReciveN5Shooting);
            //N6开枪
            NetMgr.connection.msd.DelLister("N6Shooting", ReciveN6Shooting);
            //核弹携带
            NetMgr.connection.msd.DelLister("Nuclear", ReciveNuclear);
            //法子生成
            NetMgr.connection.msd.DelLister("SpawnNuclear", ReciveSpawnNuclear);
            //派对时间
            NetMgr.connection.msd.DelLister("Funny", ReciveFunnyTime);
            //法子
            NetMgr.connection.msd.DelLister("Sun", ReciveSun);


            audioManager.StopGameMusic();
            audioManager.PlayLobbyMusic();
            ClearScene();
        }
        else
        {
            PanelMgr.instance.OpenPanel<TipPanel>("", "操作失败");
            return;
        }
        audioManager.StopGameMusic();
        audioManager.PlayLobbyMusic();


    }

    //手机显示玩家的BTH
    public void AndroidShowInfoBthDown()
    {
        // Touch counterpart of holding Tab: it requests the list, and ReciveGetPlayer shows it.
        ProtocoByte pb = new ProtocoByte();
        pb.AddString("GetPlayer");
        NetMgr.connection.Send(pb);
    }
    public void AndroidShowInfoBthUp()
    {
        // Touch counterpart of releasing Tab.
        PlayerInfoTran.gameObject.SetActive(false);
    }

    //外部调用按键切换观察点
    public void TogglePlayerView()
    {
        // Ignored when the camera manager is missing or disabled, as it is outside a match.
        if (cm && cm.isActiveAndEnabled)
        {
            cm.ToggleTarget();
        }
    }

    //外部调用断开悬链
    public void OpenDisable()
    {
        // Only raises the flag; Update performs the panel swap on its next frame.
        DisableCon = true;
    }
    public void OpenKickOff()
    {
        KickOff = true;
    }
    public void ChangeLightQuality(LightShadows temp)
    {
        // Takes effect when StartBattle creates the next map.
        mapLightShadow = temp;
    }
    public void CameraShake()
    {
        // Forwards to the camera manager's shake component.
        cm.CameraShake.ShakeCamera();
    }

    /// <summary>
    /// Touch inputs switched together by ToggleController; StartBattle enables them.
    /// </summary>
    public EasyJoystick Move;
    public EasyButton Fire;
    public EasyButton Arrow;

    public void ToggleController(bool ison)
    {
        // Sets the enable field of all three touch inputs to the same value.
        Move.enable = ison;
        Fire.enable = ison;
        Arrow.enable = ison;
    }
}
