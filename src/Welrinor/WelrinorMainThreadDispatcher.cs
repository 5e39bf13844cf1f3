/*
 * Runs work handed over from other threads (such as SDK task callbacks) on the main thread: Enqueue
 * may be called from any thread, and Update runs the queued actions in order. Create it on the main
 * thread (touch Instance at start-up) before a worker thread needs it.
 */
using System;
using System.Collections.Generic;

namespace Welrinor
{
	/// <summary>
	/// Welrinor main thread dispatcher.
	/// </summary>
	public class WelrinorMainThreadDispatcher : WelrinorSingleton<WelrinorMainThreadDispatcher>
	{
		private readonly Queue<Action> queue = new Queue<Action>();

		/// <summary>
		/// Queues the action for the next Update.
		/// </summary>
		public void Enqueue(Action action)
		{
			if (action == null)
			{
				return;
			}
			lock (queue)
			{
				queue.Enqueue(action);
			}
		}

		private void Update()
		{
			while (true)
			{
				Action action;
				lock (queue)
				{
					if (queue.Count == 0)
					{
						return;
					}
					action = queue.Dequeue();
				}

				try
				{
					action();
				}
				catch (Exception ex)
				{
					WelrinorLog.Exception(ex, this);
				}
			}
		}
	}
}
