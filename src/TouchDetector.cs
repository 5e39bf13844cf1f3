/*
 * Detects a double tap once per frame: a first press stores its screen position and time, and a
 * second press within 0.2 seconds and 18 pixels sets the animation speed to 1.8.
 */
using UnityEngine;

public class TouchDetector : MonoBehaviour
{

    public static TouchDetector instance = null;


    #region DATA

    //Touch data variable
    private Vector3 touchPoint;
    /// <summary>
    /// Stays 1 after a double tap until the reset branch clears it.
    /// </summary>
    private int touchCount = 0;
    private float timeCounter = 0;
    private float deltaPos = 0;

    //Constants Variables
    private float timeOffset = 0.2f;
    private float distanceOffset = 18f;
    /// <summary>
    /// A second tap between 0.2 and 0.25 seconds is ignored rather than taken as a new first tap.
    /// </summary>
    private float TouchResetOffset = 0.25f;
    private float normalTimeScale = 1f;

    #endregion



    #region UNITYEVENT
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void LateUpdate()
    {
        // While scaling is off, pending tap state is neither checked nor reset.
        if (!Welrinor.WelrinorSingleton<Welrinor.TimeScalor>.Instance.IstimeScalingEnable)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            if (touchCount == 0)
            {
                CollectFirstTouchData();
            }
            else if (touchCount == 1 && CheckTimeGapOnTouch(timeOffset))
            {
                // Taps at (100,100) and (110,110) are about 14.1 pixels apart, within the limit.
                deltaPos = Vector3.Distance(Input.mousePosition, touchPoint);
                if (CheckTouchPos(deltaPos))
                {
                    Welrinor.WelrinorSingleton<Welrinor.TimeScalor>.Instance.SetAnimationSpeed(1.8f);
                }
            }
        }
        else if (touchCount == 1 && Time.time - timeCounter > TouchResetOffset)
        {
            // Runs only on frames without a press.
            touchCount = 0;
            timeCounter = 0;
        }
    }

    #endregion

    #region Custom function
    //To collect first touch position and time stamp
    void CollectFirstTouchData()
    {
        deltaPos = 0;
        touchPoint = Input.mousePosition;
        touchCount += 1;
        timeCounter = Time.time;
    }

    //Check time gap between two successive touchs
    bool CheckTimeGapOnTouch(float ResetTime)
    {
        float dif = Time.time - timeCounter;
        // A gap of exactly ResetTime fails.
        return dif < ResetTime ? true : false;
    }

    //Check poistion offset
    bool CheckTouchPos(float value)
    {
        return value > distanceOffset ? false : true;
    }
    #endregion
}
