/*
 * Builds the avatar picker from PlayerProfileAvtaars and keeps one view highlighted.
 * CachedAvtaarView starts as a component on a new empty GameObject. It holds only the stored
 * profile id, or 0 when no tourney manager exists. CheckSelection compares each new view's id with
 * it, and on a match SetSelection replaces the cache with that real view. From then on the cache
 * is the highlighted view. Clicking an avatar copies its sprite and colour into the HUD and
 * profile images, stores its id, refreshes the tourney popup and closes the picker.
 */
using System.Collections.Generic;
using DG.Tweening;
using Welrinor;
using Welrinor.Dalmelix.API;
using UnityEngine;
using UnityEngine.UI;

public class ProfileChangeView : MonoBehaviour
{
    public GameObject PopupContent;
    public Image DPBottomHUDImage;
    public Image BGBottomHUDImage;
    public Image PlayerProfileImage;
    public Image PlayerProfileBGImage;
    [SerializeField] private Image ProfileFrameImage;
    [SerializeField] private GameObject PremiumShine;

    public Transform Holder;
    public List<Avtaar> PlayerProfileAvtaars;


    public AvtaarView AvtaarViewReference;
    public List<AvtaarView> AvtaarViewList;
    public GameObject AvtaarSelectionPopup;

    private bool isInitialized = false;
    private AvtaarView CachedAvtaarView;

    private void Start()
    {
        if (CachedAvtaarView == null)
        {
            CreateCachedItem();
        }
    }

    internal void Initialize()
    {
        if (!isInitialized)
        {
            // A frame tinted gold (255, 200, 0) and the shine mark a player whose in-app purchase
            // total is above zero.
            if (PremiumShine != null && ProfileFrameImage != null && LocalAnalytics.Instance.GetDollarsInAppPurchase() > 0)
            {
                ProfileFrameImage.color = new Color32(255, 200, 0, 255);
                PremiumShine.SetActive(true);
            }

            AvtaarViewList = new List<AvtaarView>();
            foreach (var item in PlayerProfileAvtaars)
            {
                // Each entry gets its own clone of the template view. Passing false to SetParent
                // lets the clone take its layout from Holder instead of keeping its world
                // position.
                AvtaarView instance = Instantiate(AvtaarViewReference);
                instance.transform.SetParent(Holder, false);
                instance.SetAvtaarImage(item.Sprite, item.Color, item.Id);
                // Selection is checked before the view joins the list, so the stored id is
                // highlighted as soon as the grid appears.
                CheckSelection(instance);
                AvtaarViewList.Add(instance);
                instance.gameObject.SetActive(true);
            }

            isInitialized = true;
        }
    }

    private void CreateCachedItem()
    {
        GameObject CachedObject = new GameObject();
        CachedObject.AddComponent<AvtaarView>();
        CachedAvtaarView = CachedObject.GetComponent<AvtaarView>();
        if (DalmelixTourneyManager.HasInstance)
        {
            CachedAvtaarView.Id = DalmelixTourneyManager.Instance.LocalTourneyData.PlayerProfileId;
        }
        else
        {
            CachedAvtaarView.Id = 0;
        }
    }

    internal void CheckSelection(AvtaarView instance)
    {
        if (CachedAvtaarView == null)
        {
            CreateCachedItem();
        }

        // If several avatars share the stored id, each later match takes over the highlight in
        // turn, so the last one stays selected.
        if (instance.Id == CachedAvtaarView.Id)
        {
            SetSelection(instance);
        }
        else
        {
            instance.Selection.SetActive(false);
        }
    }

    private void SetSelection(AvtaarView view)
    {
        // The null check lets the first swap pass even when the cached view has no Selection
        // object assigned.
        if (CachedAvtaarView.Selection != null)
        {
            CachedAvtaarView.Selection.SetActive(false);
        }
        CachedAvtaarView = view;
        CachedAvtaarView.Selection.SetActive(true);
    }

    internal void SetSelectionID(int id)
    {
        // This only changes the cached view's id; the highlight does not move until a later
        // CheckSelection or SetSelection.
        CachedAvtaarView.Id = id;
    }

    public void OnAvtaarClick(AvtaarView view)
    {
        DPBottomHUDImage.sprite = view.Avtaar.sprite;
        // Alpha is forced to 1, so the background is opaque whatever alpha the avatar's colour
        // carries.
        BGBottomHUDImage.color = new Color(view.BG_Color.r, view.BG_Color.g, view.BG_Color.b, 1f);

        PlayerProfileImage.sprite = view.Avtaar.sprite;
        PlayerProfileBGImage.color = new Color(view.BG_Color.r, view.BG_Color.g, view.BG_Color.b, 1f);

        DalmelixTourneyManager.Instance.LocalTourneyData.PlayerProfileId = view.Id;
        FindObjectOfType<TourneyPopup>().SetProfile();
        SetSelection(view);

        OnAvtarSelectionClose();
    }

    public Avtaar GetAvtarFromId(int id)
    {
        var avtaar = PlayerProfileAvtaars.Find((avtar) => avtar.Id == id);
        if (avtaar != null)
        {
            return avtaar;
        }

        // An unknown id falls back to the first avatar; an empty list throws
        // ArgumentOutOfRangeException here.
        return PlayerProfileAvtaars[0];
    }

    public void OnPlayerAvtarEditClick()
    {
        AvtaarSelectionPopup.SetActive(true);
        AvtaarSelectionPopup.GetComponent<CanvasGroup>().interactable = true;
    }

    public void OnAvtarSelectionClose()
    {
        AvtaarSelectionPopup.GetComponent<PlaneTweener>().CloseDisable();

        // The first close after a profile pick sets the flag and opens the tourney popup. Later
        // closes only close the picker.
        if (!DalmelixTourneyManager.Instance.LocalTourneyData.IsProfileIdUpdated)
        {
            DalmelixTourneyManager.Instance.LocalTourneyData.IsProfileIdUpdated = true;
            FindObjectOfType<TourneyPopup>().Show();
        }
        AvtaarSelectionPopup.GetComponent<CanvasGroup>().interactable = false;
    }

    public void Hide()
    {
        PopupContent.GetComponent<PlaneTweener>().Close();
    }

    public void Show()
    {
        PopupContent.SetActive(true);
    }

    [System.Serializable]
    public class Avtaar
    {
        public Sprite Sprite;
        public Color Color;
        public int Id;
    }
}
