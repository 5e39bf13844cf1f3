// Stand-in for Simple Waypoint System's splineMove (namespace SWS; no path data): keeps speed, direction and the moving/paused state.
using UnityEngine;

namespace SWS
{
	public class splineMove : MonoBehaviour
	{
		public float speed = 5f;
		public bool reverse;
		bool moving, paused;

		public void StartMove() { moving = true; paused = false; }
		public void Stop() { moving = false; paused = false; }
		public void Pause(float seconds = 0f) { if (moving) paused = true; }
		public void Resume() { paused = false; }
	}
}
