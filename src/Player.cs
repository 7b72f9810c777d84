/*
 * Drives one tank in a networked battle. The locally controlled instance reads keyboard axes, an
 * on-screen joystick and press/hold/release calls from EasyButtons, fires the loadout chosen by
 * playerTypep with per-type ammo and cooldowns, and announces each action as a ProtocoByte message
 * through NetMgr.connection. Instances marked net take server data instead: NetForceInfo sets an
 * extrapolated target that NetUpdate moves toward each FixedUpdate, and the Net* methods replay
 * shots, skills and sword swings without spending ammo. Skills follow one pattern: a local method
 * sends a message, and a matching Net method applies the state and starts a coroutine timer.
 * Damage arrives through NetBeAttacked, which plays death effects, credits the killer and hands
 * the object to MultiBattle until Respawn restores the per-type defaults.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/*---------玩家类，继承于MonoBehaviour---------*/
/*---------具有玩家基本的属性方法-------*/
public class Player : MonoBehaviour
{
    /*----阵营选择枚举----*/
    public enum PlayerCamp
    {
        Red, //红色
        Blue //蓝色
    }

    /*----重定义基础伤害数值----*/
    [HideInInspector]
    public float hp = 100;
    /// <summary>
    /// Upper bound for hp. Start and Respawn reset hp to it, and every HpSlider update divides by
    /// it, so a zero here would feed the slider a non-number.
    /// </summary>
    public float MaxHp = 100;

    /*-----自定义粒子系统-----*/
    private ParticleSystem[] particles;

    /*------获取刚体组件-----*/
    private Rigidbody rigi;
    /*----子弹数量-----*/
    private int bulletNum;
    //子弹数量 文本赋值
    public Text Info;
    /// <summary>
    /// AmmoInfo shows the current bulletNum through AmmoCountShow, while Info is rewritten each
    /// FixedUpdate with the empty-ammo notice or an empty string.
    /// </summary>
    public Text AmmoInfo;

    /*--开火粒子位置--*/
    public Transform FirePos;
    /// <summary>
    /// Parent transforms whose children are the muzzles for N1 level-2 and level-3 shots. One
    /// bullet spawns per child, so the spread size comes from the child count and not from the 2 or
    /// 3 bullets the shot costs.
    /// </summary>
    public Transform FirePosMul;
    public Transform FirePosMulThree;

    private bool bSkill = false;

    //声音
    private AudioSource audioMar;
    //冷却设置
    private float N1LastFireTimer = 0f;
    /// <summary>
    /// Time.time of each type's last shot. FixedUpdate subtracts it from the current time to fill
    /// Waitinglider and to clear that type's fired flag once the matching FireBetween has passed.
    /// </summary>
    private float N2LastFireTimer = 0f;
    private float N3LastFireTimer = 0f;
    private float N4LastFireTimer = 0f;
    private float N5LastFireTimer = 0f;
    private float N6LastFireTimer = 0f;

    /// <summary>
    /// Cooldown in seconds per type. For example, N2 at 0.14 s allows at most about seven shots a
    /// second, one per FireDown, while N5 must wait 2 s between shots.
    /// </summary>
    private float N1FireBetween = 0.8f;
    private float N2FireBetween = 0.14f;
    private float N3FireBetween = 1.5f;
    private float N4FireBetween = 0.15f;
    private float N5FireBetween = 2.0f;
    private float N6FireBetween = 1.0f;

    /*---自定义子弹开火效果---*/
    public GameObject destoryEffect;

    /*-----获取击杀-----*/
    private float killTime = float.MinValue;   //初始化一个很低值。确保一开始不出图 

    /// <summary>
    /// Both start at float.MinValue, so the first subtraction from Time.time is huge. The first
    /// PlayerCtrl call therefore sends a position at once, and the first NetForceInfo takes the
    /// server position directly.
    /// </summary>
    private float lastUpdateTime = float.MinValue;   //位置刷新
    /// <summary>
    /// Seconds between the last two server samples. NetUpdate uses it as the lerp factor, and
    /// Vector3.Lerp clamps it to 0..1.
    /// </summary>
    private float delta = 1;
    private float lastRecTime = float.MinValue;
    /*-----获取击杀贴图-----*/
    public Texture kill;

    /*-----血量长方形-----*/
    public Slider HpSlider;
    /// <summary>
    /// Charge gauge for N1, hidden for every other type in Start. It receives raw force values from
    /// 20 to 200 rather than a 0-1 fraction, unlike HpSlider and Waitinglider.
    /// </summary>
    public Slider PowerSlider;
    public Slider Waitinglider;
    [HideInInspector]
    public Text nameText;

    /*---飞机移动位置-----*/
    private Vector3 lpos;
    /// <summary>
    /// lpos and lRot hold the last server sample, while fPos and fRot hold the target NetUpdate
    /// moves toward. Inint seeds all four from the current transform.
    /// </summary>
    private Vector3 lRot;
    private Vector3 fPos;
    private Vector3 fRot;
    //子弹
    private GameObject bullet;

    /*-----自定义伤害数值-----*/
    public float speed = 7f;
    /// <summary>
    /// Launch speed for N1 and N2 bullets. N3 to N6 use literal speeds of 20, 60, 70 and 60. The
    /// local and Net fire paths repeat the same numbers, so a change on one side must be made on
    /// the other to keep remote copies in step.
    /// </summary>
    private float Force = 40f;        //力大小数值

    /*---射击力度计算----*/
    private float m_MinLaunchForce = 20f;      //最小的力
    /// <summary>
    /// With these values m_ChargeSpeed = (200 - 20) / 0.8 = 225 per second, so a hold that starts
    /// at the minimum reaches full charge in 0.8 s.
    /// </summary>
    private float m_MaxLaunchForce = 200f;     //最大的力
    private float m_MaxChargeTime = 0.8f;       //最大蓄力时间

    /// <summary>
    /// Reset to m_MinLaunchForce in OnEnable and after each N1 shot. Firing raises it while the
    /// button is held.
    /// </summary>
    private float m_CurrentLaunchForce;        //当前力度 // 拖动时的力度
    private float m_ChargeSpeed;               //蓄力速度

    /// <summary>
    /// Gates movement in PlayerCtrl and all three fire-button handlers. WaitMove turns it back on 3
    /// s after Respawn.
    /// </summary>
    public bool isCanController = true;   //能否进行控制
    //开火
    private bool m_Fired;
    /// <summary>
    /// Each flag is set when its type fires and is cleared in FixedUpdate once its cooldown has
    /// elapsed. Fire returns early for N2 to N6 while the flag is set. For N1, m_Fired also decides
    /// whether the current press may charge and whether the release fires.
    /// </summary>
    private bool N2m_Fired;
    private bool N3m_Fired;
    private bool N4m_Fired;
    private bool N5m_Fired;
    private bool N6m_Fired;
    //开火
    public GameObject FireObj;
    /// <summary>
    /// FireObj is the muzzle flash, shown on each shot and hidden by HideFire. PlaneObj is the
    /// single object that ShowSkillObj toggles for jump, speed, shield and giant-form skills.
    /// </summary>
    public GameObject PlaneObj;
    //SkillObj
    public GameObject BigTankSkillObj;

    //三种攻击等级
    private bool Fire1;
    /// <summary>
    /// At most one of these is true at a time. Firing picks the level from the charge force, and
    /// Fire consumes the level and clears all three.
    /// </summary>
    private bool Fire2;
    private bool Fire3;

    ///按钮按下事件源
    private EasyButton FireEasyButton;
    /// <summary>
    /// Found by object name in Start only when playercontol is player. On other instances they stay
    /// null.
    /// </summary>
    private EasyButton JumpEasyButton;
    private EasyButton SwordEasyButton;

    private bool buseBigTank;
    /// <summary>
    /// Counts NetBigTank calls, so that only the timer started by the newest call ends the giant
    /// form.
    /// </summary>
    private int bigTankTimes;
    //护盾
    public GameObject SheidObj;

    //SphereObj
    public GameObject SphereObj;

    //playercontol
    public PlayerContol playercontol = PlayerContol.player;
    //Layer List 
    public GameObject[] Meshs;        //模型组
    //光效灯
    public Light ViewLight;

    //玩家阵营属性
    public PlayerCamp playerCamp;
    //玩家类型属性
    public PlayerType playerTypep;
    //具体的声音
    private AudioClip ac;
    //player类型
    public enum PlayerType
    {
        N1,
        N2,
        N3,
        N4,
        N5,
        N6,
    }

