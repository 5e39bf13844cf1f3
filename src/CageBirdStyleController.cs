/*
 * Plays a caged bird's animation chosen by bubble colour, or the last animation on dragon levels,
 * and staggers when birds start moving.
 */
using UnityEngine;

public class CageBirdStyleController : MonoBehaviour
{
    [SerializeField]
    private string[] animationName;
    [SerializeField]
    private Animator animController;
    [SerializeField]
    private int colorId;
    [SerializeField]
    private bool isInitialized;
    private string game_name = "Frozen Pop";

    void Start()
    {

    }

    private void OnEnable()
    {
        // Re-enabling an initialized bird restarts its animation with the stored colour.
        if (isInitialized)
        {
            InitializedCageBird(colorId);
        }
    }
    public void InitializedCageBird(int bubbleColorId)
    {
        colorId = bubbleColorId;
        animController.Play(animationName[GlobalData.IsDragonLevel(0) ? animationName.Length - 1 : bubbleColorId ]);
        animController.enabled = true;
        // The animator runs for 0.05 seconds so the first frame is applied, then stops unless StartAnimation has already run.
        // StartAnimation re-enables it after a random 0–3 seconds, so birds do not animate in
        // step.
        LeanTween.delayedCall(0.05f, () =>
        {
            if (animController != null && IsInvoking("StartAnimation"))
            {
                animController.enabled = false;
            }
        });
        float pauseTime = Random.Range(0f, 3f);
        Invoke("StartAnimation", pauseTime);
        isInitialized = true;
    }
    private void StartAnimation()
    {
        animController.enabled = true;
    }
}
