using UnityEngine;

/// <summary>
/// Trigger-based standard projectile that expires after maxlife seconds. On entering any collider
/// other than its shooter, a bullet or a ViewRange object, it spawns the Expose effect with 3D
/// sound. It can then damage three kinds of target: a Player through SendHit, a PlayerMovement unit
/// through BeAttack, and a boss through SendKillBoss. After that it destroys itself.
/// </summary>
public class _Bullet : MonoBehaviour
{

	[HideInInspector]
	public GameObject FirePlayer;
	public GameObject Expose;
	public float maxlife;
	public AudioClip A_exposion;

	[HideInInspector]
	public float ExposionForce;

	[HideInInspector]
	public Rigidbody rigi;


	/// <summary>
	/// Players and units take 25; bosses get 25 / 30, about 0.83.
	/// </summary>
	float DamageBullet = 25;
	private void Awake()
	{
		this.rigi = GetComponent<Rigidbody>();
	}
	void Start()
	{
		Destroy(this.gameObject, maxlife);
	}

	void OnTriggerEnter(Collider col)
	{
		// Early return keeps the bullet alive when it touches its shooter, another bullet or a
		// ViewRange object.
		if (col.gameObject == FirePlayer || col.gameObject.tag == "Bullet" || col.gameObject.tag == "ViewRange")
		{
			return;
		}

		
		GameObject exposeGo = Instantiate(Expose, transform.position, transform.rotation);


		AudioSource audio = exposeGo.AddComponent<AudioSource>();
		audio.spatialBlend = 1.0f;
		audio.PlayOneShot(A_exposion);

		//调用接口 受伤

		Player player = col.gameObject.GetComponent<Player>();
		// This path needs the shooter's playercontol to be Player.PlayerContol.player and the
		// target to be in a different playerCamp.
		if (player != null && FirePlayer.GetComponent<Player>().playercontol == Player.PlayerContol.player)
		{
			if (FirePlayer.GetComponent<Player>().playerCamp != player.playerCamp )
			{
				player.SendHit(player.name, DamageBullet);
			}
		}
		// This second path is independent of the Player check. Camps are compared through
		// Battle.instance.IsSameCamp on the two GameObjects, and the shooter is passed to
		// BeAttack. An object carrying both components can be hit by both paths.
		PlayerMovement unit = col.gameObject.GetComponent<PlayerMovement>();
		if (unit != null && !Battle.instance.IsSameCamp(FirePlayer, unit.gameObject))
		{
			unit.BeAttack(DamageBullet, FirePlayer);
		}
		if (col.gameObject.tag=="Boss")
        {
			RedBoss redboss = col.gameObject.GetComponent<RedBoss>();
			// A Blue-camp shooter hurts a RedBoss; the next check lets a Red-camp shooter hurt a
			// BlueBoss.
			if (redboss && FirePlayer.GetComponent<Player>().playercontol == Player.PlayerContol.player && FirePlayer.GetComponent<Player>().playerCamp == Player.PlayerCamp.Blue)
            {
				redboss.SendKillBoss(FirePlayer.GetComponent<Player>().name, DamageBullet/30);
            }

			BlueBoss blueboss = col.gameObject.GetComponent<BlueBoss>();
			if (blueboss && FirePlayer.GetComponent<Player>().playercontol == Player.PlayerContol.player && FirePlayer.GetComponent<Player>().playerCamp == Player.PlayerCamp.Red)
			{
				blueboss.SendKillBoss(FirePlayer.GetComponent<Player>().name, DamageBullet / 30);
			}


		}


		//销毁炮弹
		Destroy(this.gameObject);
	}
}
