using UnityEngine;

/// <summary>
/// Keeps an array of fire positions, friePos, and a Bullet prefab.
/// </summary>
public class ShotGun : MonoBehaviour {

    public Transform[] friePos;

    public GameObject Bullet;

	// Use this for initialization
	void Start () {
	
	}


    public void Fire()
    {

    }
}
