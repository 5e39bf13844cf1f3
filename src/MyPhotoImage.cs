/*
 * Shows the player's photo from MogasLBCanvas on this Image and sets a matching border. It
 * refreshes on every enable and on each DataRefreshed event while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public class MyPhotoImage : MonoBehaviour {

	Image img;

    public bool onlyFbPhoto;
    [SerializeField]
    SetBorder borderCtrl;
    [SerializeField]
    float borderFB = -10;
    [SerializeField]
    float borderGuest = -10;

	void Awake()
	{
		img = GetComponent<Image> ();
	}

	void OnEnable()
	{
		// Removing the handler before adding it keeps a single subscription even when OnEnable
		// runs repeatedly.
		MogasLBCanvas.DataRefreshed -= DownloadMyImage;
		MogasLBCanvas.DataRefreshed += DownloadMyImage;
		DownloadMyImage ();
	}

	void OnDisable()
	{
		MogasLBCanvas.DataRefreshed -= DownloadMyImage;
	}

	void DownloadMyImage()
	{
		if (this != null)
        {
            if (DownloadImage.Instance.IsValidTex2D(MogasLBCanvas.Instance.MyPhoto))
            {
                // With onlyFbPhoto set, a valid photo that is not from Facebook is treated like no
                // photo.
                if (onlyFbPhoto == false || (onlyFbPhoto && MogasLBCanvas.Instance.IsFbPhoto))
                {
                    img.overrideSprite = WelrinorUILib.SpriteFromTexture2d(MogasLBCanvas.Instance.MyPhoto);
                    SetBorder(borderFB);
                }
                else
                {
                    // Clearing overrideSprite falls back to the Image's own sprite, shown with the
                    // guest border.
                    img.overrideSprite = null;
                    SetBorder(borderGuest);
                }
            }
            else
            {
                img.overrideSprite = null;
                SetBorder(borderGuest);
            }
		}
		else
		{
			img.overrideSprite = null;
			SetBorder(borderGuest);
		}
	}

    void SetBorder(float border)
    {
        // The border controller is optional; without it, only the photo changes.
        if (borderCtrl == null)
            return;

        borderCtrl.SetNewBorder(border);
    }
}
