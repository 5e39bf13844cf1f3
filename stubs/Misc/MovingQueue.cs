// Stand-in for MovingQueue (asset of unknown owner): moves its transform to each queued target in turn over the given time.
using System.Collections.Generic;
using UnityEngine;

public class MovingQueue : MonoBehaviour
{
	struct Move { public Vector3 to; public float time; public bool local; }
	readonly Queue<Move> queue = new Queue<Move>();
	bool running;
	Move current;
	Vector3 from;
	float passed;

	public void moveTo(Vector3 position, float time) { queue.Enqueue(new Move { to = position, time = time }); }
	public void moveToLocal(Vector3 position, float time) { queue.Enqueue(new Move { to = position, time = time, local = true }); }

	void Update()
	{
		if (!running)
		{
			if (queue.Count == 0) return;
			current = queue.Dequeue();
			from = current.local ? transform.localPosition : transform.position;
			passed = 0f;
			running = true;
		}
		passed += Time.deltaTime;
		float t = current.time > 0f ? Mathf.Clamp01(passed / current.time) : 1f;
		var p = Vector3.Lerp(from, current.to, t);
		if (current.local) transform.localPosition = p; else transform.position = p;
		if (t >= 1f) running = false;
	}
}
