/*
 * Shows a rescue bird theme. On enable it hides itself when unlockedOnly is set and the bird is
 * locked, a check made only outside AppConfig.TEST. It shows lockOnlyObj only while the bird is
 * locked, and it can start a random animation loop that OnDisable cancels.
 */
using UnityEngine;

public class BabyBirdThemeDisplayItem : MonoBehaviour {

    public RescueBirdTheme me;

    public bool unlockedOnly = false;

    public GameObject lockOnlyObj;

    public bool playDisplayAnim = false;

	void OnEnable()
    {
        if (!AppConfig.TEST)
        {
            if (this.unlockedOnly && !Welrinor.WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(this.me))
            {
                this.gameObject.SetActive(false);
            }
        }
        
        if (this.lockOnlyObj != null)
        {
            this.lockOnlyObj.SetActive(!Welrinor.WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(this.me));
        }

        if (this.playDisplayAnim)
        {
            this.PlayRandomAnim();
        }
    }

    void OnDisable()
    {
        this.CancelInvoke();
    }

    private void PlayRandomAnim()
    {
        this.GetComponent<Animator>().Play(Welrinor.WelrinorRandom.pickRandom("Idle", "Happy", "Sad", "Fly_Down"));
        // Invoke by name reschedules this method every 3 to 10 seconds until CancelInvoke is
        // called.
        this.Invoke("PlayRandomAnim", UnityEngine.Random.Range(3f, 10f));
    }
}
