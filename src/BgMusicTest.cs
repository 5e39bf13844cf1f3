/*
 * Debug overlay that draws three buttons at the right edge of the screen, asking BgMusicManager to
 * play the map clip, the InGame_1 clip or a win clip.
 */
using UnityEngine;
using Welrinor;

public class BgMusicTest : MonoBehaviour {
    void OnGUI()
    {
        // The offset starts 90 above mid-screen and each button adds a multiple of 90. On a
        // 1080-high screen the offset is 450, so the buttons sit at 540, 630 and 720.
        int offset = Screen.height/2;
        int height = 90;
        offset -= height;

        if (GUI.Button(new Rect(Screen.width - 100, offset + height, 80, 50), "Map"))
        {
            WelrinorSingletonSafe<BgMusicManager>.Instance.PlayMapClip();
        }
        if (GUI.Button(new Rect(Screen.width - 100, offset + 2 * height, 80, 50), "Game"))
        {
            WelrinorSingletonSafe<BgMusicManager>.Instance.PlayGameClip(WelrinorSingleton<ResourceLoader>.Instance.GetAudio("InGame_1", true));
        }
        if (GUI.Button(new Rect(Screen.width - 100, offset + 3 * height, 80, 50), "Win"))
        {
            WelrinorSingletonSafe<BgMusicManager>.Instance.PlayWinClip();
        }
    }
}
