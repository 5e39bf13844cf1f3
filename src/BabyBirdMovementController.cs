/*
 * Makes a bird wander inside a rectangle by alternating random moves with idle pauses. A move
 * tweens the parent transform to a random point, then after a 1–3 second pause picks Move or Idle
 * at random. While Idle, Update waits a random 2–6 seconds and then starts another move. Every
 * target's z is derived from its y, and once the game has ended no new move or idle starts.
 */
using Spine.Unity;
using UnityEngine;

public class BabyBirdMovementController : MonoBehaviour
{
    [SerializeField] private SkeletonAnimation spineAnimator;

    private float speed = 0.5f;
    private RescueBirdStates currentState;

    #region Range

    [SerializeField] private float minX;
    [SerializeField] private float maxX;
    [SerializeField] private float minY;
    [SerializeField] private float maxY;

    #endregion

    #region Idle

    private float idleDuration;
    private float tempCounter;

    #endregion

    #region Tween Id

    /// <summary>
    /// LeanTween id of the current move, kept so StopMovement can pause it; it stays null until the
    /// first move starts.
    /// </summary>
    private int? ltDescr;

    #endregion

    #region Unity Methods

    private void Start()
    {
        spineAnimator = GetComponent<SkeletonAnimation>();
        idleDuration = Random.Range(2f, 6f);
    }

    /// <summary>
    /// Only time spent in Idle is counted, and pausing the game freezes the counter without
    /// resetting it.
    /// </summary>
    private void Update()
    {
        if (GameplayController.Instance.gamePaused || currentState != RescueBirdStates.Idle)
            return;

        tempCounter += Time.deltaTime;
        if (tempCounter > idleDuration)
        {
            ChangeState(RescueBirdStates.Move);
            idleDuration = Random.Range(2f, 6f);
            tempCounter = 0f;
        }
    }

    #endregion

    #region Public Methods

    public void Initialize()
    {
        var zeroPos = transform.parent.localPosition;
        // z is tied to y so that birds at different heights get distinct depths; OnMove applies
        // the same rule to every target.
        zeroPos.z = -Mathf.Abs(zeroPos.y);
        transform.parent.localPosition = zeroPos;

        LeanTween.delayedCall(Random.Range(1f, 3f), () =>
        {
            ChangeState(Random.value > 0.5f ? RescueBirdStates.Move : RescueBirdStates.Idle);
        });
    }

    public void StopMovement()
    {
        if (ltDescr != null)
            LeanTween.pause(ltDescr.Value);
    }

    #endregion

    #region State Change

    public void ChangeState(RescueBirdStates newState)
    {
        // After the game ends, Idle and Move are refused and the bird keeps its current state;
        // other states still pass through.
        if (GameplayController.Instance.gameEnded && (newState == RescueBirdStates.Idle || newState == RescueBirdStates.Move))
            return;

        switch (newState)
        {
            // Idle plays nothing here; Update picks it up through currentState.
            case RescueBirdStates.Idle:
                break;
            case RescueBirdStates.Move:
                PlayAnim(AnimName.BirdAnimation.Walk, true, 1f);
                OnMove();
                break;
        }
        currentState = newState;
    }

    private void OnMove()
    {
        var endPos = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY));
        endPos.z = -Mathf.Abs(endPos.y);

        // Faces the parent towards the target by turning it 180 degrees about y when the target
        // lies to the left.
        transform.parent.localEulerAngles = new Vector3(0, endPos.x > transform.parent.position.x ? 0 : -180);
        // The duration keeps the speed at 0.5 units per second, so a 2-unit move takes 4 seconds.
        var duration = (endPos - transform.parent.position).magnitude / speed;

        ltDescr = LeanTween.move(transform.parent.gameObject, endPos, duration).setOnComplete(() =>
        {
            LeanTween.delayedCall(Random.Range(1f, 3f), () =>
            {
                ChangeState(Random.value > 0.5f ? RescueBirdStates.Move : RescueBirdStates.Idle);
            });
        }).id;
    }

    #endregion

    #region Helpers

    private void PlayAnim(string animName, bool loop, float timeScale)
    {
        if (spineAnimator != null && AnimCtrl.IsValidAnimation(spineAnimator, animName))
        {
            spineAnimator.AnimationName = animName;
            spineAnimator.loop = loop;
            spineAnimator.timeScale = timeScale;
        }
    }

    #endregion
}
