/*
 * Shows the countdown to one timed bonus event. Every frame Update calls Refresh to reread the
 * event's next fire time and delay from TimelyEventsManager. While time remains, it fills the
 * image by the fraction already elapsed and prints the time left. Once the fire time passes, it
 * switches once to a ready state: the image fills fully, and it either activates the animated
 * objects or prints "Ready". A coroutine that runs at end of frame removes destroyed entries from
 * the animated list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Welrinor;

[System.Obsolete("Not using")]
public class BonusFillUI : MonoBehaviour
{
    public bool CheckForDestroyedObjects = true;

    public TimelyEventsManager.BonusEvents bonusEvent;
    public Image image;
    public Text text;
    public Button interactiveButton;
    public List<GameObject> animatedObjToActivate = null;

    System.DateTime fireTime;
    /// <summary>
    /// Makes the ready branch run only once per countdown. It is cleared again on any frame where
    /// time remains.
    /// </summary>
    bool bonusReady;
    float totalSeconds;
    void OnEnable()
    {
        Refresh();
    }

    void Start()
    {
        if (CheckForDestroyedObjects)
            StartCoroutine(CheckNullListCoroutine());
    }

    /// <summary>
    /// Waits until the end of the frame, then drops entries that compare equal to null; with
    /// Unity's equality this includes destroyed objects. An emptied list becomes null, so Update
    /// then takes the plain "Ready" text path.
    /// </summary>
    System.Collections.IEnumerator CheckNullListCoroutine()
    {
        yield return new WaitForEndOfFrame();
        if (animatedObjToActivate != null)
        {
            animatedObjToActivate.RemoveAll(item => item == null);
            if (animatedObjToActivate.Count == 0)
                animatedObjToActivate = null;
        }
    }

    public void Refresh()
    {
        if (bonusEvent == TimelyEventsManager.BonusEvents.None)
        {
            WelrinorLog.Error(gameObject.name + " Only one event should be set.");
            this.enabled = false;
        }
        else
        {
            if (bonusEvent != TimelyEventsManager.BonusEvents.None)
            {
                fireTime = TimelyEventsManager.BonusEventInfo[(int)bonusEvent].nextTime;
                // The delay is multiplied by 60*60; for example, a value of 2 gives totalSeconds
                // 7200.
                totalSeconds = TimelyEventsManager.BonusEventInfo[(int)bonusEvent].refreshDelayInSeconds * 60f * 60f;
            }
            if(totalSeconds < 0)
            {
                WelrinorLog.Error(gameObject.name + " totalSeconds <= 0.");
                this.enabled = false;
                return;
            }
        }
    }

    void Update()
    {
        var diff = 0f;
        Refresh();
        if (bonusEvent != TimelyEventsManager.BonusEvents.None)
            diff = (float)fireTime.Subtract(UnbiasedTime.Instance.UtcNow()).TotalSeconds;
        if (diff > 0)
        {
            bonusReady = false;
            if (image != null)
                image.fillAmount = 1 - (diff / totalSeconds);


            if (animatedObjToActivate != null)
            {
                foreach (var item in animatedObjToActivate)
                {
                    if (item != null)
                        item.SetActive(false);
                    else
                    {
                        StartCoroutine(CheckNullListCoroutine());
                        bonusReady = true;
                    }
                }
            }

            if (text != null)
                text.text = new System.TimeSpan(0, 0, (int)diff).ToWelrinorString();

        }
        else if (!bonusReady)
        {
            bonusReady = true;
            if (image != null)
                image.fillAmount = 1;
            if (animatedObjToActivate != null)
            {
				if (text != null)
					text.text = string.Empty;

                foreach (var item in animatedObjToActivate)
                {
                    if (item != null)
                        item.SetActive(true);
                    else
                    {
                        StartCoroutine(CheckNullListCoroutine());
                        bonusReady = false;
                    }
                }
                
            }
            else
            {
                if (text != null)
                    text.text = "Ready";
            }
        }
    }

}
