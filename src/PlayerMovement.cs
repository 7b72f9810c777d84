/*
 * Drives a keyboard-and-mouse controlled unit: each frame it reads the input axes to translate the
 * unit, and while the left mouse button is held it fires bullets no faster than FireTime allows.
 * BeAttack lowers curHp. On death it spawns the destroy effect as a child and switches control to
 * none, which stops both input and the GUI. It also tells a player-controlled killer to show its
 * kill icon for one second, through killDraw and Draw.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public enum CtrlPlayer
    {
        none,
        player,
        computer,
    }
    public float speed = 10f;

    private Transform tran;

    public Texture2D KillImage ;

    /// <summary>
    /// float.MinValue keeps Time.time minus this value far above one second, so no kill icon shows
    /// before the first kill.
    /// </summary>
    public float killUStartTime = float.MinValue;

    public GameObject destory;

    public GameObject bullet;
    public GameObject FirePos;
    public float FireTime = 0.5f;
    public float lastFiretime = 0f;
    private float Hp = 100f;
    public float curHp = 100f;

    /// <summary>
    /// Only the player value enables input handling and the kill icon; BeAttack switches it to none
    /// on death.
    /// </summary>
    public CtrlPlayer ctrlayer = CtrlPlayer.player;

    // Use this for initialization
    void Start()
    {
        tran = GetComponent<Transform>();
    }

    void OnGUI()
    {
        if (ctrlayer != CtrlPlayer.player)
        {
            return;
        }
        else
        {
            Draw();
        }
    }

    
    /// <summary>
    /// 召唤杀手图标
    /// </summary>
    private void Draw()
    {
        // Shows the icon for one second after killDraw, centered horizontally and 30 pixels from
        // the top; a 128-pixel-wide texture on a 1920-wide screen gets x = 960 - 64 = 896.
        if (Time.time - killUStartTime < 1f)
        {
            Rect myRect = new Rect((Screen.width / 2) - (KillImage.width / 2), 30,
                                    KillImage.width, KillImage.height);
            GUI.DrawTexture(myRect, KillImage);
        }
    }

    // Update is called once per frame
    void Update()
    {
        PlayerCtral();
    }

    /// <summary>
    /// 玩家控制
    /// </summary>
    private void PlayerCtral()
    {
        if (ctrlayer == CtrlPlayer.player)
        {

            float horizontal = Input.GetAxis("Horizontal");
            float vertical = Input.GetAxis("Vertical");
            // Translate works in local space, so Vertical moves the unit along its own forward and
            // Horizontal along its own right.
            tran.Translate(Vector3.forward * vertical * speed * Time.deltaTime);
            tran.Translate(Vector3.right * horizontal * speed * Time.deltaTime);

            if (Input.GetMouseButton(0))
            {
                Shoting();
            }


        }
    }

    /// <summary>
    /// 射击
    /// </summary>
    private void Shoting()
    {
        // Example: with FireTime 0.5, a shot at 2.0 s blocks every call until 2.5 s.
        if (Time.time - lastFiretime < FireTime)
        {
            return;
        }
        if (bullet == null)
        {
            return;
        }
        //创建子弹
        GameObject bulletObj = Instantiate(bullet, FirePos.transform.position, FirePos.transform.rotation);
        _Bullet bullet1 = bulletObj.GetComponent<_Bullet>();
        bullet1.FirePlayer = gameObject;
        // Stamped only after a bullet is spawned, so a missing bullet prefab never starts the
        // cooldown.
        lastFiretime = Time.time;
    }

    /// <summary>
    /// 被攻击
    /// </summary>
    public void BeAttack(float damage, GameObject firePlayer)
    {
        // A dead unit ignores further hits, so the death effect and the kill notice happen only
        // once.
        if (curHp <= 0f)
        {
            return;
        }
        if (curHp > 0f)
        {
            curHp -= damage;
        }

        if (curHp <= 0f)
        {

            GameObject destoryObj = Instantiate(destory);

            // Parenting with worldPositionStays false and then zeroing the local position pins the
            // effect to the dead unit's origin.
            destoryObj.transform.SetParent(transform, false);

            destoryObj.transform.localPosition = Vector3.zero;

            ctrlayer = CtrlPlayer.none;

            if (firePlayer != null)
            {
                PlayerMovement killer = firePlayer.GetComponent<PlayerMovement>();
                if (killer != null)
                {
                    if (killer.ctrlayer == CtrlPlayer.player)
                    { 
                        killer.killDraw();
                    }
                }
            }
        }
    }
    /// <summary>
    /// 击杀连杀
    /// </summary>
    public void killDraw()
    {

        killUStartTime = Time.time;
    }
}
