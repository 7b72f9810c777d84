using UnityEngine;

public class destroyMe : MonoBehaviour {

	private float timer= 0.0f;

	public float deathtimer= 10.0f;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Counts scaled time, so the object lives deathtimer seconds of game time, 10 by default.
        timer+= Time.deltaTime;

        if (timer >= deathtimer)
        {
            Destroy(gameObject);
        }
    }
}
