/*
 * On enable, copies the main camera's local Y onto this transform and keeps its own X and Z.
 */
using UnityEngine;

public class SetPosToCamera : MonoBehaviour
{
    private void OnEnable()
    {
        FollowY(Camera.main.transform);
    }

	private void FollowY (Transform dest)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, dest.localPosition.y, transform.localPosition.z);
	}
}
