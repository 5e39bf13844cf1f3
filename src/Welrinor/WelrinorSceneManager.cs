/*
 * Loads scenes for the game and remembers where it came from: PreSceneIndex is the build index
 * that was active before the last LoadSceneAsync, CurrSceneIndex the one it loaded. Map worlds
 * are added on top of the active scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Welrinor
{
	/// <summary>
	/// Welrinor scene manager.
	/// </summary>
	public static class WelrinorSceneManager
	{
		/// <summary>
		/// Build index active before the last LoadSceneAsync; -1 before the first.
		/// </summary>
		public static int PreSceneIndex { get; private set; } = -1;

		/// <summary>
		/// Build index of the last LoadSceneAsync; -1 before the first.
		/// </summary>
		public static int CurrSceneIndex { get; private set; } = -1;

		/// <summary>
		/// Replaces the loaded scenes with the scene at buildIndex.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(int buildIndex)
		{
			PreSceneIndex = SceneManager.GetActiveScene().buildIndex;
			CurrSceneIndex = buildIndex;
			return SceneManager.LoadSceneAsync(buildIndex);
		}

		/// <summary>
		/// Adds the named scene to the loaded ones.
		/// </summary>
		public static AsyncOperation LoadSceneAsyncAdditive(string sceneName)
		{
			return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
		}
	}
}
