/*
 * Shows an update popup that steps through items, pairing each step with an icon, a description
 * and a pointing hand aimed at a position. Start loads the texts and hides the object, so it must
 * run before Show. Show tweens the panel in, and the first step runs when that tween completes.
 * The next button advances the steps; on the last step the overlay button replaces it, calling the
 * caller's callback and closing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welrinor
{
    public class GameUpdateUIV2 : WelrinorSingletonSafe<GameUpdateUIV2>
    {
        [SerializeField] private TweenMe                  tweenMe;
        [SerializeField] private Image                    iconSprite;
        [SerializeField] private WelrinorText                  titleText;
        [SerializeField] private WelrinorText                  descriptionText;
        [SerializeField] private WelrinorText                  buttonText;
        [SerializeField] private GameObject               overlay;
        [SerializeField] private PointingHand             pointingHand;
        [SerializeField] private WelrinorButtonInteractable    nextButton;
        [SerializeField] private WelrinorButtonInteractable    overlayButton;

        private string[] infoTexts;
        private Sprite[] infoSprites;
        private Vector3[] infoPositions;

        private int currentInfoIndex;
        private int maxLength;

        private void Start()
        {
            titleText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_NEVERLAND_UPDATE_TITLE));

            infoTexts = new[]
                          {TextStrings.Get(Google2u.Localization.rowIds.ID_NEVERLAND_UNLOCK),};
            
            buttonText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_NEXT));
            
            nextButton.AddOnClick(UpdateInfoPanel);
            gameObject.SetActive(false);

        }

        public void Show(Sprite[] itemSprite, Vector3[] itemPositions, System.Action callback)
        {
            overlayButton.gameObject.SetActive(false);
            iconSprite.gameObject.SetActive(false);
            infoPositions = itemPositions;
            infoSprites = itemSprite;
            tweenMe.Show(() =>
            {
                currentInfoIndex = -1;
                iconSprite.gameObject.SetActive(true);
                UpdateInfoPanel();
            });

            overlayButton.AddOnClick(() =>
            {
                callback();
                Close();
            });

            // Steps run to the length of the longest of the three arrays, and shorter arrays
            // repeat their last entry through the Min clamps below. With one text and three
            // sprites and positions there are three steps, all showing the same text.
            maxLength = Mathf.Max(infoTexts.Length, infoPositions.Length, infoSprites.Length);
        }


        public void Close()
        {
            tweenMe.CloseDisable();
        }

        private void UpdateInfoPanel()
        {
            currentInfoIndex += 1;

            // Going past the last step closes the panel instead of indexing the arrays.
            if (currentInfoIndex >= maxLength)
            {
                Close();
                return;
            }

            UpdateHandPosition(infoPositions[Mathf.Min(currentInfoIndex, infoPositions.Length - 1)]);

            iconSprite.sprite = infoSprites[Mathf.Min(currentInfoIndex, infoSprites.Length - 1)];
            descriptionText.Set(infoTexts[Mathf.Min(currentInfoIndex, infoTexts.Length - 1)]);
            
            // On the last step the next button is hidden and disabled, which leaves the overlay
            // button as the only way on.
            if(currentInfoIndex == maxLength -1)
            {
                nextButton.gameObject.SetActive(false);
                buttonText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_PLAY));
                nextButton.enabled = false;
                nextButton.GetComponent<Button>().enabled = false;
                overlayButton.gameObject.SetActive(true);
            }
            else
            {
                buttonText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_NEXT));
            }
        }

        /// <summary>
        /// Aims the hand by the quadrant of the position around the world origin; a position on
        /// either axis keeps angle 0 and no mirroring.
        /// </summary>
        private void UpdateHandPosition(Vector3 position)
        {
            var angleOfRotation = 0f;
            var handScale = 1f;
            if (position.x > 0 && position.y > 0)
            {
                angleOfRotation = 225f;
            }
            else if (position.x < 0 && position.y > 0)
            {
                // For example, (-2, 3) lies upper left, giving 315 degrees with the hand mirrored
                // on x.
                angleOfRotation = 315f;
                handScale = -1f;
            }
            else if (position.x < 0 && position.y < 0)
            {
                angleOfRotation = 45f;
                handScale = -1f;
            }
            else if (position.x > 0 && position.y < 0)
            {
                angleOfRotation = 135f;
            }

            overlay.transform.position = new Vector3(position.x, position.y,0);
            
            pointingHand.Set(angleOfRotation, 1.3f);
            var scale = pointingHand.transform.localScale;
            // Mirroring multiplies the scale the hand has after Set rather than assigning a fixed
            // one.
            scale.x *= handScale;
            pointingHand.transform.localScale = scale;
        }
    }
}
