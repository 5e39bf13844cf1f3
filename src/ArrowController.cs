using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The aim guide in front of the cannon: a path from the cannon along the aimed direction that
/// bounces off the side walls, as long as Length. The Arrow boost makes it longer once per level.
/// </summary>
public class ArrowController : MonoBehaviour
{
	public const float NORMAL_LENGTH = 3f;
	public const float LONG_LENGTH = 7f;

	public float Length = NORMAL_LENGTH;

	/// <summary>
	/// Corners of the guide: the start, each wall bounce and the end.
	/// </summary>
	public readonly List<Vector3> Points = new List<Vector3>();

	public bool CanIncreaseLength()
	{
		return Length < LONG_LENGTH;
	}

	public void IncreaseLength()
	{
		Length = LONG_LENGTH;
	}

	/// <summary>
	/// Shows the guide from origin along direction, reflected at the walls, stopping at the top wall.
	/// </summary>
	public void Aim(Vector3 origin, Vector3 direction)
	{
		gameObject.SetActive(true);
		Points.Clear();
		Points.Add(origin);
		float radius = BubbleBoard.DIAMETER / 2f;
		float left = GameplayController.LeftWall + radius;
		float right = GameplayController.RightWall - radius;
		Vector3 pos = origin;
		Vector3 dir = new Vector3(direction.x, direction.y, 0f).normalized;
		float remaining = Length;
		while (remaining > 0f && dir.y > 0f)
		{
			float toWall = dir.x > 0f ? (right - pos.x) / dir.x : dir.x < 0f ? (left - pos.x) / dir.x : float.MaxValue;
			float toTop = (GameplayController.TopWall - radius - pos.y) / dir.y;
			float step = Mathf.Min(remaining, Mathf.Min(toWall, toTop));
			pos += dir * step;
			Points.Add(pos);
			remaining -= step;
			if (step == toWall)
			{
				dir.x = -dir.x;
			}
			else
			{
				break;
			}
		}
	}

	public void Hide()
	{
		Points.Clear();
		gameObject.SetActive(false);
	}
}
