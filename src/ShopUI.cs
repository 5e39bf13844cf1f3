/*
 * Opens the shop panel with a randomly chosen animated host and, when an in-app sale is running,
 * reveals the sale content a short moment after the panel arrives. Show records the sale view,
 * starts billing if the purchase client is not connected, builds ShopSource, hides the hosts and
 * sale objects and tweens the panel in. ShowCompleted then reactivates the hosts and starts the
 * delayed sale reveal. Close stops that pending reveal, closes the footer and gem counter and
 * clears ShopSource.
 */
using UnityEngine;
using System.Collections;
using Welrinor;
using Spine.Unity;

public class ShopUI : WelrinorSingletonSafe<ShopUI>
{
    public const float SALE_DELAY_TIME = 0.6f;

    public PlaneTweener myTweener;
    public TweenMe gemCounter;

    public GameObject[] saleObjs;
    public GameObject[] hosts;
    public TweenMe saleFooter;
    RectTransform myRect;
    int selectedHost = 0;
    public SkeletonGraphic[] hostSkeletons;
    public string ShopSource { get; private set; }

    void Awake()
    {
        base.Awake();

        myRect = gameObject.GetComponent<RectTransform>();

        myTweener.gameObject.SetActive(false);
    }

    /// <summary>
    /// Swaps the visible host on each enable: the previous one is hidden, then an index in [0,
    /// Length) is drawn, so hostSkeletons must not be empty.
    /// </summary>
    void OnEnable(){
        hostSkeletons[selectedHost].gameObject.SetActive(false);
        selectedHost = Random.Range(0,hostSkeletons.Length);
        hostSkeletons[selectedHost].gameObject.SetActive(true);

    }

    public void Show(string source, WelrinorPivot pivot = WelrinorPivot.None)
    {
        WelrinorSingleton<SaleManager>.Instance.SaleViewed();

        if(!UM_InAppPurchaseManager.Client.IsConnected)
        {
            WelrinorSingleton<BillingManager>.Instance.Initialize();
        }
        
        // Host 0 plays the "store1" animations and every other index plays "store2".
        PlayAnimation(selectedHost==0?"store1":"store2");
        
        // A source of "Map" becomes "Shop.Map", and a null or empty source gives plain "Shop".
        if(!string.IsNullOrEmpty(source))
        {
            source = "Shop." + source;
        }
        else
        {
            source = "Shop";
        }

        ShopSource = source;

        foreach (GameObject go in hosts)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in saleObjs)
        {
            go.SetActive(false);
        }

        // With None, the pivot from the previous Show is kept.
        if(!pivot.IsNone())
        {
            myRect.pivot = pivot.ToVector2();
        }
        
        myTweener.Show(ShowCompleted);
    }

    void ShowCompleted()
    {
        // Some times it can be a null pointer exception!!
        if (this == null)
            return;

        foreach (GameObject go in hosts)
        {
            go.SetActive(true);
        }

        if (WelrinorSingleton<SaleManager>.Instance.IsIAPSaleOn)
        {
            StartCoroutine("DelayEnableSale");
        }
    }

    IEnumerator DelayEnableSale()
    {
        yield return new WaitForSeconds(SALE_DELAY_TIME);

        PlayAnimation(selectedHost==0?"store1_banner":"store2_banner");
        
        saleFooter.Show();

        foreach (GameObject go in saleObjs)
        {
            go.SetActive(true);
        }
    }

    public void Close()
    {
        // Some times it can be a null pointer exception!!
        if (this == null)
            return;

        // Cancels a DelayEnableSale that is still waiting out its delay, so the sale objects do
        // not appear on a closed shop.
        StopAllCoroutines();

        if(saleFooter != null)
            saleFooter.CloseDisable();

        gemCounter.CloseDisable();

        ShopSource = string.Empty;

        if (myTweener != null)
            myTweener.Close();
    }

    void OnDisable()
    {
        LeanTween.cancel(gameObject);
    }
    void PlayAnimation(string animationName) {
        if(hostSkeletons[selectedHost].AnimationState != null) {
            hostSkeletons[selectedHost].AnimationState.SetAnimation(0, animationName, true);
        }
    }
}
