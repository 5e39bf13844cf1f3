/*
 * Plays the combo, win and lose overlays. Combo shows at most once per 12 seconds, picks a
 * localized praise word and one random style index shared by the sprite, count colour and underlay
 * colour arrays, then closes the effect 2.8 seconds later. Win and GameOver show their effect for
 * a fixed time, hide it and then run the optional callback. All delays are tied to this object and
 * are cancelled in OnDestroy.
 */
using UnityEngine;
using Welrinor;
using System;
using GameAnalyticsSDK;
using ValbeNex;
using TMPro;
using UnityEngine.UI;
using Google2u;

public class TextEffects : MonoBehaviour
{
    public TextMeshProUGUI comboText;

    public TextMeshProUGUI comboCountText;

    [SerializeField]
    private GameObject winUIEffect;

    [SerializeField]
    private GameObject loseUIEffect;

    [SerializeField]
    private GameObject comboEffect;

    [SerializeField]
    private Image comboImage;

    [SerializeField]
    private Sprite[] comboSprites;

    [SerializeField]
    private Color[] comboCountColor;

    [SerializeField]
    private Color[] comboTextOutlineColor;

    private float prevSpeed;

    private DateTime lastCombo = DateTime.MinValue;

    public void Combo(int counter)
    {
        // Calls inside the window are dropped entirely: with combos at 0, 5 and 13 seconds, only
        // the first and last are shown.
        if (System.DateTime.Now.Subtract(this.lastCombo).TotalSeconds > 12)
        {
            this.comboCountText.text = counter.ToString();

            this.comboText.text = TextStrings.Get(WelrinorRandom.pickRandom(new Google2u.Localization.rowIds[]{Google2u.Localization.rowIds.ID_GOOD,
                    Google2u.Localization.rowIds.ID_CUTE,
                    Google2u.Localization.rowIds.ID_WONDERFUL,
                    Google2u.Localization.rowIds.ID_GREAT,
                    Google2u.Localization.rowIds.ID_AWESOME,
                    Google2u.Localization.rowIds.ID_LOVABLE}));
            this.lastCombo = System.DateTime.Now;
            // The same index reads comboCountColor and comboTextOutlineColor, so both need at
            // least as many entries as comboSprites.
            int randomIndex = UnityEngine.Random.Range(0, this.comboSprites.Length);
            this.comboImage.sprite = this.comboSprites[randomIndex];

            this.comboCountText.color = this.comboCountColor[randomIndex];

            this.comboText.fontMaterial.SetColor(ShaderUtilities.ID_UnderlayColor, this.comboTextOutlineColor[randomIndex]);
            this.comboText.UpdateMeshPadding();

            this.comboEffect.gameObject.SetActive(true);

            // Estimated time makes this delay run on unscaled time, so it still fires while
            // timeScale is 0; the Win and GameOver delays do not.
            LeanTween.delayedCall(this.gameObject, 2.8f, () =>
            {
                this.comboEffect.GetComponent<TweenMeNonUI>().CloseDisable();
            }).setUseEstimatedTime(true);


        }
    }

    public void GameOver(Action onCompletion = null)
    {
        this.loseUIEffect.SetActive(true);
        LeanTween.delayedCall(this.gameObject, 2f, () =>
        {
            this.loseUIEffect.SetActive(false);
            if (onCompletion != null)
            {
                onCompletion();
            }
        });
    }

    public void Win(Action onCompletion = null)
    {
        this.winUIEffect.SetActive(true);
        LeanTween.delayedCall(this.gameObject, 2.75f, () =>
        {
            this.winUIEffect.SetActive(false);
            if (onCompletion != null)
            {
                onCompletion();
            }
        });
    }

    void OnDestroy()
    {
        LeanTween.cancel(this.gameObject);
    }
}
