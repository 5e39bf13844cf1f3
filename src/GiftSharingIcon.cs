/*
 * Each time enabled, keeps its object active only if GiftSharingManager.CanAwardGift returns true.
 */
using UnityEngine;

public class GiftSharingIcon : MonoBehaviour
{

    private void OnEnable()
    {
        gameObject.SetActive(GiftSharingManager.Instance.CanAwardGift());
    }
}
