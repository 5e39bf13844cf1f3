/*
 * A singleton bound to one scene: the component is placed in a scene, Instance finds it there and
 * it goes away with that scene (no DontDestroyOnLoad). Awake keeps the first instance and destroys
 * a later duplicate; OnDestroy clears the cached instance. Pause and quit call the same Save,
 * RefreshPause and AppIsQuiting hooks as WelrinorSingleton.
 */
using UnityEngine;

namespace Welrinor
{
	/// <summary>
	/// Welrinor singleton for one scene.
	/// </summary>
	public class WelrinorSingletonScene<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _instance;

		/// <summary>
		/// True while an instance lives in the loaded scenes.
		/// </summary>
		public static bool HasInstance
		{
			get
			{
				return Find() != null;
			}
		}

		/// <summary>
		/// The instance in the loaded scenes, or null when the scene has none.
		/// </summary>
		public static T Instance
		{
			get
			{
				return Find();
			}
		}

		private static T Find()
		{
			// A destroyed component compares equal to null, so a new scene's instance is looked up
			// again.
			if (_instance == null)
			{
				_instance = (T) FindObjectOfType(typeof(T));
			}
			return _instance;
		}

		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected void Awake()
		{
			if (_instance != null && _instance != this)
			{
				WelrinorLog.Warn(string.Concat(typeof(T), " [Welrinor.SingletonScene] Destroying double instance: ", gameObject.name));
				Destroy(gameObject);
				return;
			}
			_instance = this as T;
		}

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		protected virtual void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}

		/// <summary>
		/// Raises the application pause event.
		/// </summary>
		private void OnApplicationPause(bool value)
		{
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
		private void OnApplicationQuit()
		{
			AppIsQuiting();
			Save();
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
	}
}
