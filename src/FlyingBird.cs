/*
 * Runs an optional background creature that flies along a spline during a level and can be hit by
 * bubbles. On each enable it decides whether to appear, picks a random unlocked child animal and
 * starts its spline mover. At off-screen points the mover pauses with an idle animation. A bubble
 * close enough stops the creature and plays an effect and a sound. After a delay it reports the
 * hit and disables this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Spine.Unity;
using SWS;
using Welrinor;

public class FlyingBird : MonoBehaviour {
    /// <summary>
    /// Set by the first instance's Awake; any later instance only logs an error.
    /// </summary>
    public static FlyingBird Instance;
    const float HIT_RADIUS = 0.3f;
    bool isTest = AppConfig.TEST;
    bool isPause = false;
    bool isAlive = false;
    [SerializeField]
    private AnimalItem[] myAnimals;
    [SerializeField]
    GameObject birdHitPFX;
    splineMove birdMover;
    AnimalItem bird;

    SkeletonAnimation spineAnimator;
    bool isGameOver = false;

    public void GameOver() {
        isGameOver = true;
    }

    public void ScreenPoint() {
        OffScreenPoint();
    }

    public void OffScreenPoint() {
        // The pause lasts 5 seconds in test mode, otherwise a random 15 to 25 seconds, before
        // flying resumes.
        PauseAnim(isTest ? 5f : Random.Range(15f, 25f));
        birdMover.transform.rotation = Quaternion.Euler(Vector3.zero);
    }

    private void PauseAnim(float delay) {
        birdMover.Pause(0);
        PlayAnim("Idle");
        DelayCall(delay, () => {
            ResumeAnim();
        });
    }

    private void ResumeAnim() {
        PlayAnim("Flying");
        // The flying animation plays even while the game is paused, but the mover stays stopped
        // until OnGamePause(false) resumes it.
        if (isPause) return;
        birdMover.Resume();
    }

    void InitializeBird() {
        int level = GlobalData.GetCurrentLevel();
        // The object turns itself off when animals are disabled in settings, when this level's
        // creature was already hit, or when the weighted random roll fails.
        if (!WelrinorSetting.Instance.userSetting.animalOn || WelrinorSingletonSafe<GameSceneLoader>.Instance.IsBirdHit(level) || !WelrinorRandom.getRandomWeightageBool(25f)) {
            gameObject.SetActive(false);
            return;
        }
        var animal = UnlockManager.Instance.ToUnlockAnimal(GlobalData.GetCurrentLevel());
        isPause = false;
        isAlive = true;

        List<AnimalItem> animals = new List<AnimalItem>();
        // Every animal is hidden, and only unlocked ones become candidates for the random pick.
        foreach (var a in myAnimals) {
            if(UnlockManager.Instance.IsUnlocked(a.me))
                animals.Add(a);
            a.gameObject.SetActive(false);
        }
        bird = WelrinorRandom.pickRandom(animals);
        spineAnimator = bird.GetComponentInChildren<SkeletonAnimation>(true);
        birdMover = bird.GetComponentInParent<splineMove>();
        if(spineAnimator != null && spineAnimator.state != null)
            spineAnimator.state.TimeScale = 1f + (AppConfig.GetBirdSpeed(GlobalData.GetCurrentLevel()) - 1f) * 0.2f;
        if (birdMover != null) {
            birdMover.speed = AppConfig.GetBirdSpeed(GlobalData.GetCurrentLevel());
            birdMover.StartMove();
        }
        PlayAnim("Flying");
        bird.gameObject.SetActive(true);
    }

    void Awake() {
        if (Instance == null) {
            Instance = this;
        }
        else {
            Debug.LogError("There are many <FlyingBirds> KILL THEM!");
        }
        // Includes inactive children, so animals hidden by an earlier run are still found.
        this.myAnimals = GetComponentsInChildren<AnimalItem>(true);
    }

    void OnEnable() {
        InitializeBird();
    }

    void OnDisable() {
        if (bird != null) {
            bird.gameObject.SetActive(false);
        }
        bird = null;
        isAlive = false;
    }

    private void PlayAnim(string name) {
        if (spineAnimator != null && spineAnimator.state != null)
            spineAnimator.state.SetAnimation(0, name, true);
    }

    void ShowBirdHitPFX() {
        var module = birdHitPFX.GetComponent<ParticleSystem>().textureSheetAnimation;
        // Each animal type limits the hit particles to a different quarter of the texture sheet;
        // any other type keeps the current setting.
        switch (bird.me) {
            case Animals.Bg_Creature_1:
                module.frameOverTime = new ParticleSystem.MinMaxCurve(0f, 0.25f);
                break;
            case Animals.Bg_Creature_2:
                module.frameOverTime = new ParticleSystem.MinMaxCurve(0.75f, 1f);
                break;
            case Animals.Bg_Creature_3:
                module.frameOverTime = new ParticleSystem.MinMaxCurve(0.25f, 0.5f);
                break;
            case Animals.Bg_Creature_4:
                module.frameOverTime = new ParticleSystem.MinMaxCurve(0.5f, 0.75f);
                break;
        }
        birdHitPFX.transform.position = bird.transform.position;
        birdHitPFX.SetActive(true);
    }

    public bool IsHitByBubble(Vector3 bubblePosition) {
        if (!isAlive || birdMover == null) return false;
        float distance = Vector3.Distance(bubblePosition, birdMover.transform.position);
        return distance < HIT_RADIUS;
    }

    public void ShowBirdBrust() {
        // Clearing isAlive first makes repeated calls do nothing and stops further hit checks and
        // pause handling.
        if (isAlive) {
            isAlive = false;
            birdMover.Stop();
            ShowBirdHitPFX();
            bird.gameObject.SetActive(false);
            WelrinorSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject(WelrinorSingletonSafe<BaseManager>.Instance.ingameEffect.plusOneBubbleSound, 0.65f);
            // After 0.8 seconds the hit is recorded and reported with the mover's position;
            // disabling this object then runs OnDisable.
            DelayCall(0.8f, () => {
                WelrinorSingletonSafe<GameSceneLoader>.Instance.BirdHit();
                WelrinorSingletonScene<GameplayController>.Instance.BirdIsDead(birdMover.transform.position);
                gameObject.SetActive(false);
            });
        }
    }

    public void OnGamePause(bool pause) {
        // The flag is stored even when no creature is alive, so ResumeAnim honours it later.
        isPause = pause;
        if (birdMover == null || !isAlive) return;
        if (pause) birdMover.Pause(0);
        else birdMover.Resume();
    }

    private void DelayCall(float delay, System.Action callback) {
        // StartCoroutine can't run on an inactive object, so delays requested then are dropped;
        // disabling the object also stops pending delays before their callbacks run.
        if (!gameObject.activeSelf)
            return;
        StartCoroutine(_DelayCall(delay, callback));
    }

    IEnumerator _DelayCall(float delay, System.Action callback) {
        yield return new WaitForSeconds(delay);
        callback();
    }
}
