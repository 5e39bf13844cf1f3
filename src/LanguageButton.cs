/*
 * One entry in the language list. Set fills both text labels, applies right-to-left handling,
 * stores the language code and a close callback, and shows the selected or normal look depending
 * on whether the code matches the current TextStrings language. Clicking reinitializes TextStrings
 * with that code and then runs the callback.
 */
using UnityEngine;
using Welrinor;
using UnityEngine.UI;

public class LanguageButton : WelrinorButtonInteractable
{
    public WelrinorText displayText;
    public WelrinorText selectedText;

    public string value; 
    
    [SerializeField]
    private GameObject selectedtBtnText;
    [SerializeField]
    private GameObject normalBtnText;

    private System.Action onClose;
    
    [SerializeField]
    private Sprite btnNormalSprite;
    [SerializeField]
    private Sprite btnSelectedSprite;

    private Image btnImage;
    private bool isSet = false;
    
    /// <summary>
    /// Must run before the button is used, because it caches the Image that SetSelection writes to.
    /// </summary>
    public void Set(string displayText, string value, bool isRTLCode, System.Action onClose = null)
    {
        this.displayText.SetForcedRTL(isRTLCode);
        selectedText.SetForcedRTL(isRTLCode);
        selectedText.allowRTL = isRTLCode;
        this.displayText.allowRTL = isRTLCode;

        btnImage = GetComponent<Image>();
         this.displayText.Set(displayText);
         selectedText.Set(displayText);
         this.value = value;
         this.onClose = onClose;

        SetSelection(value == TextStrings.Instance.LanguageCode);      
        isSet =true;
     }

    void OnEnable()
    {
        base.OnEnable();
        // Guarded because btnImage and value are set only in Set; this refreshes the highlight
        // when the list is shown again after a language change.
        if (isSet)
            SetSelection(value == TextStrings.Instance.LanguageCode);
    }

    protected override void OnClick()
    {
        base.OnClick();
        TextStrings.Instance.Initialize(value);
        if(onClose != null)
        onClose.Invoke();
    }

    void SetSelection(bool value)
    {
        selectedtBtnText.SetActive(value);
        normalBtnText.SetActive(!value);
        btnImage.sprite = value ? btnSelectedSprite : btnNormalSprite;
    }
}
