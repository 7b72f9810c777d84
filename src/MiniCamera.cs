using UnityEngine;

public class MiniCamera : MonoBehaviour {
				
	private Camera came;
	// Use this for initialization
	void Start () {
		came =  GetComponent<Camera>();
		float v = (float)Screen.width / Screen.height;
		// Width and height both use the aspect ratio: 1920x1080 gives about 1.78 for each.
		came.rect = new Rect(0,0,v,v);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
