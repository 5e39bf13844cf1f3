/*
 * Switches the mask object between SoftMask and the standard Mask, so that exactly one is enabled.
 * Unless doNotTouchImage is set, the Image follows the Mask's state.
 */
using UnityEngine;
using UnityEngine.UI;


namespace SoftMasking.Samples
{
    public class SoftMaskToggler : MonoBehaviour
    {
        public GameObject mask;
        public bool doNotTouchImage = false;

        public void Toggle(bool enabled)
        {
            if (mask)
            {
                mask.GetComponent<SoftMask>().enabled = enabled;
                mask.GetComponent<Mask>().enabled = !enabled;

                if (!doNotTouchImage)
                    mask.GetComponent<Image>().enabled = !enabled;
            }
        }
    }
}
