/*
 * Makes a CanvasGroup invisible while it is viewed in the editor outside play mode, and fully
 * visible in play mode or in a build; disabling the component sets alpha back to 1.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(CanvasGroup))]
public class HideInEditor : MonoBehaviour {
    CanvasGroup cg;

    void Awake()
    {
        cg = GetComponent<CanvasGroup>();
    }

    void OnEnable () {
        cg.alpha = IsShow() ? 1 : 0;
	}

    void OnDisable()
    {
        cg.alpha = 1;
    }

    bool IsShow()
    {
        return Application.isPlaying || !Application.isEditor;
    }
}