    //player控制
    public enum PlayerContol
    {
        none,
        player,  //player由玩家控制
        computer, //computer由电脑控制
        net       //network

    }

    /// <summary>
    /// Found among the children in Start. Death, movement and the sword use its IsDie and IsMove
    /// bools and its Attack trigger.
    /// </summary>
    private Animator anim;

    //N6FirePos
    public Transform[] N6FirePos;

    /*----杀敌数量-----*/
    private int killNum = 0;

    /// <summary>
    /// Keeps Jump from restarting until WaitJumpDown clears it 5 s later.
    /// </summary>
    private bool isJump = false;

    /*--剑攻击--*/
    private bool buseArrow;
    /// <summary>
    /// WaitSword waits ArrowShow before showing the sword, hides it ArrowHide later, then waits
    /// SwordBthShowTime before re-enabling the button. With the defaults that is 0.6 + 0.1 + 0.8 =
    /// 1.5 s per swing.
    /// </summary>
    public float ArrowShow = 0.6f;     //剑的显示时间
    public float ArrowHide = 0.1f;     //剑的隐藏时间
    public float SwordBthShowTime = 0.8f;   //剑按钮的间隔时间
    public GameObject Arrow;

    /// <summary>
    /// Cooldown flag for JumpBth, cleared 1.5 s after a jump by WaitJump.
    /// </summary>
    private bool ControllerJump = false;
    /// <summary>
    /// FireNuclear clears this so AddAmmo adds nothing, and only Respawn sets it back.
    /// </summary>
    private bool isCanAddAmmo = true;

    /*---护盾----*/
    public bool isSheid = false;


    /*---避免反复覆盖当前 添加速度值---*/
    private bool isNuclear = false;
    /*---球体核弹---*/
    public GameObject nuclaerSphere;
    /// <summary>
    /// Runs before any Start and fetches the name label by the fixed child path UI/Name under this
    /// object.
    /// </summary>
    private void Awake()
    {
        nameText = transform.Find("UI/Name").GetComponent<Text>();
    }

    /// <summary>
    /// Sets per-type ammo, bullet prefab, shot sound and base speed, then wires the on-screen
    /// buttons and rigidbody for the local player only. The base speeds and ammo counts here are
    /// repeated in Respawn, AddSpeed, ResumSpeed, ResumeEffect and AddAmmo, so a change to one type
    /// must be made in each of them.
    /// </summary>
    private void Start()
    {
        // Hides the giant model, nuclear sphere, skill object and muzzle flash, so every tank
        // starts without skill visuals.
        BigTankSkillObj.SetActive(false);
        nuclaerSphere.SetActive(false);
        ShowSkillObj(false);
        FireObj.gameObject.SetActive(false);
        // Gives the sword this object as its owner, the same way each spawned bullet gets
        // FirePlayer.
        Arrow.GetComponent<Sword>().FirePlayer = this.gameObject;
        anim = GetComponentInChildren<Animator>();

        // N1 is the only type that keeps PowerSlider visible, because only N1 charges its shots.
        if (playerTypep == PlayerType.N1)
        {
            bulletNum = 30;
            bullet = Resources.Load("Player/Bullet") as GameObject;
            ac = Resources.Load<AudioClip>("Audio/Player/N1Shooting");
            speed = 7;
        }
        else if(playerTypep == PlayerType.N2)
        {
            bulletNum = 60;
            bullet = Resources.Load("Player/BulletMany") as GameObject;
            ac = Resources.Load<AudioClip>("Audio/Player/N2Shooting");
            PowerSlider.gameObject.SetActive(false);
            speed = 7;
        }
        else if(playerTypep == PlayerType.N3)
        {
            bulletNum = 10;      //子弹数量属性
            bullet = Resources.Load("Player/BulletPumkin") as GameObject;
            ac = Resources.Load<AudioClip>("Audio/Player/N3Shooting");
            PowerSlider.gameObject.SetActive(false);

            //弹穿速度减慢
            speed = 6;
        }
        else if(playerTypep == PlayerType.N4)
        {
            bulletNum = 100;      //子弹数量属性
            bullet = Resources.Load("Player/BulletSmall") as GameObject;
            ac = Resources.Load<AudioClip>("Audio/Player/N4Shooting");
            PowerSlider.gameObject.SetActive(false);
            //操作迟钝
            speed = 5;
        }
        else if(playerTypep == PlayerType.N5)
        {
            bulletNum = 8;      //子弹数量属性
            bullet = Resources.Load("Player/BulletSnipe") as GameObject;
            ac = Resources.Load<AudioClip>("Audio/Player/N5Shooting");
            PowerSlider.gameObject.SetActive(false);
            speed = 4;
        }
        else if(playerTypep == PlayerType.N6)
        {
            bulletNum = 60;
            bullet = Resources.Load("Player/BulletShootingGun") as GameObject;
            ac = Resources.Load<AudioClip>("Audio/Player/N6Shooting");
            PowerSlider.gameObject.SetActive(false);
            speed = 8;
        }
        // Shows the starting ammo before any shot changes it.
        AmmoCountShow(bulletNum);
        // SphereObj is also the view sphere that N5 aiming and AddSphere/SubSphere resize.
        SphereObj.GetComponent<ViewWar>().player = this;

        // Every shot sound in this class plays on the AudioSource attached to FirePos.
        audioMar = FirePos.GetComponent<AudioSource>();

        /*----血量初始化-----*/
        hp = MaxHp;
        // HpSlider shows a 0-1 fraction. For example, hp 40 of MaxHp 100 gives 0.4.
        HpSlider.value = hp / MaxHp;
        /*------本地玩家控制模式-------*/
        if (playercontol == PlayerContol.player)
        {

            //开火
            FireEasyButton = GameObject.Find("Fire").GetComponent<EasyButton>();
            // Points the Fire button at this object. The EasyButton lookups in this block assume
            // objects named Fire, Jump and Arrow exist in the scene.
            FireEasyButton.receiverGameObject = this.gameObject;
            FireEasyButton.enable = true;  //默认可用  必须开始时候设置

            //是否添加该事件命令
            JumpEasyButton = GameObject.Find("Jump").GetComponent<EasyButton>();
            // Jump is enabled only when MultiBattle's GameMode string is exactly "Jump". In every
            // other mode the button is disabled and never gets this object as its receiver.
            if (MultiBattle.instance.GameMode == "Jump")
            {
                JumpEasyButton.enable = true;
                JumpEasyButton.receiverGameObject = this.gameObject;
            }
            else   //否则
            {
                JumpEasyButton.enable = false;   //不可用
            }

            //冲击力计算
            //通过Time.time 计算蓄力变化值除以当前时间将蓄力时间和蓄力值进行关联。
            m_ChargeSpeed = (m_MaxLaunchForce - m_MinLaunchForce) / m_MaxChargeTime;

            // rigi is set only on the local player. Move and Turn use it every FixedUpdate, and on
            // other instances it stays null.
            rigi = GetComponent<Rigidbody>();
            // The sword starts hidden and is shown only during the short window in WaitSword.
            Arrow.SetActive(false);
            SwordEasyButton = GameObject.Find("Arrow").GetComponent<EasyButton>();
            SwordEasyButton.enable = true;
            SwordEasyButton.receiverGameObject = this.gameObject;
        }
        //本地玩家对应的子物体不开启
        else
        {
            Arrow.gameObject.SetActive(false);   //不可用
        }
    }
    /*--player玩家状态表，分别挂载相应的player控制逻辑--*/
    private void FixedUpdate()
    {
        //玩家为network类型 网络同步
        if (playercontol == PlayerContol.net)
        {
            // Remote copies only interpolate toward server data. The input, cooldown and UI work
            // below is for the local player.
            NetUpdate();
            return;
        }
        else if (playercontol != PlayerContol.player)
        {
            // Instances set to computer or none do nothing in this method.
            return;
        }

        //开火冷却表  实现客户端
        if (bulletNum <= 0)
        {
            // The text is rewritten every physics step, so the notice disappears as soon as
            // AddAmmo raises the count above zero.
            Info.text = "子弹为空!";
        }
        else
        {
            Info.text = string.Empty;
        }
        
        //冷却时间表现
        if(playerTypep == PlayerType.N1)
        {
            // Waitinglider fills from 0 to 1 across the cooldown. For example, an N1 shot 0.4 s
            // ago gives Clamp(0.4, 0, 0.8) / 0.8 = 0.5.
            Waitinglider.value = Mathf.Clamp(Time.time - N1LastFireTimer, 0.0f, N1FireBetween) / N1FireBetween;
            if (Time.time - N1LastFireTimer >= N1FireBetween)
            {
                m_Fired = false;
                
            }

        }
        else if(playerTypep == PlayerType.N2)
        {
            Waitinglider.value = Mathf.Clamp(Time.time - N2LastFireTimer, 0.0f, N2FireBetween) / N2FireBetween;
            
            // N2 to N6 refuse to fire while their flag is set, so this branch and the ones after
            // it lift the lock once the cooldown has passed.
            if (Time.time - N2LastFireTimer >= N2FireBetween)
            {
                N2m_Fired = false;
            }
        }
        else if(playerTypep == PlayerType.N3)
        {
            Waitinglider.value = Mathf.Clamp(Time.time - N3LastFireTimer, 0.0f, N3FireBetween) / N3FireBetween;

            if (Time.time - N3LastFireTimer >= N3FireBetween)
            {
                N3m_Fired = false;
            }
        }
        else if(playerTypep == PlayerType.N4)
        {
            Waitinglider.value = Mathf.Clamp(Time.time - N4LastFireTimer, 0.0f, N4FireBetween) / N4FireBetween;

            if (Time.time - N4LastFireTimer >= N4FireBetween)
            {
                N4m_Fired = false;
            }
        }
        else if(playerTypep == PlayerType.N5)
        {
            Waitinglider.value = Mathf.Clamp(Time.time - N5LastFireTimer, 0.0f, N5FireBetween) / N5FireBetween;
            
            if (Time.time - N5LastFireTimer >= N5FireBetween)
            {
                N5m_Fired = false;
            }
        }
        else if(playerTypep == PlayerType.N6)
        {
            Waitinglider.value = Mathf.Clamp(Time.time - N6LastFireTimer, 0.0f, N6FireBetween) / N6FireBetween;

            if (Time.time - N6LastFireTimer >= N6FireBetween)
            {
                N6m_Fired = false;
            }
        }
        // Runs every physics step for the local player, even with no ammo, so position updates
        // keep flowing to the server.
        PlayerCtrl();
        
    }
    /*---显示子弹数量---*/
    private void AmmoCountShow(int bulletTemp)
    {
        AmmoInfo.text = bulletTemp.ToString();
    }

