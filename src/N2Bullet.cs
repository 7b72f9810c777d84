/*
 * Trigger-driven projectile. It removes itself after maxlife seconds. On its first qualifying
 * trigger contact it spawns the Expose effect with a 3D one-shot sound, damages an opposing-camp
 * Player or the enemy boss, and then destroys itself. Damage is only sent when the shooter's
 * Player component has playercontol equal to Player.PlayerContol.player.
 */
using UnityEngine;

public class N2Bullet : MonoBehaviour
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
	/// Players take the full value; bosses receive DamageBullet / 30, which is float division, so
	/// 15 gives 0.5.
	/// </summary>
	float DamageBullet = 15;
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
		// Contacts with the shooter, other bullets or ViewRange-tagged objects are ignored and the
		// bullet keeps flying; every other contact uses it up.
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
		// Besides having a Player component, the target must also be tagged Player. FirePlayer
		// must be assigned and carry a Player component before any hit, since its component is
		// read without a null check.
		if (col.gameObject.tag == "Player" && player != null && FirePlayer.GetComponent<Player>().playercontol == Player.PlayerContol.player)
		{
			if (FirePlayer.GetComponent<Player>().playerCamp != player.playerCamp)
			{
				player.SendHit(player.name, DamageBullet);
			}
		}
		if (col.gameObject.tag == "Boss")
		{
			RedBoss redboss = col.gameObject.GetComponent<RedBoss>();
			// A red boss is only hurt by a Blue-camp shooter, and below, a blue boss only by a
			// Red-camp shooter.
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
