/*
 * Controls a tank locally and mirrors remote copies. FixedUpdate refreshes the ammo warning and
 * the fire cooldown, then PlayerCtrl updates the power and wait sliders, moves and turns the
 * Rigidbody from the input axes, and sends the position over NetMgr at most every 0.2 s.
 * Fire-button callbacks charge m_CurrentLaunchForce through Firing and launch a shot through
 * FireUp, or automatically at full charge; each shot spends one of 120 bullets. NetForceInfo and
 * NetUpdate move a remote copy toward received poses, NetShooting replays a shot, and
 * NetBeAttacked handles damage, death and the killer's icon.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class SinglePlayer : MonoBehaviour
{
    private ParticleSystem[] particles;

    private Rigidbody rigi;

    public float m_MinLaunchForce = 15f;          // The force given to the shell if the fire button is not held.
    public float m_MaxLaunchForce = 30f;          // The force given to the shell if the fire button is held for the max charge time.
    public float m_MaxChargeTime = 0.75f;           // How long the shell can charge for before it is fired at max force. 
    string m_FireButton = "Fire";                // The input axis that is used for launching shells.

    float m_CurrentLaunchForce;                 // The force that will be given to the shell when the fire button is released.
    /// <summary>
    /// Force added per second of charging, set once in Start: (30 - 15) / 0.75 = 20 per second.
    /// </summary>
    float m_ChargeSpeed;                        // How fast the launch force increases, based on the max charge time.

    public float speed = 5f;
    /// <summary>
    /// Minimum seconds between shots. It gates the m_Fired reset, the wait slider and auto-fire;
    /// AddFireTime lowers it to 0.2.
    /// </summary>
    float FireBetween = 0.8f;

    private float MaxHp = 100f;
    public float hp = 100f;

    int bulletNum;
    public Text Info;
    public Text AmmoInfo;
    public Transform FirePos;   // The position where the bullet is created.

    private bool bSkill;
    private AudioSource audioMar;   // Reference to the audio source used to play shot clip.

    float LastFireTimer = 0f;
    public GameObject destoryEffect;

    /// <summary>
    /// float.MinValue keeps the kill icon hidden until DrawKill stamps the time.
    /// </summary>
    private float killTime = float.MinValue;


    public Texture kill;
    public Slider HpSlider;
    public Slider PowerSlider;
    public Slider WaitSlider;



    /// <summary>
    /// lpos and lRot hold the last received remote pose; fPos and fRot hold the target pose that
    /// NetUpdate lerps toward.
    /// </summary>
    Vector3 lpos;
    Vector3 lRot;

    Vector3 fPos;
    Vector3 fRot;


    [HideInInspector] public Text nameText;

    GameObject bullet;

    /// <summary>
    /// Stays true from a shot until FireBetween has passed; while it is set, Firing does not charge
    /// and FireUp does not fire.
    /// </summary>
    bool m_Fired = false;
    GameObject JumpObj;

    private void Awake()
    {
        // Requires a child at UI/Name with a Text component; Find returns null when that path is
        // absent.
        nameText = transform.Find("UI/Name").GetComponent<Text>();

    }

    void Start()
    {
        ShowSkillObj(false);
        FireObj.gameObject.SetActive(false);
        bulletNum = 120;
        AmmoCountShow(bulletNum);

        bullet = Resources.Load("Player/Bullet") as GameObject;
        audioMar = FirePos.GetComponent<AudioSource>();

        // Scene objects named Fire and Jump, each with an EasyButton, must exist; their
        // receiverGameObject is pointed at this tank.
        GameObject.Find("Fire").GetComponent<EasyButton>().receiverGameObject = gameObject;

        JumpObj = GameObject.Find("Jump");
        JumpObj.GetComponent<EasyButton>().receiverGameObject = gameObject;
        WaitSlider.value = 1f;

        // Computed only here, so changing the force range or the charge time later does not change
        // the charge rate.
        this.m_ChargeSpeed = (this.m_MaxLaunchForce - this.m_MinLaunchForce) / this.m_MaxChargeTime;
        rigi = GetComponent<Rigidbody>();

    }

    void FixedUpdate()
    {
        if (bulletNum <= 0)
        {
            Info.text = "子弹告急!";
        }
        else
        {
            Info.text = string.Empty;
        }
        // Clears the fired flag once FireBetween has passed since the last shot, which allows
        // charging and FireUp again.
        if (Time.time - LastFireTimer >= FireBetween)
        {
            m_Fired = false;
        }

        PlayerCtrl();

    }

    void AmmoCountShow(int bulletTemp)
    {
        AmmoInfo.text = bulletTemp.ToString();
    }



    /// <summary>
    /// Spends one bullet and flashes FireObj with a random 0 to 45 degree spin. It then plays the
    /// shot clip, spawns the bullet at FirePos with velocity FirePos forward times the charged
    /// force, resets the charge and starts the 0.3 s flash timer.
    /// </summary>
    private void Fire()
    {
        if (bulletNum <= 0)
        {
            return;
        }
        m_Fired = true;
        FireObj.gameObject.SetActive(true);
        FireObj.gameObject.transform.Rotate(transform.up * UnityEngine.Random.Range(0f, 45f));
        // Math.Max keeps the count from going below zero.
        bulletNum = System.Math.Max(bulletNum - 1, 0);
        AmmoCountShow(bulletNum);


        AudioClip clip = Resources.Load<AudioClip>("Audio/Player/Shooting");
        if (clip != null)
        {
            audioMar.clip = clip;
            audioMar.Play();
        }

        GameObject bullObjTemp = GameObject.Instantiate(bullet, FirePos.position, FirePos.rotation);

        _Bullet bulletComp = bullObjTemp.GetComponent<_Bullet>();
        if (bulletComp != null)
        {
            bulletComp.FirePlayer = gameObject;
            // Example: with a full charge of 30, the bullet leaves at 30 units per second along
            // FirePos forward.
            bulletComp.rigi.velocity = FirePos.transform.forward * m_CurrentLaunchForce;
        }

        LastFireTimer = Time.time;

        // Resetting the charge here makes every shot start charging again from the minimum force.
        this.m_CurrentLaunchForce = this.m_MinLaunchForce;

        StartCoroutine(HideFire());

    }

    IEnumerator HideFire()

    {
        yield return new WaitForSeconds(0.3f);
        FireObj.gameObject.SetActive(false);
    }
    void PlayerCtrl()
    {
        ShowPowerSlider();

        this.Move();
        this.Turn();

        // lastUpdateTime starts at float.MinValue, so the first PlayerCtrl call sends a position
        // at once; after that it sends at most one every 0.2 s.
        if (Time.time - lastUpdateTime > 0.2f)
        {
            SendPositonInfo();
            lastUpdateTime = Time.time;
        }

    }

    private void ShowPowerSlider()
    {
        // Reset to the minimum on every physics step; Firing writes the charged value whenever it
        // runs.
        PowerSlider.value = m_MinLaunchForce;

        // Shows the remaining cooldown clamped to 0..1; with FireBetween 0.8 and 0.3 s since the
        // last shot it shows 0.5.
        WaitSlider.value = Mathf.Clamp(FireBetween - (Time.time - LastFireTimer), 0f, 1f);
        if (Time.time - LastFireTimer < FireBetween)
        {
            return;
        }
        m_Fired = false;


        // If the max force has been exceeded and the shell hasn't yet been launched...
        if (this.m_CurrentLaunchForce >= this.m_MaxLaunchForce && !m_Fired)
        {
            // ... use the max force and launch the shell.
            this.m_CurrentLaunchForce = this.m_MaxLaunchForce;
            this.Fire();
        }
    }

    private void Move()
    {
        // Moves only along the tank's forward; the Horizontal axis is used by Turn instead.
        Vector3 movement = transform.forward * Input.GetAxis("Vertical") * speed * Time.deltaTime;
        rigi.MovePosition(rigi.position + movement);
    }

    private void Turn()
    {
        // Turns at up to 120 degrees per second around Y, applied on top of the current rotation.
        float turn = Input.GetAxis("Horizontal") * 120f * Time.deltaTime;

        Quaternion turnrotation = Quaternion.Euler(0f, turn, 0f);

        rigi.MoveRotation(rigi.rotation * turnrotation);
    }



    public void FireDown()
    {
        ShowPowerSlider();

    }

    public void FireUp()
    {
        if (!m_Fired)
        {
            this.Fire();

        }
    }

    /// <summary>
    /// Each call adds m_ChargeSpeed times Time.deltaTime. At 20 per second, holding for 0.75 s
    /// raises the force from 15 to 30, and the next ShowPowerSlider call after the cooldown then
    /// fires automatically.
    /// </summary>
    public void Firing()
    {

        if (!m_Fired)
        {
            m_CurrentLaunchForce += m_ChargeSpeed * Time.deltaTime;
            PowerSlider.value = m_CurrentLaunchForce;
        }


    }
    #region 接受攻击
    /// <summary>
    /// 被攻击
    /// </summary>
    /// <param name="att"></param>
    public bool NetBeAttacked(float att, GameObject attTank)
    {

        // Returns true when the tank is dead, either already or from this hit, and false when it
        // survives; a dead tank takes no further damage.
        if (hp <= 0)
        {
            return true;
        }

        if (hp > 0)
        {

            // Example: hp 30 and att 40 leave hp at -10, and the slider is set from -10 / 100,
            // which leads into the death branch below.
            hp -= att;
            HpSlider.value = hp / MaxHp;
        }

        if (hp <= 0)
        {
            HpSlider.value = hp / MaxHp;
            Instantiate(destoryEffect, transform.position, transform.rotation);
            if (attTank != null)
            {
                // The kill icon is triggered through the attacker's Player component; an attacker
                // without one gets no icon.
                Player killer = attTank.GetComponent<Player>();
                if (killer != null)
                {
                    killer.DrawKill();

                }
            }
            // Deactivation runs OnDisable, which unsubscribes the joystick handlers and stops the
            // particles; the object is then queued in MultiBattle.instance.NeedDestoryPlayer.
            gameObject.SetActive(false);

            MultiBattle.instance.NeedDestoryPlayer.Add(gameObject);
            return true;

        }
        return false;
    }

    public void DrawKill()
    {
        killTime = Time.time;
    }
    private void OnGUI()
    {
        DrawKillUI();
    }
    #endregion


    public void DrawKillUI()
    {
        // Shows the kill texture for one second after DrawKill, centered horizontally and 35
        // pixels from the top.
        if (Time.time - killTime < 1f)
        {
            Rect myRect = new Rect((Screen.width / 2) - (kill.width / 2), 35,
                                    kill.width, kill.height);
            GUI.DrawTexture(myRect, kill);
        }
    }

    #region
    public void SendPositonInfo()
    {
        // Message layout: the name UpdateUnitInfo, then position x, y, z and Euler angles x, y, z
        // as six floats, in this order.
        ProtocoByte protocol = new ProtocoByte();
        protocol.AddString("UpdateUnitInfo");

        Vector3 pos = transform.position;
        Vector3 rot = transform.eulerAngles;

        protocol.AddFloat(pos.x);
        protocol.AddFloat(pos.y);
        protocol.AddFloat(pos.z);

        protocol.AddFloat(rot.x);
        protocol.AddFloat(rot.y);
        protocol.AddFloat(rot.z);

        NetMgr.connection.Send(protocol);
    }

    public void SendShooting(Transform bullet, float force, float isLeft)
    {
        // Layout after the name Shooting: bullet position, bullet Euler angles, force, a 1 or 0
        // flag from bSkill, and isLeft, which makes nine floats in this order.
        ProtocoByte protocol = new ProtocoByte();
        protocol.AddString("Shooting");


        Vector3 pos = bullet.position;
        Vector3 rot = bullet.eulerAngles;

        protocol.AddFloat(pos.x);
        protocol.AddFloat(pos.y);
        protocol.AddFloat(pos.z);

        protocol.AddFloat(rot.x);
        protocol.AddFloat(rot.y);
        protocol.AddFloat(rot.z);
        protocol.AddFloat(force);

        if (bSkill)
        {
            protocol.AddFloat(1);
        }
        else
        {
            protocol.AddFloat(0);
        }

        protocol.AddFloat(isLeft);

        NetMgr.connection.Send(protocol);
    }

    public void NetForceInfo(Vector3 npos, Vector3 nrot)
    {

        //在这段时间之内求出插值
        fPos = lpos + (npos - lpos) * 2;
        fRot = lRot + (nrot - lRot) * 2;

        // The target is extrapolated to twice the step from the last pose, so a last x of 0 and a
        // new x of 1 give a target x of 2. When more than 0.01 s has passed since the previous
        // receive, the target is the received pose itself.
        if (Time.time - lastRecTime > 0.01f)
        {
            fPos = npos;
            fRot = nrot;


        }
        // delta, the time between receives, becomes NetUpdate's Lerp factor; because lastRecTime
        // starts at float.MinValue, the first delta is huge.
        delta = Time.time - lastRecTime;
        this.lpos = npos;
        this.lRot = nrot;

        lastRecTime = Time.time;
    }

    public void Inint()
    {

        // Seeds the last and target poses with the current transform, so extrapolation starts from
        // where the tank stands; FreezeAll stops physics from moving the body.
        lpos = transform.position;
        lRot = transform.eulerAngles;
        fPos = transform.position;
        fRot = transform.eulerAngles;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
    }
    float lastUpdateTime = float.MinValue;
    float delta = 1f;
    private float lastRecTime = float.MinValue;
    private void NetUpdate()
    {
        Vector3 pos = transform.position;
        Vector3 rot = transform.eulerAngles;

        // Vector3.Lerp and Quaternion.Lerp clamp t to 0..1, so a delta of 1 or more snaps straight
        // to the target, while a delta of 0.05 moves 5 percent of the way on each call.
        if (delta > 0)
        {
            //转换的平滑
            transform.position = Vector3.Lerp(pos, fPos, delta);


            transform.rotation = Quaternion.Lerp(Quaternion.Euler(rot), Quaternion.Euler(fRot), delta);
        }
    }

    public void NetShooting(Vector3 pos, Vector3 rot, float force, float isSkill1, float isLeft)
    {
        // Replays a remote shot: the bullet spawns at this tank's own FirePos with the received
        // force as its speed, the flash hides after 0.3 s as in Fire, and no ammo is spent.
        FireObj.gameObject.SetActive(true);

        AudioClip clip = Resources.Load<AudioClip>("Audio/Player/Shooting");
        if (clip != null)
        {
            audioMar.clip = clip;
            audioMar.Play();
        }



        GameObject bullObjTemp = null;

        bullObjTemp = GameObject.Instantiate(bullet, FirePos.position, FirePos.rotation);

        _Bullet debugBullet = bullObjTemp.GetComponent<_Bullet>();
        if (debugBullet != null)
        {
            debugBullet.FirePlayer = gameObject;

            debugBullet.rigi.velocity = FirePos.transform.forward * force;
        }
        StartCoroutine(HideFire());
    }

    public void SendHit(string id, float damage)
    {
        // Message layout: the name Hit, the target id string, then the damage as one float.
        ProtocoByte protocol = new ProtocoByte();
        protocol.AddString("Hit");
        protocol.AddString(id);
        protocol.AddFloat(damage);
        NetMgr.connection.Send(protocol);
    }


    #endregion

    void OnEnable()
    {
        // Each enable starts the charge and the power slider from the minimum force.
        this.m_CurrentLaunchForce = this.m_MinLaunchForce;
        this.PowerSlider.value = m_MinLaunchForce;



        // Subscribed on enable; OnDisable and OnDestroy remove the handlers so a hidden or
        // destroyed tank is no longer called.
        EasyJoystick.On_JoystickMove += OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd += OnJoystickMoveEnd;

        particles = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem temp in particles)
        {
            temp.Play();
        }
    }

    void OnDisable()
    {
        EasyJoystick.On_JoystickMove -= OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= OnJoystickMoveEnd;
        particles = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem temp in particles)
        {
            temp.Stop();
        }
    }

    void OnDestroy()
    {
        EasyJoystick.On_JoystickMove -= OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= OnJoystickMoveEnd;
    }

    void OnJoystickMoveEnd(MovingJoystick move)
    {
        if (move.joystickName == "MoveButton")
        {

        }
    }

    void OnJoystickMove(MovingJoystick move)
    {
        if (move.joystickName != "MoveButton")
        {
            return;
        }
        float joyPositionX = move.joystickAxis.x;

        float joyPositionY = move.joystickAxis.y;

        // Example: a stick axis of x 1, y 0 turns the tank toward world +X and moves it forward at
        // speed units per second; a centered stick does nothing.
        if (joyPositionX != 0 || joyPositionY != 0)
        {
            transform.LookAt(new Vector3(transform.position.x + joyPositionX, transform.position.y, transform.position.z + joyPositionY));

            transform.Translate(Vector3.forward * Time.deltaTime * speed);

        }
    }

    public void Jump()
    {
        // Turns off the Jump button for 1.5 s; WaitJumpDown turns it back on.
        JumpObj.gameObject.GetComponent<EasyButton>().isActivated = false;
        StartCoroutine(WaitJumpDown());
    }

    IEnumerator WaitJumpDown()
    {
        yield return new WaitForSeconds(1.5f);
        JumpObj.gameObject.GetComponent<EasyButton>().isActivated = true;
    }
    public GameObject FireObj;
    public GameObject PlaneObj;

    void ShowSkillObj(bool sitch)
    {
        // PlaneObj shows while a speed or fire-rate boost is active; both Resum methods hide it.
        PlaneObj.gameObject.SetActive(sitch);
    }
    public void AddSpeed()
    {
        ShowSkillObj(true);
        // Raises speed from 5 to 10; ResumSpeed sets it back to 5, not to whatever value came
        // before.
        speed = 10f;
    }
    public void ResumSpeed()
    {
        ShowSkillObj(false);
        speed = 5f;
    }

    public void AddFireTime()
    {
        ShowSkillObj(true);
        // Cuts the shot interval from 0.8 to 0.2 s, which also shortens the wait slider's range.
        this.FireBetween = 0.2f;
    }
    public void ResumFireTime()
    {
        ShowSkillObj(false);
        this.FireBetween = 0.8f;
    }
}
