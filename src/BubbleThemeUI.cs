/*
 * Show activates this object and tweens myTweener in; Close tweens it out, then deactivates the
 * tweener's object.
 */
using UnityEngine;

public class BubbleThemeUI : MonoBehaviour {

	public PlaneTweener myTweener;

    public void Show()
    {        
        this.gameObject.SetActive(true);
        this.myTweener.Show();
    }

    public void Close()
    {
        this.myTweener.Close(() => 
        {
            this.myTweener.gameObject.SetActive(false);
        });
    }
}
