/*
 * Game constants. Levels tells which kind of scene is active, by build index: 2 is the menu,
 * 3 the level map, 4 a level and 6 a Neverland level.
 */
using UnityEngine.SceneManagement;

namespace Welrinor
{
	/// <summary>
	/// Welrinor constants.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// Scene kinds by build index.
		/// </summary>
		public static class Levels
		{
			private const int MENU = 2;
			private const int MAP = 3;
			private const int GAME = 4;
			private const int NEVERLAND = 6;

			public static int MenuScene()
			{
				return MENU;
			}

			public static bool IsMenu()
			{
				return Active() == MENU;
			}

			public static bool IsMap()
			{
				return Active() == MAP;
			}

			/// <summary>
			/// True in a level, Neverland included.
			/// </summary>
			public static bool IsGame()
			{
				int index = Active();
				return index == GAME || index == NEVERLAND;
			}

			private static int Active()
			{
				return SceneManager.GetActiveScene().buildIndex;
			}
		}
	}
}
