/*
 * Calls registered IUpdate jobs at their own intervals, on scaled or real time. Register returns
 * an id and DeRegister takes it back and returns null, so callers keep a single int? field. The
 * frame loop runs as a coroutine on the persistent WelrinorTween host, started by the first
 * Register; a job whose component has been destroyed is dropped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Welrinor
{
	/// <summary>
	/// Welrinor update manager.
	/// </summary>
	public static class WelrinorUpdateManager
	{
		private static readonly Dictionary<int, WelrinorUpdateItem> items = new Dictionary<int, WelrinorUpdateItem>();
		private static readonly List<int> dueIds = new List<int>();
		private static int nextId = 1;
		private static MonoBehaviour host;

		/// <summary>
		/// Registers a job that runs at once and then every updateInterval seconds; isRealtime
		/// counts unscaled time.
		/// </summary>
		/// <returns>The id to pass to DeRegister.</returns>
		public static int? Register(IUpdate toUpdate, float updateInterval, bool isRealtime)
		{
			if (toUpdate == null)
			{
				return null;
			}

			var item = new WelrinorUpdateItem();
			item.Initialize(toUpdate, updateInterval, isRealtime);
			int id = nextId++;
			items[id] = item;
			EnsureRunning();
			return id;
		}

		/// <summary>
		/// Removes the job with this id, if any.
		/// </summary>
		/// <returns>Always null, to clear the caller's id.</returns>
		public static int? DeRegister(int? id)
		{
			WelrinorUpdateItem item;
			if (id.HasValue && items.TryGetValue(id.Value, out item))
			{
				item.isActive = false;
				items.Remove(id.Value);
			}
			return null;
		}

		private static void EnsureRunning()
		{
			// The host is a destroyed object after it goes away, so the loop is started again.
			if (host == null)
			{
				host = WelrinorSingleton<WelrinorTween>.Instance;
				if (host != null)
				{
					host.StartCoroutine(Loop());
				}
			}
		}

		private static IEnumerator Loop()
		{
			while (true)
			{
				Tick();
				yield return null;
			}
		}

		private static void Tick()
		{
			// Jobs may register or deregister while they run, so the due ids are collected first.
			dueIds.Clear();
			foreach (var pair in items)
			{
				WelrinorUpdateItem item = pair.Value;
				float now = item.ignoreTimeScale ? Time.unscaledTime : Time.time;
				if (item.isActive && now - item.lastUpdateTime >= item.delay)
				{
					item.lastUpdateTime = now;
					dueIds.Add(pair.Key);
				}
			}

			foreach (int id in dueIds)
			{
				WelrinorUpdateItem item;
				if (!items.TryGetValue(id, out item) || !item.isActive)
				{
					continue;
				}

				var component = item.toUpdate as Object;
				if (!ReferenceEquals(component, null) && component == null)
				{
					items.Remove(id);
					continue;
				}

				try
				{
					item.toUpdate.WelrinorUpdate();
				}
				catch (System.Exception ex)
				{
					WelrinorLog.Exception(ex);
				}
			}
		}
	}
}
