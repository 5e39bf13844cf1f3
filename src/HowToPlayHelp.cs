/*
 * Singleton help panel. Awake hides the tweener, and ShowAction refreshes the how-to-play text,
 * turns on the bird help, stores the close callback and tweens the panel in. Close tweens the
 * panel out and then runs the stored callback, but only if the component still exists.
 */
using UnityEngine;
using Welrinor;
using rowIds = Google2u.Localization.rowIds;
using CandyFrenzy;

public class HowToPlayHelp : WelrinorSingletonSafe<HowToPlayHelp> {
	public PlaneTweener  myTweener;
	public enum HelpStyle{
		BirdHelp,
	};

	private System.Action onClose;
	public GameObject birdHelp;
	public G2UText howToPlay;

	void Awake()
	{
		base.Awake ();
		
		myTweener.gameObject.SetActive(false);
	}

	public void Show() {
		ShowAction (null);
	}

	public void ShowAction(System.Action onClose, ImageBlinker toShow = null) {
        howToPlay.Refresh();

        birdHelp.SetActive(true);
		// Each call replaces the stored callback, so only the one from the latest show runs on
		// Close.
		this.onClose = onClose;

        myTweener.Show();
    }
	
	public void Close() {
		myTweener.Close(()=> {
			if (this != null) {
				if (onClose != null) {
					onClose ();
				}
			}
		});
    }
}
