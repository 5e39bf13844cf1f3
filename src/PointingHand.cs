/*
 * After waiting for the end of two frames, puts the hand on a circle around center, at angle
 * degrees measured counterclockwise from +x, and turns its up axis toward center; for example,
 * angle 90 with radius 2 places it 2 units above center, pointing down.
 */
using UnityEngine;
using System.Collections;

public class PointingHand : MonoBehaviour {

    [SerializeField]
    Transform center;

    public void Set(float angle, float radius)
    {
        StartCoroutine(_Set(angle, radius));
    }

    IEnumerator _Set(float angle, float radius)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        float radianA = Mathf.Deg2Rad * angle;
        float xnew = center.position.x + (radius * Mathf.Cos(radianA));
        float ynew = center.position.y + (radius * Mathf.Sin(radianA));

        transform.position = new Vector3(xnew, ynew, transform.position.z);
        transform.up = (center.position - transform.position).normalized;
    }
}
