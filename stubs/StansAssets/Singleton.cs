// Stand-in for Stan's Assets SA.Common.Pattern.Singleton<T>: a self-creating MonoBehaviour singleton kept across scenes; also the SA namespaces the game names in `using` lines only.
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		public static bool HasInstance => instance != null;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<T>();
					if (instance == null)
					{
						instance = new GameObject(typeof(T).Name).AddComponent<T>();
						DontDestroyOnLoad(instance.gameObject);
					}
				}
				return instance;
			}
		}
	}
}

namespace SA { internal static class NamespacePlaceholder { } }
namespace SA.Common.Models { internal static class NamespacePlaceholder { } }
namespace SA.iOS.GameKit { internal static class NamespacePlaceholder { } }
namespace SA.Android.GMS.SignIn { internal static class NamespacePlaceholder { } }
