/*
 * Builds one LanguageButton per language from two localization header rows, once only, and shows
 * or hides the list with a PlaneTweener.
 */
using UnityEngine;
using Welrinor;
using GUIAnimator;
using Google2u;

public class LanguageUIContent : MonoBehaviour {

	public LanguageButton buttonPrefab;
    public Transform parent;

    [SerializeField]
    private UnityEngine.UI.ScrollRect scrollRect;

    private PlaneTweener tweener;

    private bool isInited = false;

    /// <summary>
    /// Runs once. Column i of HEADER_VALUE gives the display name and column i of HEADER_CODE gives
    /// the code; columns with an empty code are skipped. A code listed in TextStrings.RTLLanguages
    /// turns on right-to-left text, and each button gets Close so that picking a language closes
    /// the list.
    /// </summary>
    public void Intiialize()
    {
        if (isInited)
            return;
        tweener = GetComponent<PlaneTweener>();

        LocalizationRow headerValue = Localization.Instance.GetRow(Localization.rowIds.HEADER_VALUE);
        LocalizationRow headerCode = Localization.Instance.GetRow(Localization.rowIds.HEADER_CODE);


        for (int i = 0; i < headerValue.Length; i++)
        {
            if (string.IsNullOrEmpty(headerCode.GetStringDataByIndex(i)))
                continue;
            LanguageButton go = Instantiate(buttonPrefab) as LanguageButton;
            string languageCode = headerCode.GetStringDataByIndex(i);
            bool isRTLCode = System.Array.Exists(TextStrings.RTLLanguages, x => x == languageCode);

            go.Set(headerValue.GetStringDataByIndex(i), languageCode, isRTLCode, Close);
            go.transform.SetParent(parent, false);
            go.gameObject.SetActive(true);

        }
        // The template stays hidden, so only the clones show.
        buttonPrefab.gameObject.SetActive(false);

        isInited = true;
    }

    public void Show()
    {
        // Scrolling stays off while the show tween runs; StopMovement then drops any velocity
        // gathered in the meantime.
        scrollRect.enabled = false;
        Intiialize();

        tweener.Show(() =>
            {
                scrollRect.enabled = true;
                scrollRect.StopMovement();
            });
    }

    public void Close()
    {
        Intiialize();
        tweener.Close(() => tweener.gameObject.SetActive(false));
    }

}
