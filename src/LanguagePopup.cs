/*
 * Creates the language list on the first Show by loading the "LanguageUIContent" prefab from
 * Resources under this object, then reuses it.
 */
using UnityEngine;
using Welrinor;
using GUIAnimator;

public class LanguagePopup : WelrinorSingletonSafe<LanguagePopup>
{
    private LanguageUIContent content;

    string resourceName = "LanguageUIContent";

    public void Show()
    {
            if (content == null)
            {
                WelrinorLog.Info("Initiating Language UI");
                GameObject go = Instantiate(Resources.Load(resourceName)) as GameObject;
                go.name = resourceName;
                go.transform.SetParent(transform, false);
                content = go.GetComponent<LanguageUIContent>();
            }
            content.Show();
    }
    
    /// <summary>
    /// Does nothing if Show was never called.
    /// </summary>
    public void Close()
    {
        if (content != null)
        {
            content.Close();
        }
    }

}
