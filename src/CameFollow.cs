/*
 * Camera that chases a target at a fixed world offset. SetTarget measures that offset from the
 * target's "CameFollowPos" child. Follow then restores the offset and aims at the target, and
 * CameraManager calls it every physics step. Follow needs SetTarget first, since target starts
 * unset.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class CameFollow : MonoBehaviour
{
   private Transform target;
   private Transform m_transsform;
   private Vector3 distance;
   public Camera camera;

   void Awake()
   {
     camera = this.GetComponent<Camera>();
   }

   public void Start()
   {

     // On Android the post-processing component on this object is switched off.
     if (Application.platform == RuntimePlatform.Android)
     {

       this.GetComponent<PostProcessingBehaviour>().enabled = false;
    }
    

  }

  public void Follow()
  {
    // The offset is in world space, so the camera does not circle round as the target turns. It
    // only re-aims through LookAt.
    this.transform.position = target.position + distance;
    this.transform.LookAt(target.transform);
  }

  public void SetTarget(GameObject player)
  {
    // Switches to a perspective view with a 50-degree field of view before measuring.
    camera.orthographic = false;
    camera.fieldOfView = 50;
    m_transsform = transform;
    target = player.transform;
    // The target must have a child named "CameFollowPos". Snapping to it and then unparenting
    // records that child's world offset, which Follow keeps.
    this.transform.parent = target.Find("CameFollowPos").transform;
    this.transform.localPosition = new Vector3(0, 0, 0);
    this.transform.localRotation = Quaternion.Euler(0, 0, 0);
    distance = this.transform.position - target.position;
    this.transform.parent = null;
  }

  public void UnSetTarget()
  {

    this.GetComponent<Camera>().orthographic = false;

    transform.parent = null;
  }

  public void SetCullMask(int layer)
  {
    // Shows every layer except the one given. For example, layer 12 gives the mask ~4096, which
    // hides only layer 12.
    camera.cullingMask = ~(1 << layer);

  }

}
