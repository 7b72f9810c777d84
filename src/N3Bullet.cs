using UnityEngine;

/// <summary>
/// Collision-based heavy projectile that expires after maxlife seconds. When it hits anything other
/// than its shooter, a bullet or a ViewRange object, it spawns the Expose effect with 3D sound and
/// damages an opposing-camp Player or enemy boss. It then pushes nearby rigidbodies through
/// Exposion and destroys itself. Because it relies on OnCollisionEnter, its collider must not be a
/// trigger, or Unity never calls the handler.
/// </summary>
public class N3Bullet : MonoBehaviour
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
	/// Players take the full 50; bosses get 50 / 30, about 1.67.
	/// </summary>
	float DamageBullet = 50;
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
		// Any object with a Player component counts here, whatever its tag. The shooter's Player
		// component decides both whether damage is sent and which camp is friendly.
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

		// Knock-back is applied at the impact point in addition to the damage above, before the
		// bullet is removed.
		Exposion();
		//销毁炮弹
		Destroy(this.gameObject);
	}

	public void Exposion()
	{
		// Radius and force both scale with ExposionForce. For ExposionForce 10 the sphere radius
		// is 2, and each rigidbody found gets a force of 10 / 2 * 100 = 500, fading with distance
		// out to that radius.
		float maxDistance = this.ExposionForce / 5;
		Vector3 pos = transform.position;
		Collider[] cols = Physics.OverlapSphere(pos, maxDistance);

		foreach (Collider col in cols)
		{
			// Colliders without a Rigidbody are returned by the overlap test but skipped.
			if (col.GetComponent<Rigidbody>())
			{
				col.GetComponent<Rigidbody>().AddExplosionForce(this.ExposionForce / 2 * 100, pos, maxDistance);
			}
		}
	}
}
