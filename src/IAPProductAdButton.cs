/*
 * Map button that advertises an in-app product. Start applies the lock or unlock material and,
 * when unlocked, schedules Set after 0.2s. Set chooses the product, plays the spawn effect only
 * when the product differs from the one last stored in InMemoryMap under this object's name, and
 * sets the icon and label. For ChristmasPack it can also start a countdown that runs every second.
 * OnClick sends analytics and opens the purchase.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class IAPProductAdButton : CancelAutoPlayButton
{
    public string productToShow;
    public Image img;
    public PrefabSpawner spawner;
    public WelrinorText remainingTime;

    [SerializeField] Material unlockMaterial;
    [SerializeField] Material lockMaterial;
    [SerializeField] GameObject footer;


    void Awake ()
    {
        base.Awake();

        if (img == null)
        {
            img = GetComponent<Image> ();
        }

        if (spawner == null) {
			spawner = GetComponentInChildren<PrefabSpawner> ();
		}

        time = 3f;
    }

    void Start ()
    {
        OnEnable();
        // Unlocked when TEST is on or MaxLevelUnlocked is at least 11; for example, level 10 stays
        // locked and level 11 unlocks.
        bool isLocked = !AppConfig.TEST && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked < 11;

        // The list gathers Images on this object and all its children, including inactive ones,
        // and the null check covers a root with no Image.
        List<Image> images = new List<Image>(GetComponentsInChildren<Image>(true));
        images.Add(GetComponent<Image>());

        images.ForEach(x => {
            if (x != null)
                x.material = isLocked ? lockMaterial : unlockMaterial;
        });

        footer.SetActive(!isLocked);
        button.enabled = !isLocked;

        if (!isLocked) {
            // The delayed call is tied to gameObject, so the LeanTween.cancel in OnDestroy drops
            // it if the object is destroyed first.
            LeanTween.delayedCall (gameObject,0.2f,()=> {
                Set();
            });
        }
    }

    void OnDisable ()
    {
        base.OnDisable ();
    }

    private void OnDestroy() {
        LeanTween.cancel(gameObject);
    }

    void Set ()
    {
        if (string.IsNullOrEmpty(productToShow))
        {
            productToShow = WelrinorSingleton<BuyDialog>.Instance.GetProbableProductSku();
        }

        // The key is this object's name. On the first run the key is missing, so Get returns null,
        // which differs from the product, and the effect spawns; later runs with the same product
        // skip it.
        if (WelrinorSingleton<InMemoryMap>.Instance.Get<string>(gameObject.name) != productToShow)
        {
            if (spawner != null)
            {
                spawner.Spawn();
            }

            WelrinorSingleton<InMemoryMap>.Instance.Set(gameObject.name, productToShow);
        }

        if (img != null)
        {
            img.sprite = WelrinorSingleton<BuyDialog>.Instance.GetItemIcon(productToShow);
        }

        if (remainingTime != null)
        {
            string time = WelrinorSingleton<SeasonalPackManager>.Instance.GetSaleTimeRemaining(WelrinorSingleton<BillingManager>.Instance.GetPack(productToShow));

            // When there is no sale time, the label shows one of five localized words picked at
            // random.
            if (string.IsNullOrEmpty(time))
            {
                time = TextStrings.Get(WelrinorRandom.pickRandom (Google2u.Localization.rowIds.ID_GOLD, Google2u.Localization.rowIds.ID_GIFT, Google2u.Localization.rowIds.ID_LOVE, Google2u.Localization.rowIds.ID_SALE, Google2u.Localization.rowIds.ID_TRY_ME)
                );
            }

            remainingTime.Set(time);
            if (productToShow == "ChristmasPack")
            {
                // The countdown starts only when fewer than 4 days are left and the object is
                // active, since a coroutine needs an active object.
                if (WelrinorSingleton<SeasonalPackManager>.Instance.GetChristmasSaleTimeRemaining().Days < 4 && gameObject.activeInHierarchy == true)
                {
                    StartCoroutine(UpdateTime());
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the label every second until the remaining-time string comes back empty, then
    /// hides the label's parent and this button.
    /// </summary>
    IEnumerator UpdateTime ()
    {
        string pendingTime = WelrinorSingleton<SeasonalPackManager>.Instance.GetSaleTimeRemaining(WelrinorSingleton<BillingManager>.Instance.GetPack(productToShow));
        
        while (!string.IsNullOrEmpty(pendingTime))
        {
            remainingTime.Set(pendingTime);
            yield return new WaitForSeconds(1f);
            pendingTime = WelrinorSingleton<SeasonalPackManager>.Instance.GetSaleTimeRemaining(WelrinorSingleton<BillingManager>.Instance.GetPack(productToShow));
        }

        remainingTime.transform.parent.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    protected override void OnClick ()
    {
        base.OnClick ();

        WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit("Button", "MapButtonClicked", "MapInAppProduct");
        ValbeNex.ValbeNexbaseAnalytics.SendButtonHit("InAppProduct", "MapButton");

        // If the product is still empty at click time, an error is logged and "GemExtraLarge" is
        // stored, so later clicks use it too.
        if (string.IsNullOrEmpty (productToShow))
        {
            WelrinorLog.Error (gameObject.name + " Clicking when product id is empty..", null);
            productToShow = "GemExtraLarge";
        }

        WelrinorSingleton<BuyDialog>.Instance.BuyItem(productToShow, null, null, false, "InAppButton", WelrinorPivot.None, false);
    }
}
