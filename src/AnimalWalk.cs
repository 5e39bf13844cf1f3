/*
 * Walks one unlocked mascot along a spline. On enable it picks the level's animal or a random
 * unlocked one. After 7–12 s it starts a chain of delayed calls on this object that repeats the
 * walk every 40–60 s. GameOver, or cancelling this object's tweens, ends the chain.
 */
using UnityEngine;
using System.Collections.Generic;
using SWS;

public class AnimalWalk : MonoBehaviour
{
    private bool isTest = false;

    splineMove animalMover;
    public List<AnimalAnimator> unlockedAnims;
    public AnimalAnimator[] myAnimals;
    private bool isStraight;
    public AnimalAnimator animal;

    private bool isGameOver = false;

    void Awake()
    {
        animalMover = GetComponentInChildren<splineMove>();
        unlockedAnims = new List<AnimalAnimator>();
        myAnimals = GetComponentsInChildren<AnimalAnimator>(true);
    }

    void OnEnable()
    {
        // This cancels timers left from an earlier enable, so re-enabling never runs two chains at
        // once.
        OnDisable();

        unlockedAnims.Clear();
        foreach (var oneAnim in myAnimals)
        {
            if (Welrinor.WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(oneAnim.me))
            {
                unlockedAnims.Add(oneAnim);
            }
            oneAnim.gameObject.SetActive(false);
        }

        if (Welrinor.WelrinorSingleton<Welrinor.WelrinorSetting>.Instance.userSetting.animalOn &&
            unlockedAnims.Count > 0)
        {
            EnableAnimal();
            SetAnimalForLevel();
            LeanTween.delayedCall(gameObject, isTest ? 1f : UnityEngine.Random.Range(7f, 12f), () =>
            {
                ShowAnimal();
            });
        }
        else
        {
            // With animals off or none unlocked, the walker turns itself off and schedules no
            // timer.
            gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        LeanTween.cancel(gameObject);
    }

    /// <summary>
    /// At the left corner the mover is visible only on straight walks, and at the right corner only
    /// on reversed ones.
    /// </summary>
    public void LeftCorner()
    {
        animalMover.gameObject.SetActive((isStraight) ? true : false);
    }

    public void RightCorner()
    {
        animalMover.gameObject.SetActive((!isStraight) ? true : false);
    }

    public void GameOver()
    {
        isGameOver = true;
    }

    void SetAnimalForLevel()
    {
        var currLevelAnimal = Welrinor.WelrinorSingleton<UnlockManager>.Instance.ToUnlockAnimal(GlobalData.GetCurrentLevel());
        if (currLevelAnimal != Animals.None)
        {
            foreach (var oneAnim in unlockedAnims)
            {
                if (oneAnim.me == currLevelAnimal)
                {
                    animal = oneAnim;
                    break;
                }
            }
        }

        // The random fallback runs only while the field is still null, so an animal set earlier or
        // in the Inspector is kept when the level's animal is None or locked.
        if (animal == null)
        {
            animal = Welrinor.WelrinorRandom.pickRandom(unlockedAnims);
        }
    }

    void ShowAnimal()
    {
        if (isGameOver) return;

        // A straight walk runs the path forward with the mover turned 180 degrees about Y;
        // otherwise the path runs reversed with no rotation.
        isStraight = Welrinor.WelrinorRandom.getRandomBool();
        EnableAnimal(animal);

        animalMover.reverse = !isStraight;
        animalMover.transform.rotation = Quaternion.Euler(new Vector3(0, (isStraight) ? 180 : 0));

        animalMover.StartMove();

        LeanTween.delayedCall(gameObject, AnimalRepeatRate(), () =>
        {
            ShowAnimal();
        });
    }

    /// <summary>
    /// Pauses the walk and its animation, then resumes both after delay seconds unless this
    /// object's tweens are cancelled first.
    /// </summary>
    void PauseAnim(float delay)
    {
        animalMover.Pause();
        if (animal != null)
            animal.StopAnim();

        LeanTween.delayedCall(gameObject, delay, () =>
        {
            if (animal != null)
                animal.StartAnim();

            animalMover.Resume();
        });
    }

    void EnableAnimal(AnimalAnimator toShow = null)
    {
        foreach (var oneAnim in unlockedAnims)
        {
            if (oneAnim != null)
                oneAnim.gameObject.SetActive(false);
        }
        if (toShow != null)
        {
            toShow.gameObject.SetActive(true);
            toShow.StartAnim();
        }
    }

    float AnimalRepeatRate()
    {
        if (isTest)
        {
            return UnityEngine.Random.Range(18f, 22f);
        }
        else
        {
            return UnityEngine.Random.Range(40f, 60f);
        }
    }
}
