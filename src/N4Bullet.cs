using UnityEngine;

/// <summary>
/// Trigger-based light projectile that expires after maxlife seconds. On entering any collider
/// other than its shooter, a bullet or a ViewRange object, it spawns the Expose effect with 3D
/// sound, damages an opposing-camp Player or enemy boss, and destroys itself. Exposion is a
/// separate public method that pushes rigidbodies around the bullet's current position.
/// </summary>
public class N4Bullet : MonoBehaviour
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
	/// Players take 10; bosses get 10 / 30, about 0.33.
	/// </summary>
	float DamageBullet = 10;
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
		// Contacts with the shooter, other bullets or ViewRange objects return early, so the
		// bullet survives them.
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
		// The target's own name is passed to SendHit, while the boss calls below pass the
		// shooter's name.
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
			// Boss damage needs the shooter's camp to be the opposite colour of the boss component
			// that was hit.
			if (blueboss && FirePlayer.GetComponent<Player>().playercontol == Player.PlayerContol.player && FirePlayer.GetComponent<Player>().playerCamp == Player.PlayerCamp.Red)
			{
				blueboss.SendKillBoss(FirePlayer.GetComponent<Player>().name, DamageBullet / 30);
			}


		}
		//销毁炮弹
		Destroy(this.gameObject);

	}

	public void Exposion()
	{
		// For ExposionForce 20 this gives a radius of 4 and a force of 20 / 2 * 100 = 1000 per
		// rigidbody, applied with falloff from pos.
		float maxDistance = this.ExposionForce / 5;
		Vector3 pos = transform.position;
		Collider[] cols = Physics.OverlapSphere(pos, maxDistance);

		foreach (Collider col in cols)
		{
			if (col.GetComponent<Rigidbody>())
			{
				col.GetComponent<Rigidbody>().AddExplosionForce(this.ExposionForce / 2 * 100, pos, maxDistance);
			}
		}
	}
}
