/*
 * Types out an array of strings one by one, growing each from empty to full length with a tween.
 * Each UpdateText call either completes the string that is still typing or advances the caller's
 * index, and it returns true once the index passes the last string.
 */
using UnityEngine;

namespace Welrinor
{
    internal class AnimatedText : MonoBehaviour
    {
        [SerializeField] private WelrinorText welrinorText;
        [SerializeField] private GameObject tapObj;

        /// <summary>
        /// Id of the typing tween while it runs; null means the current string is fully shown.
        /// </summary>
        private int? tweenId;
        private string[] txtArray;

        public void Initialize(string[] txtArray)
        {
            this.txtArray = txtArray;
            tweenId       = null;
        }

        public bool UpdateText(ref int txtIndex)
        {
            if (txtIndex == txtArray.Length)
            {
                return true;
            }

            if (tweenId != null)
            {
                LeanTween.cancel(tweenId.Value);
                tweenId = null;
                welrinorText.Set(txtArray[txtIndex]);
                // The index is not advanced here, so a tap during typing only completes the text.
                return txtIndex == txtArray.Length;
            }

            ++txtIndex;
            if (txtIndex < txtArray.Length)
            {
                string txt = txtArray[txtIndex];
                welrinorText.Set(string.Empty);
                // Typing takes 0.5 s plus a tenth of a second per character, capped at 2 s: 8
                // characters take 1.3 s and 30 take 2 s.
                TweenLength(txt, txt.Length, 0.5f + Mathf.Min(1.5f, txt.Length / 10f));
            }
            else
            {
                welrinorText.Set(string.Empty);
                welrinorText.Set(txtArray[Mathf.Min(txtIndex, txtArray.Length - 1)]);
            }

            return txtIndex == txtArray.Length;
        }


        private void TweenLength(string value, int to, float time)
        {
            int from = welrinorText.Get().Length;
            tweenId = LeanTween.value(gameObject, (len) =>
                                               {
                                                   var length = (int) len;
                                                   // The float is truncated to a prefix length, and
                                                   // zero is skipped, so the text stays empty until the
                                                   // first whole character appears.
                                                   if (length > 0 && length <= value.Length)
                                                   {
                                                       welrinorText.Set(value.Substring(0, length));
                                                   }
                                               },
                                      from, to, time).setOnComplete(() => { tweenId = null; }).id;
        }
    }
}