    /*---玩家控制，按键按下开火---*/
    private void Fire()
    {
        //剑攻击时候 所有攻击不触发
        if (buseArrow)
        {
            // A sword swing, the giant form and an empty magazine each stop every type's shot
            // before any state changes.
            return;
        }

        //大坦克状态下不会射击
        if(buseBigTank)
        {
            return;
        }

        // Only a count of zero or less stops the shot. Multi-bullet shots can still fire with less
        // ammo than they cost, and Mathf.Max floors the result at 0. For example, N6 with 3
        // bullets fires and drops to 0.
        if (bulletNum <= 0)
        {
            return;
        }


       

        // N1 fires a charged shot whose level Firing chose. The other types fire one shot per
        // call, limited by their cooldown flags.
        if (playerTypep == PlayerType.N1)
        {
            /*--添加连续开火设置(当不是1,2,3等级情况下不攻击)*/
            if(!Fire1 && !Fire2 && !Fire3)
            {
                // Releasing before the charge reaches 80 leaves every level false, so nothing
                // fires, no ammo is spent and the cooldown does not restart.
                return;
            }

            //当开火后不能立即开火
            m_Fired = true;

            /*--三种子弹发射方式--*/
            if (Fire1)
            {
                /*---子弹数量表现---*/
                /*---当按住过程中超过子弹数量显示为0---*/
                bulletNum = Mathf.Max((bulletNum - 1), 0);
                /*--冲击力数值-*/
                GameObject go = Instantiate(bullet, FirePos.position, FirePos.rotation);
                // A spawned object without a _Bullet component still appears but gets no owner and
                // no velocity.
                _Bullet _bul = go.GetComponent<_Bullet>();
                if (_bul != null)
                {
                    _bul.FirePlayer = this.gameObject;
                    _bul.rigi.velocity = FirePos.transform.forward * Force;
                }
              


                //falg
                if (playercontol == PlayerContol.player)
                {

                    //网络发送开火命令
                    SendShooting(1);
                }
            }
            else if (Fire2)
            {
                // Level 2 costs 2 bullets and spawns one per child of FirePosMul. Level 3 below
                // works the same way with 3 bullets and FirePosMulThree.
                bulletNum = Mathf.Max((bulletNum - 2), 0);
                for (int k = 0; k < FirePosMul.childCount; k++)
                {


                    GameObject go = Instantiate(bullet, FirePosMul.transform.GetChild(k).position ,FirePosMul.transform.GetChild(k).rotation);
                    _Bullet _bul = go.GetComponent<_Bullet>();
                    if (_bul != null)
                    {
                        _bul.FirePlayer = this.gameObject;
                        _bul.rigi.velocity = FirePosMul.transform.GetChild(k).forward * Force;
                    }
                   
                }


                // Each N1 shot is announced with its level, so NetShooting on remote copies spawns
                // the same muzzle pattern.
                if (playercontol == PlayerContol.player)
                {
                    //网络发送开火命令
                    SendShooting(2);
                }
            }
            else if (Fire3)
            {
                bulletNum = Mathf.Max((bulletNum - 3), 0);
                for (int i = 0; i < FirePosMulThree.childCount; i++)
                {


                    GameObject go = Instantiate(bullet, FirePosMulThree.transform.GetChild(i).position, FirePosMulThree.transform.GetChild(i).rotation);
                    _Bullet _bul = go.GetComponent<_Bullet>();
                    if (_bul != null)
                    {
                        _bul.FirePlayer = this.gameObject;
                        _bul.rigi.velocity = FirePosMulThree.transform.GetChild(i).forward * Force;
                    }
                   
                }
                if (playercontol == PlayerContol.player)
                {
                    //网络发送开火命令
                    SendShooting(3);
                }
            }

            // Assigning the clip and calling Play restarts the source, so a new shot cuts off the
            // previous shot's sound.
            if (ac != null)
            {
                audioMar.clip = ac;
                audioMar.Play();
            }



            FireObj.gameObject.SetActive(true);
            AmmoCountShow(bulletNum);
            // Clearing all levels means the next charge must climb past 80 again before anything
            // fires.
            Fire1 = false;
            Fire2 = false;
            Fire3 = false;

            // Starts the N1 cooldown. FireDown compares against this time to decide whether a new
            // press may charge.
            N1LastFireTimer = Time.time;
            //添加冲击力
            m_CurrentLaunchForce = m_MinLaunchForce;
            //协程
            StartCoroutine(HideFire());
        }
        else if (playerTypep == PlayerType.N2)
        {
            
                // Blocks a second N2 shot until FixedUpdate clears the flag after N2FireBetween,
                // 0.14 s.
                if (N2m_Fired)
                    return;
                //开火后不能立即开火
                N2m_Fired = true;

                bulletNum = Mathf.Max((bulletNum - 1), 0);
                AmmoCountShow(bulletNum);


                GameObject go = Instantiate(bullet, FirePos.position, FirePos.rotation);
                //bullet
                N2Bullet _Bullet = go.GetComponent<N2Bullet>();
                if (_Bullet != null)
                {
                    _Bullet.FirePlayer = this.gameObject;
                    _Bullet.rigi.velocity = FirePos.transform.forward * Force;
                }


                if (playercontol == PlayerContol.player)
                {
                    //网络发送开火命令
                    SendManyShooting();
                }

                if (ac != null)
                {
                    audioMar.clip = ac;
                    audioMar.Play();
                }
                FireObj.gameObject.SetActive(true);


                //记录本次开火时间
                N2LastFireTimer = Time.time;
                StartCoroutine(HideFire());
            
        }
        else if (playerTypep == PlayerType.N3)
        {
            if (N3m_Fired)
                return;
            //开火后不能立即开火
            N3m_Fired = true;

            bulletNum = Mathf.Max((bulletNum - 1), 0);
            AmmoCountShow(bulletNum);


            GameObject go = Instantiate(bullet, FirePos.position, FirePos.rotation);
            //bullet
            N3Bullet _Bullet = go.GetComponent<N3Bullet>();
            if (_Bullet != null)
            {
                _Bullet.FirePlayer = this.gameObject;
                // N3 bullets use a fixed speed of 20 instead of Force, and NetN3Shooting uses the
                // same value.
                _Bullet.rigi.velocity = FirePos.transform.forward * 20;
            }


            if (playercontol == PlayerContol.player)
            {
                //网络发送开火命
                SendPumkinShooting();
            }

            if (ac != null)
            {
                audioMar.clip = ac;
                audioMar.Play();
            }
            FireObj.gameObject.SetActive(true);


            //记录本次开火时间
            N3LastFireTimer = Time.time;
            StartCoroutine(HideFire());

        }
        else if(playerTypep == PlayerType.N4)
        {
            if (N4m_Fired)
                return;
            //开火后不能立即开火
            N4m_Fired = true;

            bulletNum = Mathf.Max((bulletNum - 1), 0);
            AmmoCountShow(bulletNum);


            GameObject go = Instantiate(bullet, FirePos.position, FirePos.rotation);
            //bullet
            N4Bullet _Bullet = go.GetComponent<N4Bullet>();
            if (_Bullet != null)
            {
                _Bullet.FirePlayer = this.gameObject;
                // N4 bullets fly at 60 and N5 bullets below at 70. NetN4Shooting and NetN5Shooting
                // repeat these speeds.
                _Bullet.rigi.velocity = FirePos.transform.forward * 60;
            }


            if (playercontol == PlayerContol.player)
            {
                //网络发送开火命
                SendN4Shooting();
            }

            if (ac != null)
            {
                audioMar.clip = ac;
                audioMar.Play();
            }
            FireObj.gameObject.SetActive(true);


            //记录本次开火时间
            N4LastFireTimer = Time.time;
            StartCoroutine(HideFire());
        
    }
        else if(playerTypep == PlayerType.N5)
        {
            if (N5m_Fired)
                return;
            //开火后不能立即开火
            N5m_Fired = true;

            bulletNum = Mathf.Max((bulletNum - 1), 0);
            AmmoCountShow(bulletNum);


            GameObject go = Instantiate(bullet, FirePos.position, FirePos.rotation);
            //bullet
            N5Bullet _Bullet = go.GetComponent<N5Bullet>();
            if (_Bullet != null)
            {
                _Bullet.FirePlayer = this.gameObject;
                _Bullet.rigi.velocity = FirePos.transform.forward * 70;
            }


            if (playercontol == PlayerContol.player)
            {
                //网络发送开火命
                SendN5Shooting();
            }

            if (ac != null)
            {
                audioMar.clip = ac;
                audioMar.Play();
            }
            FireObj.gameObject.SetActive(true);


            //记录本次开火时间
            N5LastFireTimer = Time.time;
            StartCoroutine(HideFire());
        }
        else if(playerTypep == PlayerType.N6)
        {
            if (N6m_Fired)
                return;
            //开火后不能立即开火
            N6m_Fired = true;

            // N6 costs 5 bullets per shot, however many N6FirePos entries spawn bullets.
            bulletNum = Mathf.Max((bulletNum - 5), 0);
            AmmoCountShow(bulletNum);

            //bullet
            for(int i = 0; i < N6FirePos.Length; i++)
            {
                GameObject go = Instantiate(bullet, N6FirePos[i].position, N6FirePos[i].rotation);
                N6Bullet _Bullet = go.GetComponent<N6Bullet>();
                if (_Bullet != null)
                {
                    _Bullet.FirePlayer = this.gameObject;
                    _Bullet.rigi.velocity = N6FirePos[i].transform.forward * 60;
                }
            }

            if (playercontol == PlayerContol.player)
            {
                //网络发送开火命
                SendN6Shooting();
            }
          

            if (ac != null)
            {
                audioMar.clip = ac;
                audioMar.Play();
            }
            FireObj.gameObject.SetActive(true);


            //记录本次开火时间
            N6LastFireTimer = Time.time;
            StartCoroutine(HideFire());
        }

        //屏幕震动
        MultiBattle.instance.CameraShake();
        
    }//fire

