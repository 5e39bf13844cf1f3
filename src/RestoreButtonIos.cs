/*
 * A restore-purchases button that destroys its own GameObject on any platform other than the
 * iPhone player.
 */
using Welrinor;
using UnityEngine;

public class RestoreButtonIos : WelrinorButtonInteractable
{
    private void Awake()
    {
        base.Awake();
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            Destroy(gameObject);
        }
    }

    protected override void OnClick()
    {
        base.OnClick();
        // Asks the in-app purchase client to restore earlier purchases.
        UM_InAppPurchaseManager.Client.RestorePurchases();
    }
}
