/*
 * A stricter singleton that never creates its object: Instance only looks for a component already
 * placed in a scene and logs an error if none is found. Awake keeps the first instance, destroys
 * later duplicates and marks it DontDestroyOnLoad only when it is a root object. Pause and quit
 * call the same Save, RefreshPause and AppIsQuiting hooks as WelrinorSingleton, guarded by a static
 * flag for each T.
 */
using UnityEngine;

namespace Welrinor
{
	// Another possible flavor of singleton, not pointing up any solution, just for
	// inspiration. Without using scene initializer
	// Has FindObjectOfType which is slow to call

	/// <summary>
	/// Welrinor singleton safe.
	/// </summary>
	public class WelrinorSingletonSafe<T> : MonoBehaviour where T : MonoBehaviour
	{
		/// <summary>
		/// My instance.
		/// </summary>
		private static T _instance;
		private static object _lock = new object();
		/// <summary>
		/// Gets a value indicating whether this <see cref="Welrinor.Singleton`1"/> has instance.
		/// </summary>
		/// <value><c>true</c> if has instance; otherwise, <c>false</c>.</value>
		public static bool HasInstance
		{
			get
			{
				// Unlike WelrinorSingleton, this ignores the quit flag.
				return _instance != null;
			}
		}
		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static T Instance
		{
			get
			{
				if (_instance != null)
				{
					return _instance;
				}

				lock (_lock)
				{
					// A null result is not cached, so while no instance exists every read repeats
					// the scene search.
					_instance = (T) FindObjectOfType(typeof(T));
				}

				// No error is logged during quit, but null is still returned to the caller.
				if (_instance == null && !applicationIsQuitting)
				{
					WelrinorLog.Error("[Singleton] Please initialized the instance of " + typeof(T) + " by dragging prefab in first scene. Child class must call base Awake, OnDestroy and onApplicationQuit");
				}


				return _instance;
			}
		}

		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected void Awake()
		{
			if (_instance && _instance != this)
			{
				WelrinorLog.Warn(string.Concat(typeof(T), " [Welrinor.Singleton] Destroying double instance."));
				Destroy(gameObject);
				return;
			}

			_instance = this as T;

			// A child object is left bound to its scene and is destroyed when that scene unloads.
			if (transform.parent == null)
			{
				DontDestroyOnLoad(gameObject);
			}
		}
		/// <summary>
		/// Raises the application pause event.
		/// </summary>
		/// <param name="value">If set to <c>true</c> value.</param>
		private void OnApplicationPause(bool value)
		{
			// Unity calls this message even though it is private; true saves and false refreshes
			// after resume.
			if (value)
			{
				Save();
			}
			else
			{
				RefreshPause();
			}
		}
		/// <summary>
		/// Raises the application quit event.
		/// </summary>
		public void OnApplicationQuit()
		{
			WelrinorLog.Dbg(string.Concat(typeof(T), " [Welrinor.Singleton] instance is OnApplicationQuit."));

			if (!applicationIsQuitting)
			{
				AppIsQuiting();
				applicationIsQuitting = true;
				Save();
			}
		}
		/// <summary>
		/// Apps the is quiting.
		/// </summary>
		protected virtual void AppIsQuiting()
		{
		}
		/// <summary>
		/// Save this instance.
		/// </summary>
		protected virtual void Save()
		{
		}
		/// <summary>
		/// Refreshs the pause.
		/// </summary>
		protected virtual void RefreshPause()
		{
		}
		/// <summary>
		/// Whether or not the app is quiting.
		/// </summary>
		private static bool applicationIsQuitting = false;
	}
}
