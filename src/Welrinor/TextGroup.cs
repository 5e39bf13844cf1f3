/*
 * Gives every text that shares a group name one common font size, the smallest best-fit size among
 * them. Each TextGroup registers its WelrinorText with the TextGroupGlobal singleton while
 * enabled. Text changes and resizes only set a flag, which the next WelrinorUpdate forwards to the
 * singleton as a queued refresh. The singleton's own Update then runs at most one refresh per
 * frame, however many texts asked for one.
 */
using System.Collections.Generic;
using UnityEngine;


using Welrinor;
using UnityEngine.TextCore.LowLevel;
using TMPro;

namespace Welrinor
{
    [RequireComponent(typeof(WelrinorText))]
    public class TextGroup : WelrinorUpdater
    {
        public string groupName = "Default";
        private WelrinorText welrinorText;
        private bool refreshPending;

        private void Awake()
        {
            welrinorText = GetComponent<WelrinorText>();
            SetUpdateConfig(0, true);
        }

        private void OnEnable()
        {
            base.OnEnable();
            // Removing before adding keeps a single subscription when the component is enabled
            // more than once.
            welrinorText.OnTextChanged -= TextChanged;
            welrinorText.OnTextChanged += TextChanged;

            if (!string.IsNullOrEmpty(groupName))
            {
                WelrinorSingleton<TextGroupGlobal>.Instance.Register(groupName, welrinorText);
            }
        }

        private void OnDisable()
        {
            base.OnDisable();

            welrinorText.OnTextChanged -= TextChanged;

            //To handle destruction order safely
            if (WelrinorSingleton<TextGroupGlobal>.HasInstance && !string.IsNullOrEmpty(groupName))
            {
                WelrinorSingleton<TextGroupGlobal>.Instance.DeRegister(groupName, welrinorText);
            }
        }

        private void OnRectTransformDimensionsChange()
        {
            Refresh();
        }

        void TextChanged()
        {
            Refresh();
        }

        void Refresh()
        {
            refreshPending = true;
        }

        protected override void WelrinorUpdate()
        {
            base.WelrinorUpdate();

            if (refreshPending)
            {
                refreshPending = false;

                // To handle destruction order safely
                if (WelrinorSingleton<TextGroupGlobal>.HasInstance && !string.IsNullOrEmpty(groupName))
                {
                    WelrinorSingleton<TextGroupGlobal>.Instance.QueueRefresh();
                }
            }
        }
    }

    public class TextGroupGlobal : WelrinorSingleton<TextGroupGlobal>
    {
        /// <summary>
        /// Maps each group name to its member texts; a group's list stays in place when it empties
        /// and is then skipped during refresh.
        /// </summary>
        private Dictionary<string, List<WelrinorText>> dict = new Dictionary<string, List<WelrinorText>>();

        private const int MAX_FONT_SIZE = 100;
        private bool refreshPending;

        public void DeRegister(string groupName, WelrinorText obj)
        {
            if (obj == null || string.IsNullOrEmpty(groupName))
            {
                WelrinorLog.Error($"DeRegister: Invalid groupname or obj: {groupName}" + obj);
                return;
            }

            // Unknown group names are ignored.
            if (dict.ContainsKey(groupName))
            {
                dict[groupName].Remove(obj);
                QueueRefresh();
            }
        }

        public void Register(string groupName, WelrinorText obj)
        { 
            if (obj == null || string.IsNullOrEmpty(groupName))
            {
                WelrinorLog.Error($"Register: Invalid groupname or obj: {groupName}" + obj);
                return;
            }

            if (dict.ContainsKey(groupName))
            {
                // Registering the same text twice in a group adds it only once.
                if (!dict[groupName].Contains(obj))
                {
                    dict[groupName].Add(obj);
                }
            }
            else
            {
                dict.Add(groupName, new List<WelrinorText>() { obj });
            }

            QueueRefresh();
        }

        public void QueueRefresh()
        {
            refreshPending = true;
        }

        void Refresh()
        {
            foreach (var item in dict)
            {
                List<WelrinorText> texts = item.Value;
                if (texts == null || texts.Count == 0)
                {
                    continue;
                }

                // Find minBestFitSize for this group
                int bestFitSize = MAX_FONT_SIZE;
                // Worked case: members fitting at 40, 32 and 0 give 32, since 0 is ignored; if no
                // member yields a size between 1 and 99, the group is left as it is.
                foreach (var text in texts)
                {
                    // Empty texts are skipped so that blank labels do not pull the group size
                    // down.
                    if (!string.IsNullOrEmpty(text.Get()))
                    {
                        // GetBestFitFontSize switches auto-sizing on just for the measurement, so
                        // this still works after an earlier refresh turned it off.
                        int size = text.GetBestFitFontSize();

                        if (size > 0 && size < bestFitSize)
                        {
                            bestFitSize = size;
                        }
                    }
                }

                // Set minBestFitSize for all texts of this group
                if (bestFitSize > 0 && bestFitSize < MAX_FONT_SIZE)
                {
                    foreach (var text in texts)
                    {
                        if (text != null)
                        {
                            // Auto-sizing is turned off first so that each text's own fit does not
                            // replace the shared fixed size.
                            text.SetBestFit(false);
                            text.SetFontSize(bestFitSize);
                        }
                    }
                }
            }
        }

        private void Update()
        {
            if (refreshPending)
            {
                Refresh();
                refreshPending = false;
            }
        }
    }
}
