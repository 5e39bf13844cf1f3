/*
 * Gives the level backgrounds and music by name. This build has no asset bundles, so both come
 * from Resources (blank placeholders where no file exists).
 */
using UnityEngine;

namespace Welrinor
{
	/// <summary>
	/// Welrinor asset bundle manager.
	/// </summary>
	public class WelrinorAssetBundleManager : WelrinorSingleton<WelrinorAssetBundleManager>
	{
		public Sprite GetGameBg(string bgName)
		{
			return Resources.Load<Sprite>(bgName);
		}

		public AudioClip GetGameMusic(string clipName)
		{
			return Resources.Load<AudioClip>(clipName);
		}
	}
}