    /// <summary>
    /// Hides the muzzle flash 0.3 s after it was shown. Each shot, local or replayed, starts its
    /// own timer.
    /// </summary>
    IEnumerator HideFire()
    {
        yield return new WaitForSeconds(0.3f);
        FireObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sends the position at most once per 0.1 s, about ten messages a second. This happens before
    /// the control check, so a tank that cannot be controlled still reports where it is.
    /// </summary>
    void PlayerCtrl()
    {

        //获取两次发送差值为0.1开始位置刷新
        if (Time.time - lastUpdateTime > 0.1f)
        {
            SendPositonInfo();

            //上次同步间隔
            lastUpdateTime = Time.time;
        }

        if (!isCanController)
        {
            return;
        }



        // The charge display, Move and Turn run only while control is allowed.
        ShowPowerSlider();
        Move();
        Turn();

    }

    /*---将力度UI上显示---*/
    void ShowPowerSlider()
    {
        PowerSlider.value = m_CurrentLaunchForce;
    }

    /*----玩家依靠regi移动刚体出发事件----*/
    void Move()
    {
        //脱离
        Vector3 Move = transform.forward * Input.GetAxis("Vertical") * speed * Time.deltaTime;

        // 将rigi移动
        rigi.MovePosition(rigi.position + Move);
    }

    //刚体转动
    void Turn()
    {
        // 实现水平转动
        float turn = Input.GetAxis("Horizontal") * 120f * Time.deltaTime;
        // Turns at 120 degrees per second at full Horizontal input. For example, an axis of 0.5
        // over a 0.02 s step turns 1.2 degrees.
        Quaternion rota = Quaternion.Euler(0f, turn, 0f);
        // Multiplying on the right applies the turn about the tank's own up axis.
        rigi.MoveRotation(rigi.rotation * rota);
    }

    /*---开火按钮按下---*/
    public void FireDown()
    {
        // All three fire-button handlers share these guards, so the control lock, a sword swing or
        // the giant form makes the button do nothing.
        if (!isCanController)
        {
            return;
        }
        if (buseArrow)
        {
            return;
        }
        if (buseBigTank)
        {
            return;
        }

        // For N1 a press only decides whether this hold may charge, and the shot waits for the
        // hold or the release. N5 does nothing on press and fires on release.
        if (playerTypep == PlayerType.N1)
        {
            //按下开始蓄力
            // Within the cooldown since the last shot the flag stays set, so no charge starts.
            m_Fired = Time.time - N1LastFireTimer < N1FireBetween;
        }
        else if (playerTypep == PlayerType.N2)
        {
            // N2, N3, N4 and N6 fire once per press, subject to Fire's cooldown flags.
            Fire();
        }
        else if (playerTypep == PlayerType.N3)
        {
            Fire();
        }
        else if (playerTypep == PlayerType.N4)
        {
            Fire();
        }
        else if (playerTypep == PlayerType.N6)
        {
            Fire();
        }
    }

    /*---开火按钮抬起---*/
    public void FireUp()
    {
        if (!isCanController)
        {
            return;
        }
        if (buseArrow)
        {
            return;
        }
        if (buseBigTank)
        {
            return;
        }

        if (playerTypep == PlayerType.N1)
        {
            //松开时若尚未发射则按当前等级开火
            if (!m_Fired)
            {
                // A quick tap that never passes 80 reaches Fire with no level and fires nothing. A
                // press made during the cooldown keeps m_Fired set, so its release also fires
                // nothing.
                Fire();
            }
        }
        else if (playerTypep == PlayerType.N5)
        {
            // N5 fires on release and then restores the speed, sphere scale and light values that
            // Firing changed while aiming. These numbers have to stay in step with the aiming
            // values in Firing.
            Fire();
            //恢复瞄准前的速度和视野
            speed = 4f;
            SphereObj.gameObject.transform.localScale = new Vector3(10f, 10f, 10f);
            Light viewLight = SphereObj.GetComponentInChildren<Light>();
            viewLight.range = 76.3f;
            viewLight.intensity = 1.02f;
        }
    }

    /*---开火按钮按住---*/
    public void Firing()
    {
        if (!isCanController)
        {
            return;
        }
        if (buseArrow)
        {
            return;
        }
        if (buseBigTank)
        {
            return;
        }

        if (playerTypep == PlayerType.N1)
        {
            // Each held frame adds m_ChargeSpeed times deltaTime. For example, from 20, after 0.3
            // s the force is 20 + 225 x 0.3 = 87.5, which selects level 1.
            if (!m_Fired)
            {
                //蓄力，按力度决定攻击等级
                m_CurrentLaunchForce += m_ChargeSpeed * Time.deltaTime;
                // The thresholds 80, 140 and 200 select levels 1, 2 and 3. Each inner check
                // overrides the outer one, so only the highest level reached stays true. From the
                // minimum, 80 is reached after about 0.27 s and 140 after about 0.53 s.
                if (m_CurrentLaunchForce >= 80f)
                {
                    Fire3 = false;
                    Fire1 = true;
                    Fire2 = false;
                    if (m_CurrentLaunchForce >= 140f)
                    {
                        Fire3 = false;
                        Fire1 = false;
                        Fire2 = true;
                        if (m_CurrentLaunchForce >= 200f)
                        {
                            Fire3 = true;
                            Fire1 = false;
                            Fire2 = false;
                        }
                    }
                }
                PowerSlider.value = m_CurrentLaunchForce;
            }

            //蓄满自动开火
            if (m_CurrentLaunchForce >= m_MaxLaunchForce && !m_Fired)
            {
                // At full charge the shot fires without waiting for release. Fire sets m_Fired and
                // resets the force to 20, so the release that follows does nothing.
                m_CurrentLaunchForce = m_MaxLaunchForce;
                Fire();
            }
        }
        else if (playerTypep == PlayerType.N5)
        {
            //瞄准时减速并扩大视野
            speed = 1f;
            // While held, N5 enlarges the view sphere from 10 to 50, widens and dims its light,
            // and slows the tank to speed 1.
            SphereObj.gameObject.transform.localScale = new Vector3(50f, 50f, 50f);
            Light viewLight = SphereObj.GetComponentInChildren<Light>();
            viewLight.range = 430f;
            viewLight.intensity = 0.6f;
        }
    }

    /*-----打击效果实现-----*/
    /*----调整为网络操作，打击不再计算，只接受击杀计算数值---*/
    public bool NetBeAttacked(float att, GameObject attTank)
    {
        // A player who is already dead absorbs further hits and reports no new death, so death
        // effects and kill credit happen only once.
        if (hp <= 0)
        {
            return false;  //表示已经死亡 等待重生
        }

        if (hp > 0)
        {
            // Damage is subtracted as received. hp can go below zero, and the slider then receives
            // a negative fraction.
            hp -= att;

            HpSlider.value = hp / MaxHp;
        }
        if (hp <= 0)
        {
            //核弹隐藏
            nuclaerSphere.gameObject.SetActive(false);
            HpSlider.value = hp / MaxHp;
            // The destroy effect spawns at the current position before the object is later hidden.
            Instantiate(destoryEffect, transform.position, transform.rotation);


            // Kill credit goes only to an attacker whose Player is locally controlled, and never
            // to this object itself. An attacker without a Player component gives no credit.
            if (attTank != null)
            {
                //子弹自调
                Player BeKiller = attTank.GetComponent<Player>();
                if (BeKiller != null)
                {
                    if ((BeKiller.playercontol == PlayerContol.player) && (attTank != this.gameObject))
                    {
                        BeKiller.DrawKill();

                    }

                }

            }


            anim.SetBool("IsDie", true);
            //攻击者死亡以后不能进行操作
            if (playercontol == PlayerContol.player)
            {
                // The death sound plays only on the local player's own tank.
                audioMar.PlayOneShot(Resources.Load<AudioClip>("Audio/Player/BeKill"));
            }
            StartCoroutine(WaitDie());

            // true tells the caller that this hit caused the death.
            return true;
        }

        // A hit that leaves hp above zero returns false.
        return false;
    }

    IEnumerator WaitDie()
    {

        // Local control is turned off at once. After 2 s the object is hidden, which runs
        // OnDisable, then added to MultiBattle.NeedDestoryPlayer and moved to (1000, 1000, 1000).
        if (playercontol == PlayerContol.player)
        {
            MultiBattle.instance.ToggleController(false);
        }
        yield return new WaitForSeconds(2f);
        this.gameObject.SetActive(false);
        MultiBattle.instance.NeedDestoryPlayer.Add(this.gameObject);
        this.gameObject.transform.position = new Vector3(1000f, 1000f, 1000f);
    }

    /*---击杀播放音效---*/
    public void DrawKill()
    {
        // Records the time that DrawKillUI measures its 3 s banner from.
        this.killTime = Time.time;
        audioMar.PlayOneShot(Resources.Load<AudioClip>("Audio/Player/Kill"));

    }
    /*---击杀技能---*/
    public void KillSkill()
    {
        // Every second kill rolls a skill, but only while SkillSystem.CanUse is 0. Random.Range
        // with int arguments excludes the upper bound, so the values 1 to 7 are cast to Skill.
        killNum++;
        if (killNum % 2 == 0 && SkillSystem._instance.CanUse == 0)
        {
            SkillSystem._instance.Init((Skill)(Random.Range(1, 8)));
        }
    }

    /*----重置击杀加速标识-----*/
    public void ReIntKillSkill()
    {
        // Called from Respawn, so the kill count used by KillSkill restarts after each death.
        killNum = 0;
        SkillSystem._instance.ReInit();
    }

    //-------击杀显示逻辑  差值三秒显示-----//

    void OnGUI()
    {
        // The kill banner is drawn only on the local player's instance.
        if (playercontol != PlayerContol.player)
        {
            return;
        }
        DrawKillUI();
    }

    public void DrawKillUI()
    {
        if (Time.time - killTime < 3)
        {
            // OnGUI can run several times a frame, so for three seconds after a kill this draws
            // the banner on every call.
            Rect dis = new Rect((Screen.width / 2 - kill.width / 2), 20, kill.width, kill.height);
            // The banner is centred horizontally, 20 pixels from the top, at the texture's own
            // size. For example, a 200-pixel texture on a 1280-pixel-wide screen starts at x =
            // 540.
            GUI.DrawTexture(dis, kill);

        }
    }

    //player位置表现,每个组件得当前位置和旋转角度
    public void SendPositonInfo()
    {
        // Message layout: the name string UpdateUnitInfo, then six floats, first position x, y, z
        // and then Euler angles x, y, z in degrees. The receiver must read them in this order.
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("UpdateUnitInfo");
        //加Position
        Vector3 pos = transform.position;
        Vector3 rot = transform.eulerAngles;

        proto.AddFloat(pos.x);
        proto.AddFloat(pos.y);
        proto.AddFloat(pos.z);
        //加Rotaion
        proto.AddFloat(rot.x);
        proto.AddFloat(rot.y);
        proto.AddFloat(rot.z);
        //发送
        NetMgr.connection.Send(proto);

    }

    public void SendSkillObstacle()
    {
        // Same six-float layout as the position update, but the position is raised 2 units above
        // the tank. SendLandmine below uses the same layout under another name.
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("Obstancle");
        Vector3 pos = transform.position + new Vector3(0, 2, 0);
        Vector3 rot = transform.eulerAngles;
        proto.AddFloat(pos.x);
        proto.AddFloat(pos.y);
        proto.AddFloat(pos.z);
        proto.AddFloat(rot.x);
        proto.AddFloat(rot.y);
        proto.AddFloat(rot.z);
        NetMgr.connection.Send(proto);
    }

    public void SendLandmine()
    {
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("Landmine");
        Vector3 pos = transform.position + new Vector3(0, 2, 0);
        Vector3 rot = transform.eulerAngles;
        proto.AddFloat(pos.x);
        proto.AddFloat(pos.y);
        proto.AddFloat(pos.z);
        proto.AddFloat(rot.x);
        proto.AddFloat(rot.y);
        proto.AddFloat(rot.z);
        NetMgr.connection.Send(proto);
    }

    /// <summary>
    /// The N2 to N6 shot messages carry only their name. The remote copy fires from its own current
    /// muzzle poses.
    /// </summary>
    public void SendManyShooting()
    {
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("N2Shooting");
        NetMgr.connection.Send(proto);
    }

    public void SendPumkinShooting()
    {
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("N3Shooting");
        NetMgr.connection.Send(proto);
    }

    public void SendN4Shooting()
    {
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("N4Shooting");
        NetMgr.connection.Send(proto);
    }

    public void SendN5Shooting()
    {
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("N5Shooting");
        NetMgr.connection.Send(proto);
    }

    public void SendN6Shooting()
    {
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("N6Shooting");
        NetMgr.connection.Send(proto);
    }

    /// <summary>
    /// N1 shots add the charge level as an int, so NetShooting can pick the single muzzle,
    /// FirePosMul or FirePosMulThree.
    /// </summary>
    public void SendShooting(int level)
    {
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("Shooting");
        proto.AddInt(level);
        NetMgr.connection.Send(proto);
    }

    //网络玩家设置位置插补
    public void NetForceInfo(Vector3 npos, Vector3 nrot)
    {
        //估计位置=当前位置+差值*2
        fPos = lpos + (npos - lpos) * 2f;
        // Extrapolates one step past the new sample. For example, a last x of 4 and a new x of 5
        // give an estimate of x = 6.
        fRot = lRot + (nrot - lRot) * 2f;

        //如果估计时间间隔大于0.01f 则以服务端发过来为准

        if (Time.time - lastRecTime > 0.01f)
        {
            // The server value replaces the estimate whenever more than 0.01 s has passed since
            // the previous sample. At the 0.1 s send rate of PlayerCtrl, that is the case for
            // every update.
            fPos = npos;
            fRot = nrot;
        }
        //时间增量
        delta = Time.time - lastRecTime;
        //上次更新的位置
        lpos = npos;
        lRot = nrot;

        lastRecTime = Time.time;
    }

    /// <summary>
    /// Seeds the interpolation state from the current transform, so the first NetUpdate does not
    /// pull the tank toward the zero vector. It also freezes the rigidbody, so physics does not
    /// move the tank between the direct transform writes.
    /// </summary>
    public void Inint()
    {
        lpos = transform.position;
        lRot = transform.eulerAngles;
        fPos = transform.position;
        fRot = transform.eulerAngles;
        //------冻结rigidbody-------
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
    }

    void NetUpdate()
    {
        Vector3 p = transform.position;
        Vector3 r = transform.eulerAngles;
        // Each physics step moves delta of the remaining gap toward the target. For example,
        // samples 0.1 s apart give delta 0.1, so each step covers 10% of the gap, and a delta
        // above 1 is clamped and snaps straight to the target.
        if (delta > 0)
        {
            transform.position = Vector3.Lerp(p, fPos, delta);
            transform.rotation = Quaternion.Lerp(Quaternion.Euler(r), Quaternion.Euler(fRot), delta);
        }
       

    }



    public void NetShooting(int level)
    {
        //添加声音  同时声音自代响一次，否则双倍音效
        audioMar.PlayOneShot(ac);
        // Replays a remote N1 shot at the level sent by SendShooting. It spends no ammo and sets
        // no cooldown.
        FireObj.gameObject.SetActive(true);


        // A level other than 1, 2 or 3 spawns no bullets but still shows the flash and plays the
        // sound.
        if (level == 1)
        {

            GameObject go = Instantiate(bullet, FirePos.position, FirePos.rotation);
            _Bullet _bul = go.GetComponent<_Bullet>();
            if (_bul != null)
            {
                _bul.FirePlayer = this.gameObject;
                _bul.rigi.velocity = FirePos.transform.forward * Force;
            }
        }
        else if (level == 2)
        {
            for (int k = 0; k < FirePosMul.childCount; k++)
            {
                {

                    GameObject go = Instantiate(bullet, FirePosMul.transform.GetChild(k).position, FirePosMul.transform.GetChild(k).rotation);
                    _Bullet _bul = go.GetComponent<_Bullet>();
                    if (_bul != null)
                    {
                        _bul.FirePlayer = this.gameObject;
                        _bul.rigi.velocity = FirePosMul.transform.GetChild(k).forward * Force;
                    }
                }

            }
        }
        else if (level == 3)
        {
            for (int i = 0; i < FirePosMulThree.childCount; i++)
            {

                {
                    GameObject go = Instantiate(bullet, FirePosMulThree.transform.GetChild(i).position, FirePosMulThree.transform.GetChild(i).rotation);
                    _Bullet _bul = go.GetComponent<_Bullet>();
                    if (_bul != null)
                    {
                        _bul.FirePlayer = this.gameObject;
                        _bul.rigi.velocity = FirePosMulThree.transform.GetChild(i).forward * Force;
                    }

                }
            }
        }


        if (ac != null)
        {
            audioMar.clip = ac;
            audioMar.Play();
        }

        StartCoroutine(HideFire());
    }

    public void NetN2Shooting()
    {
        audioMar.PlayOneShot(ac);
        FireObj.gameObject.SetActive(true);

        // Mirrors the local N2 shot with the same prefab, muzzle and speed, but without ammo or
        // cooldown. The N3 to N6 replays below follow the same pattern with their own speeds.
        GameObject go = Instantiate(bullet, FirePos.position, FirePos.rotation);
        N2Bullet _Bullet = go.GetComponent<N2Bullet>();
        if (_Bullet != null)
        {
            _Bullet.FirePlayer = this.gameObject;
            _Bullet.rigi.velocity = FirePos.transform.forward * Force;
        }



        if (ac != null)
        {
            audioMar.clip = ac;
            audioMar.Play();
        }

        StartCoroutine(HideFire());
    }

    public void NetN3Shooting()
    {
        audioMar.PlayOneShot(ac);
        FireObj.gameObject.SetActive(true);

        GameObject go = Instantiate(bullet, FirePos.position, FirePos.rotation);
        N3Bullet _Bullet = go.GetComponent<N3Bullet>();
        if (_Bullet != null)
        {
            _Bullet.FirePlayer = this.gameObject;
            _Bullet.rigi.velocity = FirePos.transform.forward * 20;
        }



        if (ac != null)
        {
            audioMar.clip = ac;
            audioMar.Play();
        }

        StartCoroutine(HideFire());
    }

    public void NetN4Shooting()
    {
        audioMar.PlayOneShot(ac);
        FireObj.gameObject.SetActive(true);

        GameObject go = Instantiate(bullet, FirePos.position, FirePos.rotation);
        N4Bullet _Bullet = go.GetComponent<N4Bullet>();
        if (_Bullet != null)
        {
            _Bullet.FirePlayer = this.gameObject;
            _Bullet.rigi.velocity = FirePos.transform.forward * 60;
        }



        if (ac != null)
        {
            audioMar.clip = ac;
            audioMar.Play();
        }

        StartCoroutine(HideFire());
    }

    public void NetN5Shooting()
    {
        audioMar.PlayOneShot(ac);
        FireObj.gameObject.SetActive(true);

         GameObject go = Instantiate(bullet, FirePos.position, FirePos.rotation);
        N5Bullet _Bullet = go.GetComponent<N5Bullet>();
        if (_Bullet != null)
        {
            _Bullet.FirePlayer = this.gameObject;
            _Bullet.rigi.velocity = FirePos.transform.forward * 70;
        }



        if (ac != null)
        {
            audioMar.clip = ac;
            audioMar.Play();
        }

        StartCoroutine(HideFire());
    }

    public void NetN6Shooting()
    {
        audioMar.PlayOneShot(ac);
        FireObj.gameObject.SetActive(true);

        // One bullet per N6FirePos entry, as in the local N6 shot.
        for(int i = 0; i < N6FirePos.Length; i++)
        {

   
    
             GameObject go = Instantiate(bullet, N6FirePos[i].position, N6FirePos[i].rotation);
            N6Bullet _Bullet = go.GetComponent<N6Bullet>();
            if (_Bullet != null)
            {
                _Bullet.FirePlayer = this.gameObject;
                _Bullet.rigi.velocity = N6FirePos[i].transform.forward * 60;
            }
            

        }




        if (ac != null)
        {
            audioMar.clip = ac;
            audioMar.Play();
        }

        StartCoroutine(HideFire());
    }

    public void SendHit(string id, float damage)
    {
        //护盾效果
        float Realdamage = damage;
        // Damage is halved while this object's isSheid is set. For example, 30 is sent as 15.
        if (isSheid)
        {
            Realdamage /= 2;
        }


        // Layout: the name Hit, the id string, then the damage float.
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("Hit");
        proto.AddString(id ); //要发生受攻击ID
        proto.AddFloat(Realdamage);
        NetMgr.connection.Send(proto);
    }

    /*--添加动态监听事件---*/
    private void OnEnable()
    {
        // Subscriptions, the charge reset and particles apply only to the local player. Respawn's
        // SetActive(true) runs this again and WaitDie's SetActive(false) runs OnDisable, so
        // subscribe and unsubscribe stay paired across deaths.
        if (playercontol != PlayerContol.player)
        {
            return;
        }
        // Each enable starts the charge at the minimum, so a charge that was in progress at death
        // is discarded.
        m_CurrentLaunchForce = m_MinLaunchForce;
        PowerSlider.value = m_MinLaunchForce;

        //监听EasyButton事件
        EasyJoystick.On_JoystickMove += OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd += OnJoystickMoveEnd;
        //粒子播放
        particles = GetComponentsInChildren<ParticleSystem>();
        foreach (var par in particles)
        {
            par.Play();
        }
    }
    /*---移除动态监听时间----*/
    private void OnDisable()
    {
        if (playercontol != PlayerContol.player)
        {
            return;
        }
            //监听EasyButton事件
        EasyJoystick.On_JoystickMove -= OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= OnJoystickMoveEnd;
        particles = GetComponentsInChildren<ParticleSystem>();
        foreach (var par in particles)
        {
            par.Stop();
        }
    }

    /*---销毁动态监听时间---*/
    private void OnDestroy()
    {
        // The joystick events are static, so this removes the handlers again if the object is
        // destroyed while active. Removing a handler that is not subscribed is harmless for C#
        // events.
        if (playercontol != PlayerContol.player)
        {
            return;
        }
            //监听EasyButton事件
        EasyJoystick.On_JoystickMove -= OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= OnJoystickMoveEnd;
    }

    //动态监听实现
    void OnJoystickMoveEnd(MovingJoystick move)
    {
        if (playercontol != PlayerContol.player)
        {
            return;
        }
        if (buseArrow)
        {
            return;
        }
        // Only the joystick named MoveButton stops the move animation.
        if (move.joystickName == "MoveButton")
        {
            anim.SetBool("IsMove", false);
        }
    }

    void OnJoystickMove(MovingJoystick move)
    {
        if (playercontol != PlayerContol.player)
        {
            return;
        }
        if (buseArrow)
        {
            return;
        }
        if (move.joystickName != "MoveButton")
        {
            return;
        }
        if (!isCanController)
        {
            return;
        }

        //调整方向 将角色对象进行调整，该方向进行移动，结合动态监听
        float MoveHorizontal = move.joystickAxis.x;
        float MoveVertical = move.joystickAxis.y;
       
        // A centred stick leaves the pose and the move animation unchanged.
        if (MoveHorizontal != 0 || MoveVertical != 0)
        {
            // Faces the tank along the stick in world X and Z at its current height, so pushing
            // the stick up points the tank toward world +Z rather than its current forward.
            transform.LookAt(new Vector3(transform.position.x + MoveHorizontal, transform.position.y, transform.position.z + MoveVertical));
            // Moves along the new facing by speed x deltaTime x the squared stick length. For
            // example, a stick at half deflection moves at a quarter of full speed.
            transform.Translate(Vector3.forward * Time.deltaTime * speed * move.joystickAxis.sqrMagnitude);
            anim.SetBool("IsMove", true);
        }
    } 

    public void Jump()
    {
        // Shows PlaneObj and pushes the rigidbody up with 600. isJump blocks repeats until
        // WaitJumpDown hides PlaneObj again 5 s later.
        if (isJump)
        {
            return;
        }
        isJump = true;
        ShowSkillObj(true);

        rigi.AddForce(Vector3.up * 600);
        StartCoroutine(WaitJumpDown());
    } 

    IEnumerator WaitJumpDown()
    {
        yield return new WaitForSeconds(5f);
        ShowSkillObj(false);
        isJump = false;
    }


    /// <summary>
    /// Jump, AddSpeed, BigTank, Sheid and their ending paths all toggle this one object, so the
    /// last call decides whether it shows.
    /// </summary>
    private void ShowSkillObj(bool sitch)
    {
        PlaneObj.gameObject.SetActive(sitch);
    }

    public void AddSpeed()
    {
        ShowSkillObj(true);

        // While the nuclear sphere is out, speed keeps the value FireNuclear set, but PlaneObj is
        // still shown.
        if (isNuclear)
        {
            return;
        }
        
        // Each type gets its base speed plus 2, for example N3 goes from 6 to 8. ResumSpeed writes
        // the base speed back.
        if (playerTypep == PlayerType.N1)
        {
            speed = 7 + 2;
        }
        else if(playerTypep == PlayerType.N2)
        {
            speed = 7 + 2;
        }
        else if(playerTypep == PlayerType.N3)
        {
            speed = 6 + 2;
        }
        else if(playerTypep == PlayerType.N4)
        {
            speed = 5 + 2;
        }
        else if(playerTypep == PlayerType.N5)
        {
            speed = 4 + 2;
        }
        else if(playerTypep == PlayerType.N6)
        {
            speed = 8 + 2;
        }
    }

    public void ResumSpeed()
    {
        ShowSkillObj(false);
        if (playerTypep == PlayerType.N1)
        {
            speed = 7;
        }
        else if(playerTypep == PlayerType.N2)
        {
            speed = 7;
        }
        else if(playerTypep == PlayerType.N3)
        {
            speed = 6;
        }
        else if(playerTypep == PlayerType.N4)
        {
            speed = 5;
        }
        else if(playerTypep == PlayerType.N5)
        {
            speed = 4;
        }
        else if(playerTypep == PlayerType.N6)
        {
            speed = 8;
        }
    }

    public void BigTank()
    {

        // Only announces the skill and shows PlaneObj. buseBigTank and the giant model are set
        // when NetBigTank is called.
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("BigTank");
        
        NetMgr.connection.Send(proto);
        ShowSkillObj(true);

    }

    public void SmallTank()
    {
        BigTankSkillObj.SetActive(false);
        buseBigTank = false;
        ShowSkillObj(false);
    }

    public void NetBigTank()
    {
        BigTankSkillObj.SetActive(true);
        buseBigTank = true;
        // Giant form ends 4 seconds after the latest server echo; an earlier timer leaves it on.
        StartCoroutine(NetSmallTank(++bigTankTimes));
    }

    /// <summary>
    /// For example, two activations 2 s apart set bigTankTimes to 1 and then 2. The first timer
    /// sees 1 is not 2 and does nothing, and the second ends the form 4 s after the later call.
    /// </summary>
    IEnumerator NetSmallTank(int times)
    {
        yield return new WaitForSeconds(4f);
        if (times == bigTankTimes)
        {
            SmallTank();
        }
    }

    /*--剑攻击--*/
    public void ToggleArrow()
    {
        //避免连续按键操作
        if (buseArrow)
        {
            return;
        }
        // buseArrow is set before sending, which blocks firing and a second swing until WaitSword
        // clears it. The message carries buseArrow as text, which here is always "True".
        buseArrow = true;
        if (playercontol == PlayerContol.player)
        {
            ToggleFireButton(false);
            SwordEasyButton.enable = false;
        }
        //发送指令  --  true--
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("Arrow");
        proto.AddString(buseArrow.ToString());
        NetMgr.connection.Send(proto);
    }

    /// <summary>
    /// Plays the attack animation and runs the swing timeline in WaitSword.
    /// </summary>
    public void NetArrow(string isOn)
    {
        //断开了播放动画
        anim.SetTrigger("Attack");
        StartCoroutine(WaitSword());
    }

    IEnumerator WaitSword()
    {
        // With the defaults, the sword shows at 0.6 s, hides at 0.7 s and the swing unlocks at 1.5
        // s. The fire button comes back when the sword appears, before the swing lock ends, but
        // Fire still refuses while buseArrow is set.
        yield return new WaitForSeconds(ArrowShow);
        Arrow.SetActive(true);
        MultiBattle.instance.audioManager.PlaySword();
        if (playercontol == PlayerContol.player)
        {
            ToggleFireButton(true);
        }
        yield return new WaitForSeconds(ArrowHide);
        Arrow.SetActive(false);
        yield return new WaitForSeconds(SwordBthShowTime);
        if (playercontol == PlayerContol.player)
        {
            buseArrow = false;
            SwordEasyButton.enable = true;
        }

    }
    //设置开火按钮
    private void ToggleFireButton(bool ison)
    {
        FireEasyButton.enable = ison;
    }


    /*--跳跃技能按键响应---*/
    private void JumpBth()
    {
        // Pushes the rigidbody up with 350 and then locks the jump button for 1.5 s.
        if (ControllerJump)
        {
            return;
        }
        MultiBattle.instance.audioManager.PlayJump();
        //冲击力
        rigi.AddForce(Vector3.up * 350);
        ControllerJump = true;
        JumpEasyButton.enable = false;
        StartCoroutine(WaitJump());
    }

    IEnumerator WaitJump()
    {
        yield return new WaitForSeconds(1.5f);
        ControllerJump = false;
        JumpEasyButton.enable = true;
    }

    public void Sheid()
    {
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("Sheid");
        NetMgr.connection.Send(proto);
        ShowSkillObj(true);

    }

    public void NetSheid()
    {
        // The shield lasts 5 s, and during that time SendHit halves the damage it sends.
        isSheid = true;
        SheidObj.GetComponent<SheidSkill>().Use();
        StartCoroutine(WaitSheid());
    }

    IEnumerator WaitSheid()
    {
        yield return new WaitForSeconds(5f);
        isSheid = false;
        ShowSkillObj(false);
        SheidObj.GetComponent<SheidSkill>().Unuse();
    }

    /*----重生模块 player重生的时候需要刷新文本----*/
    public void Respawn()
    {
        

        // Only the local player resets its kill count, re-enables the controller and clears the
        // rigidbody velocity, because rigi is set only on that instance.
        if (playercontol == PlayerContol.player)
        {
            ReIntKillSkill();
            MultiBattle.instance.ToggleController(true);
            rigi.velocity = Vector3.zero;
        }

        
        anim.SetBool("IsDie", false);
        // Reactivating runs OnEnable, which resets the charge and subscribes the joystick handlers
        // again.
        this.gameObject.SetActive(true);
        BigTankSkillObj.SetActive(false);
        ShowSkillObj(false);

        //重置对象常量
        FireObj.gameObject.SetActive(false);
        // Clears the nuclear, ammo-block, jump and shield states, so the normal speed and ammo
        // rules apply again.
        isNuclear = false;
        isCanAddAmmo = true;
        isJump = false;
        isSheid = false;
        SheidObj.GetComponent<SheidSkill>().Unuse();

        
        // Ammo and speed repeat Start's per-type values, and hp returns to MaxHp.
        if (playerTypep == PlayerType.N1)
        {
            bulletNum = 30;
            speed = 7;
            hp = MaxHp;
            HpSlider.value = hp / MaxHp;

        }
        else if(playerTypep == PlayerType.N2)
        {
            bulletNum = 60;
            speed = 7;
            hp = MaxHp;
            HpSlider.value = hp / MaxHp;
        }
        else if(playerTypep == PlayerType.N3)
        {
            bulletNum = 10;
            speed = 6;
            hp = MaxHp;
            HpSlider.value = hp / MaxHp;
        }
        else if(playerTypep == PlayerType.N4)
        {
            bulletNum = 100;
            speed = 5; 
            hp = MaxHp;
            HpSlider.value = hp / MaxHp;
        }
        else if(playerTypep == PlayerType.N5)
        {
            bulletNum = 8;
            speed = 4;
            hp = MaxHp;
            HpSlider.value = hp / MaxHp;
        }
        else if(playerTypep == PlayerType.N6)
        {
            bulletNum = 60;
            speed = 8;
            hp = MaxHp;
            HpSlider.value = hp / MaxHp;
        }

        // Red puts the models on layer 12, and any other camp on layer 13.
        if (playerCamp == PlayerCamp.Red)
        {
            ToggleMesh(12);
        }
        else
        {
            ToggleMesh(13);
        }

        AmmoCountShow(bulletNum);
        buseBigTank = false;
        //等待一会，动画
        StartCoroutine(WaitMove());
        
    }

    /// <summary>
    /// Control returns 3 s after Respawn starts this timer.
    /// </summary>
    IEnumerator WaitMove()
    {
        yield return new WaitForSeconds(3f);
        isCanController = true;
    }

    public void AddAmmo()
    {
        // Adds one bullet per call, up to the type's starting count. For example, N5 stops at 8.
        // After FireNuclear nothing is added until Respawn.
        if (this.isCanAddAmmo)
        {
            if (playerTypep == PlayerType.N1)
            {
                if (bulletNum >= 30)
                {
                    return;
                }
                AddAmmoReally();
            }
            else if (playerTypep == PlayerType.N2)
            {
                if (bulletNum >= 60)
                {
                    return;
                }
                AddAmmoReally();
            }
            else if (playerTypep == PlayerType.N3)
            {
                if (bulletNum >= 10)
                {
                    return;
                }
                AddAmmoReally();
            }
            else if (playerTypep == PlayerType.N4)
            {
                if (bulletNum >= 100)
                {
                    return;
                }
                AddAmmoReally();
            }
            else if (playerTypep == PlayerType.N5)
            {
                if (bulletNum >= 8)
                {
                    return;
                }
                AddAmmoReally();
            }
            else if (playerTypep == PlayerType.N6)
            {
                if (bulletNum >= 60)
                {
                    return;
                }
                AddAmmoReally();
            }
        }
       
    }

    private void AddAmmoReally()
    {
        bulletNum++;
        AmmoCountShow(bulletNum);
    }

    /// <summary>
    /// Sets the layer only on each listed object itself, not on its children.
    /// </summary>
    public void ToggleMesh(int layer)
    {
        foreach(var mesh in Meshs)
        {
            mesh.gameObject.layer = layer;
        }
    }

    /// <summary>
    /// Grows the view sphere by 20 on each axis, and SubSphere undoes one such call. The N5 aiming
    /// code sets the scale absolutely, which replaces these changes.
    /// </summary>
    public void AddSphere()
    {
        SphereObj.transform.localScale = SphereObj.transform.localScale + new Vector3(20, 20, 20);
    }

    public void SubSphere()
    {
        SphereObj.transform.localScale = SphereObj.transform.localScale - new Vector3(20, 20, 20);
    }

    /*------核弹发射控制-----*/
    /*------发射核弹：可移动的大球体，碰撞摧毁，降速，不可得子弹，无速度-----*/
    /*------可直接飞往友军位置--------*/
    public void FireNuclear()
    {
        //发射就关闭所有属性
        isNuclear = true;
        // Ammo is zeroed and refills are blocked until the next respawn.
        bulletNum = 0;
        // 3.5 is also the speed ResumeEffect restores while the nuclear state lasts.
        isCanAddAmmo = false;
        speed = 3.5f;
        //球体属于当前玩家
        nuclaerSphere.GetComponent<NuclearSphere>().FirePlayer = this.gameObject;
        //发送开火指定
        SendNuclear();
    }

    public void SendNuclear()
    {
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("Nuclear");
        NetMgr.connection.Send(proto);
    }

    public void NetNuclear()
    {
        // Shows the sphere. NetBeAttacked hides it again when this player dies.
        nuclaerSphere.gameObject.SetActive(true);
    }



    /*------减速光环------*/
    public void SnowEffect()
    {
        // In the nuclear state the slowdown is a flat 2. Otherwise each type drops to its own slow
        // speed, for example N1 from 7 to 3.
        if (isNuclear)
        {
            speed = 2;
            return;
        }

        if (playerTypep == PlayerType.N1)
        {
            speed = 3;
        }
        else if(playerTypep == PlayerType.N2)
        {
            speed = 3;
        }
        else if(playerTypep == PlayerType.N3)
        {
            speed = 2.5f;
        }
        else if(playerTypep == PlayerType.N4)
        {
            speed = 2;
        }
        else if(playerTypep == PlayerType.N5)
        {
            speed = 1.5f;
        }
        else if(playerTypep == PlayerType.N6)
        {
            speed = 2;
        }

        
    }

    public void ResumeEffect()
    {
        if (isNuclear)
        {
            speed = 3.5f;
            return;
        }

        // Restores the base speeds from Start, which replaces any AddSpeed boost that was active.
        if (playerTypep == PlayerType.N1)
        { 
             speed = 7;
        }
        else if(playerTypep == PlayerType.N2)
        {
             speed = 7;
        }
        else if(playerTypep == PlayerType.N3)
        {
            speed = 6;
        }
        else if(playerTypep == PlayerType.N4)
        {
            speed = 5;
        }
        else if(playerTypep == PlayerType.N5)
        {
            speed = 4;
        }
        else if(playerTypep == PlayerType.N6)
        {
            speed = 8;
        }
    }

}
