/*
 * Generic base that turns a MonoBehaviour into one persistent, lazily created instance per type T.
 * Instance returns the cached object first, then searches loaded scenes, and only then builds a
 * new GameObject marked DontDestroyOnLoad; Awake keeps the first instance and destroys any later
 * duplicate. A static flag per T is set on quit, after which Instance returns null and HasInstance
 * false, so teardown code does not recreate objects. Subclasses hook in through Save on pause and
 * quit, RefreshPause on resume, and AppIsQuiting.
 */
using UnityEngine;

namespace Welrinor
{
	// Template singleton part below:
	//
	// This Welrinor.Singleton class can be inherited by any other class to instantly convert it into a persistent singleton.
	// This is a generic derivation template.
	// This derivation is pretty safe bet and will ensure one-to-one creation of object, doesn't need to be initialized before hand or anything, it will setup its
	// own instance whenever accessed. Guaranteed safe for use, only act as singleton template.

	/// <summary>
	/// Welrinor singleton.
	/// </summary>
	public class WelrinorSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		/// <summary>
		/// my instance.
		/// </summary>
		private static T _instance;
		/// <summary>
		/// Static fields in a generic class are per closed type, so each T has its own lock,
		/// instance and quit flag.
		/// </summary>
		private static object _lock = new object();
		/// <summary>
		/// Gets a value indicating whether this <see cref="Welrinor.Singleton`1"/> has instance.
		/// </summary>
		/// <value><c>true</c> if has instance; otherwise, <c>false</c>.</value>
		public static bool HasInstance
		{
			get
			{
				if (applicationIsQuitting)
				{
					WelrinorLog.Dbg(string.Concat(typeof(T), " [Welrinor.Singleton] is already destroyed. Returning false in hasinstance."));
					return false;
				}

				// Unity's overloaded equality makes a destroyed component compare equal to null
				// here.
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

				if (applicationIsQuitting)
				{
					WelrinorLog.Error(string.Concat(typeof(T), " [Welrinor.Singleton] is already destroyed. Returning null. Please check HasInstance first before accessing instance in destructor."));
					return null;
				}

				lock (_lock)
				{
					// Checked again inside the lock because another caller may have filled the
					// cache between the first test and taking the lock.
					if (_instance == null)
					{
						// A component already placed in a scene is preferred over creating a new
						// one.
						_instance = (T) FindObjectOfType(typeof(T));
					}

					if (_instance == null)
					{
						if (!applicationIsQuitting)
						{
							var go = new GameObject();
							// AddComponent runs Awake at once, which also assigns _instance to
							// this same component.
							_instance = go.AddComponent< T >();
							go.name = typeof(T).ToString() + " [Welrinor.Singleton]";
							WelrinorLog.Dbg(string.Concat(typeof(T), " [Welrinor.Singleton] instance created."));
							DontDestroyOnLoad(go);
						}
					}

				}

				return _instance;
			}
		}
		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected void Awake()
		{
			// A second copy, such as one in a reloaded scene, destroys its whole GameObject and
			// returns before it can be marked DontDestroyOnLoad.
			if (_instance && _instance != this)
			{
				WelrinorLog.Dbg(string.Concat(typeof(T), " [Welrinor.Singleton] Destroying double instance: ", gameObject.name));
				Destroy(gameObject);
				return;
			}

			_instance = this as T;

			// DontDestroyOnLoad only works on root objects, hence the warning with the full path
			// when this object has a parent.
			if (gameObject.transform.parent != null)
			{
				WelrinorLog.Warn(" I am singleton with parent: " + WelrinorStringLib.GetPath(transform));
			}
			DontDestroyOnLoad(gameObject);


		}

		/// <summary>
		/// Determines whether this instance is me.
		/// </summary>
		/// <returns><c>true</c> if this instance is me; otherwise, <c>false</c>.</returns>
		protected bool IsMe()
		{
			return _instance == this;
		}
		/// <summary>
		/// Raises the application pause event.
		/// </summary>
		/// <param name="value">If set to <c>true</c> value.</param>
		public void OnApplicationPause(bool value)
		{
			// True means the app is going to the background, so settings are saved; false means it
			// has resumed.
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
			// Guards against running the quit steps twice; AppIsQuiting runs before the flag is
			// set, so it can still reach Instance, while Save runs after.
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
