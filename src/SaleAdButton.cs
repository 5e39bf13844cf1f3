/*
 * A map button that advertises the largest in-app bonus daily sale and opens the diamond shop on
 * click. Start decides once whether a sale may appear: the player must have reached level 5, and a
 * weighted random roll must pass. A registered updater then calls Set repeatedly. Set either fills
 * in the percentage and countdown, or shows the backup button and the locked look.
 * SetContentActive swaps materials on every Image and toggles the footer and button. When the
 * backup is active, it also collapses this button out of the layout.
 */
using Google2u;
using Welrinor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SaleAdButton : CancelAutoPlayButton, IUpdate
{
    /// <summary>
    /// Weight passed to getRandomWeightageBool in Start to decide whether this instance may show
    /// the sale.
    /// </summary>
    private const float SALE_WEIGHTAGE = 75f;

    public WelrinorText sale;
    public WelrinorText saleRemainingTime;

    public GameObject content;
    public GameObject backupButton;

    [SerializeField] private Material unlockMaterial;
    [SerializeField] private Material lockMaterial;
    [SerializeField] private GameObject footer;

    private DailySale.SaleInfo topSale;
    private bool showSale;
    private int? updaterIndex;

    private void Start()
    {
        
        backupButton.SetActive(false);
        SetContentActive(false);
        showSale = false;

        topSale = null;
        // Below level 5 topSale stays null, so every Set call takes the backup branch.
        if(WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked >= 5)
        {
            topSale = DailySale.GetLargestSale(DailySale.SaleInfo.Type.IN_APP_BONUS);
            showSale = WelrinorRandom.getRandomWeightageBool(SALE_WEIGHTAGE);
        }        
    }

    protected void OnEnable()
    {
        base.OnEnable();
        // The returned index is kept so OnDisable can deregister the same entry; WelrinorUpdate
        // then drives Set.
        updaterIndex = WelrinorUpdateManager.Register(this, 0.75f, true);
    }

    protected void OnDisable()
    {
        base.OnDisable();
        updaterIndex = WelrinorUpdateManager.DeRegister(updaterIndex);
    }

    private void OnDestroy()
    {
        LeanTween.cancel(gameObject);
    }

    void IUpdate.WelrinorUpdate()
    {
        Set();
    }

    private void Set()
    {
        if(topSale != null && showSale && topSale.IsActiveDelayed(2f))
        {
            SetContentActive(true);
            sale.Set(((int)topSale.sale + "%"));
            saleRemainingTime.Set(topSale.TimeRemaining().ToWelrinorString());
        }
        else
        {
            // The backup is activated first because SetContentActive collapses this button only
            // when the backup is already active.
            backupButton.SetActive(true);
            SetContentActive(false);
        }
    }

    private void SetContentActive(bool state)
    {
        var isLocked = !state; 
        // Inactive children are included, and this object's own Image is added; the null check
        // covers its absence.
        var mObjects = new List<Image>(GetComponentsInChildren<Image>(true));
        mObjects.Add(GetComponent<Image>());
        mObjects.ForEach(x => { if (x != null) x.material = isLocked ? lockMaterial : unlockMaterial; });

        footer.SetActive(!isLocked);
        button.enabled = !isLocked;
        sale.gameObject.SetActive(state);

        // In Start the backup is still inactive here, so the first call only applies the locked
        // look and does not collapse the layout.
        if (state == false && backupButton.activeSelf)
        {
            content.SetActive(state);
            GetComponent<Image>().enabled = state;
            GetComponent<LayoutElement>().ignoreLayout = !state;
            backupButton.SetActive(true);
        }
    }

    protected override void OnClick()
    {
        base.OnClick();
        WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit("Button", "MapButtonClicked", "MapSale");
        ValbeNex.ValbeNexbaseAnalytics.SendButtonHit("Sale", "MapButton");
        WelrinorSingletonSafe<PopupCanvas>.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP, "SaleButton");
    }
}
