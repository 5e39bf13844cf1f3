/*
 * Creates the rating dialog from Resources on the first Prompt, parents it under this object and
 * shows it. Later prompts reuse that instance.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public class RateDialog : WelrinorSingletonSafe<RateDialog>
{
    RateDialogUI content;

    void Start()
    {
        // content is assigned only in Prompt, so this hides it only if Prompt ran before Start.
        if (content != null && content.gameObject != null)
        {
            content.gameObject.SetActive(false);
        }
    }

    public void Prompt()
    {
        if (content == null)
        {
            GameObject rateDialogPrefab = Instantiate(Resources.Load("RateDialogUI") as GameObject);
            rateDialogPrefab.transform.SetParent(transform, false);
            content = rateDialogPrefab.GetComponent<RateDialogUI>();
            // The new instance is deactivated right after setup and activated again just below.
            rateDialogPrefab.SetActive(false);
        }

        if (content != null && content.gameObject != null)
        {
            content.gameObject.SetActive(true);
        }
    }
}
