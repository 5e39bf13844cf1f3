/*
 * Aims the cannon at a point or an angle, and after ResetCanon eases it back to pointing straight
 * up. Any RotateCanon call cancels the reset. ResetCanon waits delay seconds, then Update returns
 * the cannon upright over a quarter second.
 */
using UnityEngine;

public class Canon : MonoBehaviour
{
    private bool isResting;
    private float startTime;
    private float delayDuration;
    private bool inDelay;

    private Vector3 ResetAngle { get { return Quaternion.AngleAxis(0, Vector3.forward).eulerAngles; } }

    void Update()
    {
        if (!isResting)
            return;

        if (!inDelay)
        {
            // The Lerp factor is the elapsed time capped at 0.25, so each frame closes a growing
            // share of the remaining gap until the final snap.
            var dur = Mathf.Min(Time.time - startTime, 0.25f);
            transform.up = Vector3.Lerp(transform.up, Vector3.up, dur);
            // Fix some bug that angle will be wrong like z = 359.999 or something
            if (dur == 0.25f)
                transform.localEulerAngles = ResetAngle;
        }
        else
        {
            // During the delay phase nothing moves; once delay seconds have passed, startTime
            // restarts so the ease is timed from that moment.
            var dur = Mathf.Min(Time.time - startTime, delayDuration);
            if (dur == delayDuration)
            {
                startTime = Time.time;
                inDelay = false;
            }
        }
    }

    public void RotateCanon(Vector3 pos, bool ifDownTouch = false)
    {
        isResting = false;

        // Down touches mirror the point's x before aiming.
        if (ifDownTouch)
            pos.x *= -1;

        var direction = pos - transform.position;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        // Aim is limited to 32–142 degrees from +x, and subtracting 90 turns that into a rotation
        // of the up axis. A target straight above gives 0, and one level to the right is clamped
        // to 32, giving -58.
        float clampedAngle = Mathf.Clamp(angle, 32, 142);
        transform.rotation = Quaternion.AngleAxis(clampedAngle - 90, Vector3.forward);
    }

    /// <summary>
    /// Sets the rotation from an angle measured from +x, without clamping.
    /// </summary>
    public void RotateCanon(float angle)
    {
        isResting = false;
        transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
    }

    public void ResetCanon(float delay = 0)
    {
        delayDuration = delay;
        startTime = Time.time;
        inDelay = true;
        isResting = true;
    }
}
