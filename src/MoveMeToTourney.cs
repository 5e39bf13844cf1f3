/*
 * Flies the stars earned on the last played level from its map button to Destination. Start runs a
 * coroutine that checks the tourney state, waits, spawns one hidden clone per new star, and then
 * launches the clones one by one along a curved LeanTween path.
 * LevelSelectController.FinishedShowingTrophies is false while stars are pending. It is set back
 * to true when the sequence ends, when it is skipped, or when the object is disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Welrinor.Dalmelix.API;
using Welrinor;

public class MoveMeToTourney : MonoBehaviour
{
    /// <summary>
    /// Starts as an empty delegate so it can be raised without a null check. It is raised once per
    /// star, at launch rather than on arrival.
    /// </summary>
    public static event System.Action AnimationFinish = delegate { };

    public Transform Destination;
    public static bool Beginanim = false;
    public float Delay;
    public GameObject ToSpawn;
    public GameObject Vfx;
    public static float TravelTime = 2f;

    CanvasGroup CanvasGroup;
    public Vector3 Manipulate;

    private System.Action OnReachDestination;
    private float ShowTime = 0.1f;
    private float CloseTime = 0.1f;

    System.Collections.IEnumerator CheckForUpdate ()
    {
		// If no star result was posted or the tourney UI is closed, the flag is released at once
		// and nothing spawns.
		if (DalmelixTourneyManager.Instance.CanShowTourneyUI() && DalmelixTourneyManager.Instance.GetIsTourneyUnlocked () && GlobalData.PreviousLevelStarPosted)
		{
			LevelSelectController.FinishedShowingTrophies = false;
		}
		else
		{
			LevelSelectController.FinishedShowingTrophies = true;
			yield break;
		}
        yield return new WaitForSeconds (1.5f);
        List<GameObject> trophies = SetTrophy (ToSpawn);
        StartCoroutine(MakeStars (trophies));
    }

    void Start()
    {
        StartCoroutine (CheckForUpdate ());
    }

    public IEnumerator MakeStars(List<GameObject> trophies)
    {
        yield return new WaitForSeconds (1f);
        // For 3 stars, the launches come 1.5, 2.0 and 2.5 s after MakeStars starts, and the flag
        // is released 2 s after the last launch, whether or not the flights have landed.
        for (int i = 0; i < trophies.Count; ++i) 
		{
			yield return new WaitForSeconds (0.5f);
			Show (trophies[i], Destination.position);
            WelrinorSingletonSafe<BaseManager>.Instance.mySource.PlayOneShot (WelrinorSingletonSafe<BaseManager>.Instance.sfxUI.open, 0.5f);
            CanvasGroup = trophies[i].GetComponent<CanvasGroup> ();
            AnimationFinish ();
        }

        yield return new WaitForSeconds (2f);
        LevelSelectController.FinishedShowingTrophies = true;
    }

    public void Show(GameObject what, Vector3 destinationPos, System.Action onComplete = null)
    {
        what.gameObject.SetActive (true);

        if (onComplete != null)
        {
            OnReachDestination = onComplete;
        }

        // One cubic segment ending at the destination, with control points at the destination and
        // at destination plus Manipulate, so Manipulate sets how the path bends before it lands.
        LTBezierPath tempP = new LTBezierPath (new Vector3 [] {
            what.transform.position,
            destinationPos,
            destinationPos + Manipulate ,
            destinationPos
        });

        // Reaches five times this object's local scale in a third of the flight, which is 0.67 s
        // with the default TravelTime of 2.
        LeanTween.scale (what.gameObject.GetComponent<RectTransform>(), ((Transform)this.gameObject.GetComponent<RectTransform>()).localScale * 5, TravelTime / 3);
        // The whole flight starts after Delay seconds. On arrival, a 0.3 s effect spawns at
        // Destination and the stored callback runs once and is cleared.
        LeanTween.move (what.gameObject, tempP, TravelTime).setOnComplete(() =>
            {
                GameObject fx = Instantiate (Vfx, Destination.gameObject.transform.position, Destination.gameObject.transform.rotation, Destination.gameObject.transform.parent) as GameObject;
                fx.AddComponent<SelfDestroy> ().life = 0.3f;

                // The empty value tween only waits CloseTime before destroying the star, and the
                // Unity null check skips that if this component is already destroyed.
                LeanTween.value(what.gameObject, (float val)=>
                    {
                    }, 1f, 0, this.CloseTime).setOnComplete(()=>
                    {
						if (this != null) {
							Destroy (what.gameObject);
						}
                    });

                if (OnReachDestination != null)
                {
                    OnReachDestination ();
                    OnReachDestination = null;
                }

            }).setDelay(this.Delay);
    }

    void OnDisable()
    {
        LeanTween.cancel (this.gameObject);
        LevelSelectController.FinishedShowingTrophies = true;
        if (OnReachDestination != null)
        {
            OnReachDestination ();
        }
    }

    public List<GameObject> SetTrophy(GameObject trophyprefab)
    {
        List<GameObject> trophies = new List<GameObject> ();

        int NewStars = GlobalData.PreviousLevelNewStar;
        // Resetting both globals before spawning consumes the result, so a later Start does not
        // replay the same stars.
        GlobalData.PreviousLevelNewStar = 0;
        GlobalData.PreviousLevelStarPosted = false;
        Debug.Log ("new stars ********* is " + NewStars);
        // The button of the highest unlocked level is the spawn point. Clones are parented to it
        // and stay inactive until Show activates them.
        SelectLevel LevelButton = (MapWorldManager.Instance as MapWorldManager).GetLevelButton(WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked - 1);

        for (int i = 0; i < NewStars; i++)
        {
            GameObject starClone = Instantiate(trophyprefab, LevelButton.transform.position, LevelButton.transform.rotation, LevelButton.transform) as GameObject;
            starClone.gameObject.transform.SetParent(LevelButton.transform);
            starClone.gameObject.SetActive(false);
            trophies.Add(starClone);
        }
        return trophies;
    }
}
