using UnityEngine;

public class RotateSelf : MonoBehaviour {
    public float RoateSpeed;
    public bool isTransform;
	/// <summary>
	/// Time.deltaTime inside FixedUpdate gives the fixed step, so RoateSpeed is in degrees per
	/// second.
	/// </summary>
	void FixedUpdate () {
        // isTransform picks the object's own up vector, and otherwise the axis is Vector3.up.
        if (isTransform)
        {
			this.transform.Rotate(this.transform.up * RoateSpeed * Time.deltaTime);
        }else
        {
            transform.Rotate(Vector3.up * RoateSpeed * Time.deltaTime);

        }
	}
}
