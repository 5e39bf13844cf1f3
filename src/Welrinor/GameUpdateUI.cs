/*
 * Runs a short tutorial popup: a tween brings it in, then each press of the next button advances
 * the typed text and drives the animator with the current index. When the text runs out, the
 * button shows an exit label and the popup tweens away and destroys itself.
 */
using UnityEngine;

namespace Welrinor
{
    public class GameUpdateUI : MonoBehaviour
    {
        [SerializeField] private PlaneTweener  tweenMe;
        [SerializeField] private WelrinorText       titleTxt;
        [SerializeField] private Animator      animCtrl;
        [SerializeField] private WelrinorButtonInteractable nextButton;
        [SerializeField] private AnimatedText animatedText;
        [SerializeField] private GameObject   speechBubble;

        /// <summary>
        /// Starts at -1 so the first advance lands on the first string; Initialize does not reset
        /// it.
        /// </summary>
        private int  txtIndex = -1;

        public void Initialize()
        {
            nextButton.gameObject.SetActive(false);
            var txtArray = new string[] { };
            nextButton.AddOnClick(UpdateInfo);

            txtArray = new[] {TextStrings.Get(Google2u.Localization.rowIds.ID_TUTORIAL_REBOUND_DESCRIPTION), TextStrings.Get(Google2u.Localization.rowIds.ID_TUTORIAL_REBOUND_TITLE), };
            
            animatedText.Initialize(txtArray);
        }

        public void Show()
        {
            Initialize();
            tweenMe.Show(() =>
            {
                nextButton.gameObject.SetActive(true);
                speechBubble.SetActive(true);
                UpdateInfo();
            });
        }

        public void Close()
        {
            tweenMe.Close(() => { Destroy(gameObject); });
        }

        public void UpdateInfo()
        {
            if (animatedText.UpdateText(ref txtIndex) == false)
            {
                // This also fires when a press only completes the typing, so the same index is
                // sent again.
                animCtrl.SetInteger("update", txtIndex);
                animCtrl.SetTrigger("change");
            }
            else
            {
                speechBubble.SetActive(false);
                nextButton.GetComponentInChildren<G2UText>().Set(TextStrings.Get(Google2u.Localization.rowIds.ID_EXIT));
                Close();
            }
        }
    }
}
