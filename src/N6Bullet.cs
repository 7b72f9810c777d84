using UnityEngine;

/// <summary>
/// Collision-based low-damage projectile that expires after maxlife seconds. When it hits anything
/// other than its shooter, a bullet or a ViewRange object, it spawns the Expose effect with 3D
/// sound, damages an opposing-camp Player or enemy boss, and destroys itself. OnCollisionEnter only
/// fires if the collider is not a trigger.
/// </summary>
public class N6Bullet : MonoBehaviour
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
	/// Players take 5; bosses get 5 / 30, about 0.17.
	/// </summary>
	float DamageBullet = 5;
	private void Awake()
	{
		this.rigi = GetComponent<Rigidbody>();
	}
	void Start()
	{
		Destroy(this.gameObject, maxlife);
	}

	void OnCollisionEnter(Collision col)
	{
		// Contacts with the shooter, bullets or ViewRange objects return early, before any effect
		// is spawned.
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
		// Any Player component qualifies regardless of tag, and FirePlayer must already be
		// assigned with a Player component.
		if (player != null && FirePlayer.GetComponent<Player>().playercontol == Player.PlayerContol.player)
		{
			if (FirePlayer.GetComponent<Player>().playerCamp != player.playerCamp)
			{
				player.SendHit(player.name, DamageBullet);
			}
		}
		if (col.gameObject.tag == "Boss")
		{
			RedBoss redboss = col.gameObject.GetComponent<RedBoss>();
			// Boss damage needs an opposite-camp shooter: Blue for a RedBoss, Red for a BlueBoss.
			if (redboss && FirePlayer.GetComponent<Player>().playercontol == Player.PlayerContol.player && FirePlayer.GetComponent<Player>().playerCamp == Player.PlayerCamp.Blue)
			{
				redboss.SendKillBoss(FirePlayer.GetComponent<Player>().name, DamageBullet / 30);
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
