/*
 * Singleton gate for gift sharing: CanAwardGift returns false, and Initialize has an empty body.
 */
using UnityEngine;
using Welrinor;

public class GiftSharingManager : WelrinorSingleton<GiftSharingManager>
{
    const int GIFT_ENABLE_LEVEL = 50;
    
    public bool CanAwardGift()
	{
        return false;
    }

    public void Initialize()
    {
    }
}
