/*
 * Fits one UI element to the active seasonal pack theme. Each flag picks which of visibility,
 * position, font material and text color SetTheme changes, and the chains map WELCOME and PREMIUM
 * to their own values and any other pack type to the christmas values.
 */
using Welrinor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PackThemeUIController : MonoBehaviour
{
    [SerializeField] private bool position;
    [SerializeField] private bool setActive;
    [SerializeField] private bool setFont;
    [SerializeField] private bool setFontColor;
    [SerializeField] private SeasonalPackManager.PackType uiTheme;
    [SerializeField] private Vector2 pos_welcome;
    [SerializeField] private Vector2 pos_premimum;
    [SerializeField] private Vector2 pos_christmas;
    [SerializeField] private TextMeshProUGUI textElement;
    [SerializeField] private Material welcomeFont;
    [SerializeField] private Material premiumFont;
    [SerializeField] private Material christmasFont;
    [SerializeField] private Color welcomeTextColor;
    [SerializeField] private Color premiumTextColor;
    [SerializeField] private Color christmasTextColor;


    private void Awake()
    {

}

public void SetTheme(SeasonalPackManager.PackType theme)
    {
        if (setActive)
            this.gameObject.SetActive(uiTheme == theme);

        if (position)
            GetComponent<RectTransform>().anchoredPosition = theme == SeasonalPackManager.PackType.WELCOME ? pos_welcome : theme == SeasonalPackManager.PackType.PREMIUM ? pos_premimum : pos_christmas;

        if (setFont)
        {
            textElement.fontSharedMaterial = theme == SeasonalPackManager.PackType.WELCOME ? welcomeFont : theme == SeasonalPackManager.PackType.PREMIUM ? premiumFont : christmasFont;
            // Recomputes the mesh padding after the material changes, because a different font
            // material can need different padding.
            textElement.UpdateMeshPadding();
        }
            


        if (setFontColor)
            textElement.color = theme == SeasonalPackManager.PackType.WELCOME ? welcomeTextColor : theme == SeasonalPackManager.PackType.PREMIUM ? premiumTextColor : christmasTextColor;

    }
}
