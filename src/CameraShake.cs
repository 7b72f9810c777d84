using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes its camera for a moment around where it stands, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float Duration = 0.3f;
    public float Strength = 0.2f;

    public void ShakeCamera()
    {
        StartCoroutine(Shake());
    }

    IEnumerator Shake()
    {
        Vector3 start = transform.localPosition;
        float end = Time.time + Duration;
        while (Time.time < end)
        {
            transform.localPosition = start + new Vector3(Random.Range(-Strength, Strength), Random.Range(-Strength, Strength), 0);
            yield return null;
        }
        transform.localPosition = start;
    }
}
