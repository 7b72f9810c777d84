/*
 * Toggles a set of shield objects. Use shows every entry in objs and spins this transform at 120
 * degrees per second around Y; Unuse hides them and stops the spin. Start begins in the hidden
 * state.
 */
using UnityEngine;

public class SheidSkill : MonoBehaviour {

    bool use = false;
    public GameObject[] objs;

	// Use this for initialization
	public void Start () {

        Unuse();


    }
	
	// Update is called once per frame
	void Update () {
        if (use)
        {
            transform.Rotate(Vector3.up*120 * Time.deltaTime);
        }
    }

    public void Use()
    {
        use = true;
        foreach (var item in objs)
        {
            item.gameObject.SetActive(true);
        }
    }

    public void Unuse()
    {
        use = false;
        foreach (var item in objs)
        {
            item.gameObject.SetActive(false);
        }
    }
}
