/*
 * Counts down from the seconds given to StartTimer. Each frame it shows the whole seconds left and
 * puts the fraction of the current second into fillImage. When time runs out it deactivates itself
 * and calls the callback once; Stop halts the countdown without calling it.
 */
using Welrinor;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CountdownTimer : MonoBehaviour
{
    public Image fillImage;
    public TextMeshProUGUI timeText;
    float totalTime;
    System.Action onComplete;
    bool isCountdownActive;

    float timeStart;

    public void Stop()
    {
        isCountdownActive = false;
    }
    public void StartTimer(float totalTime, System.Action onComplete = null)
    {
        this.totalTime = totalTime;
        this.onComplete = onComplete;
        gameObject.SetActive(true);
        isCountdownActive = true;
        timeStart = Time.time;
    }

    void Update()
    {
        if (isCountdownActive)
        {
            float timeVal = totalTime - (Time.time - timeStart);
            int intTime = (int)timeVal;
            // With 4.3 s left the text shows 4 and the fill is 0.3. An exact whole second such as
            // 4.0 shows a full fill instead of an empty one.
            float fill = timeVal - intTime;
            if (fill == 0 && intTime > 0)
                fill = 1;
            timeText.text = intTime.getNumberString();

            if (fillImage != null)
            {
                fillImage.fillAmount = fill;
            }
            if (timeVal <= 0)
            {
                Timeout();
            }
        }
    }

    void Timeout()
    {
        isCountdownActive = false;
        gameObject.SetActive(false);
        if (onComplete != null) onComplete();
    }
}
