/*
 * Plays the shared UI button sound once through the base manager's audio source.
 */
using UnityEngine;
using Welrinor;

public class ClickSound : MonoBehaviour
{
    public void PlaySound()
    {
        WelrinorSingletonSafe<BaseManager>.Instance.mySource.PlayOneShot(WelrinorSingletonSafe<BaseManager>.Instance.sfxUI.button);
    }
}
