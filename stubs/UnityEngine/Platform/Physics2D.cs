// Stand-in for Unity's 2D physics (no simulation): colliders answer point tests, Rigidbody2D keeps its mass and velocity.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		internal virtual bool Contains(Vector2 local) { return false; }
		internal bool OverlapPoint(Vector2 point) { return Contains(transform.InverseTransformPoint(point)); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		internal override bool Contains(Vector2 p) { return Mathf.Abs(p.x) <= size.x / 2f && Mathf.Abs(p.y) <= size.y / 2f; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		internal override bool Contains(Vector2 p) { return p.sqrMagnitude <= radius * radius; }
	}

	public class Rigidbody2D : Component
	{
		public float mass { get; set; } = 1f;
		public Vector2 velocity { get; set; }
		public void AddForce(Vector2 force) { }
	}

	public static class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point)
		{
			foreach (var c in Object.FindObjectsOfType<Collider2D>())
				if (c.isActiveAndEnabled && c.OverlapPoint(point)) return c;
			return null;
		}
	}
}
