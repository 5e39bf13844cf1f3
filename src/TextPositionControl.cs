/*
 * Puts a top margin on its WelrinorText while the language code is "AR" and clears it otherwise,
 * applying this again on every text change.
 */
using UnityEngine;

[RequireComponent(typeof(WelrinorText))]
public class TextPositionControl : MonoBehaviour
{
    private WelrinorText welrinorText;
    [SerializeField] private float margin_top = -28;
    private void Awake()
    {
        Check();
        OnTextChanged();
        // Removing the handler before adding it means it is registered at most once.
        welrinorText.OnTextChanged -= OnTextChanged;
        welrinorText.OnTextChanged += OnTextChanged;
    }

    private void OnEnable()
    {
        Check();
    }
    private void Check()
    {
        if (welrinorText == null)
        {
            welrinorText = GetComponent<WelrinorText>();
        }
    }
    private void OnDestroy()
    {
        if (welrinorText != null)
        {
            welrinorText.OnTextChanged -= OnTextChanged;
        }
    }

    private void OnTextChanged()
    {
        if (welrinorText != null)
        {
            // The second component is margin_top, -28 by default, and every other component stays
            // 0.
            welrinorText.SetMargin(TextStrings.Instance.LanguageCode.Equals("AR") ? new Vector4(0, margin_top, 0, 0) : Vector4.zero);
        }
    }
}
