using UnityEngine;

/// <summary>
/// Turns its transform slowly round while enabled (the glow behind the spin-wheel button).
/// </summary>
public class RotatingBackground : MonoBehaviour
{
	/// <summary>
	/// Degrees a second, clockwise.
	/// </summary>
	public float speed = 30f;

	void Update()
	{
		transform.localEulerAngles += new Vector3(0f, 0f, -speed * Time.deltaTime);
	}
}
