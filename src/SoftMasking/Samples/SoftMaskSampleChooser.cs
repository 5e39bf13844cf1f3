/*
 * Keeps a dropdown of sample scene names matched to the active scene and loads whichever scene the
 * user picks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace SoftMasking.Samples
{
    public class SoftMaskSampleChooser : MonoBehaviour
    {
        public Dropdown dropdown;

        public Text fallbackLabel;


        public void Start()
        {
            string activeSceneName = SceneManager.GetActiveScene().name;

            // The current scene is selected before the listener is added, so this does not reload
            // it. FindIndex gives -1 when no option matches.
            dropdown.value = dropdown.options.FindIndex(x => x.text == activeSceneName);
            dropdown.onValueChanged.AddListener(Choose);
        }

        public void Choose(int sampleIndex)
        {
            string sceneName = dropdown.options[sampleIndex].text;

            SceneManager.LoadScene(sceneName);
        }
    }
}
