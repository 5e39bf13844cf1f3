/*
 * Drives the tournament popup's six tabs, Profile through LastSeason, as a horizontally swiped
 * ScrollRect in which each tab's normalized position is its index times 0.2. Each frame Update
 * reads mouse or first-touch input in SwipeCheck, which records a horizontal swipe direction. On
 * release, ScrollOnSwipe steps SnapPosition one tab over and calls SetUIAccordingToTab and the
 * matching TourneyPopup handler. SetUIAccordingToTab restyles everything for a tab: it toggles
 * content panels, moves and recolours the button highlight, scales icons, swaps button sprites and
 * premium artwork, and records CurrentTab. While no press is held, Reset eases the ScrollRect
 * toward SnapPosition one step per frame.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FF9.UI;
using Welrinor;
using Welrinor.Dalmelix.API;

/// <summary>
/// Animation management for Tournament UI
/// </summary>
public class TourneyUITransitions : MonoBehaviour {

    /// <summary>
    /// Images and objects that ChangePremiumUI switches between their normal and premium variants.
    /// </summary>
    public Image PopupBG;
    public Image HeaderBG;
    public Image Engrave;
    public GameObject NormalFlakes;
    public GameObject PremiumFlakes;
    public GameObject NormalTextInfo;
    public GameObject PremiumTextInfo;
    public GameObject RewardTextInfo;
    public GameObject PremiumHeaderText;
    public GameObject NormalHeaderText;

    /// <summary>
    /// Each normal sprite here has a premium counterpart, and ChangePremiumUI assigns one or the
    /// other.
    /// </summary>
    public Sprite PopupNormalBg;
    public Sprite PopupPremiumBg;
    public Sprite HeaderNormalBg;
    public Sprite HeaderPremiumBg;
    public Sprite EngraveNormalBg;
    public Sprite EngravePremium;

    /// <summary>
    /// The button transforms are the targets that GetHighlightTransform hands to the highlight. The
    /// Images get pressed or normal sprites: round for the Profile and LastSeason corner buttons
    /// and square for the rest.
    /// </summary>
    [Space, Header("Button Transform")]
    public Transform ProfileB;
    public Transform LeagueB;
    public Transform GlobalB;
    public Transform CountryB;
    public Transform PremiumB;
    public Transform LastSeasonB;
    public Image ProfileButton;
    public Image LeagueButton;
    public Image GlobalButton;
    public Image CountryButton;
    public Image PremiumButton;
    public Image LastSeasonButton;
    public Sprite SquareNormal;
    public Sprite SquarePressed;
    public Sprite RoundNormal;
    public Sprite RoundPressed;

    /// <summary>
    /// Serves both as the duration passed to the MovingQueue moves and as the Lerp fraction that
    /// Reset applies per frame, so a value of 0.2 closes a fifth of the remaining scroll gap each
    /// frame.
    /// </summary>
    [Space]
    public float TransitionTime;

    [Space]
    public MovingQueue TabMovingQ;

    /// <summary>
    /// Moved onto the selected button; SetButtonHighlightColorAndScale changes its Image colour and
    /// local scale per tab. Profile and LastSeason use the corner scale, and only Premium uses the
    /// premium colour.
    /// </summary>
    [Space]
    public MovingQueue ButtonHighlightMovingQ;
    public Color DefaultButtonHighlightColor;
    public Color PremiumButtonHighlightcolor;
    public Vector3 DefaultButtonHighlightScale;
    public Vector3 CornerButtonHighlightScale;
    public GameObject ScrollableContent;

    /// <summary>
    /// Declaration order matches the scroll order. SetSwipePosition maps each member to its index
    /// times 0.2, and Profile, the default value, is what CurrentTab starts as.
    /// </summary>
    public enum Tab { Profile, League, Global, Country, Premium, LastSeason }

    /// <summary>
    /// Normalized horizontal target for the ScrollRect: 0, 0.2, 0.4, 0.6, 0.8 or 1. Reset lerps the
    /// scroll toward it, and ScrollOnSwipe compares it against those values to find which tab is
    /// current.
    /// </summary>
    private float SnapPosition;
    public ScrollRect ScrollRectToSnap;
    private bool IsPanelChanged;
    private bool OverScrollRect;

    /// <summary>
    /// SwipeCheck sets these during a drag, ScrollOnSwipe reads them on release, and Reset clears
    /// them.
    /// </summary>
    private bool SwipeLeft, SwipeRight;

    /// <summary>
    /// StartTouch is the press point and SwipeDelta the current offset from it, both in screen
    /// pixels.
    /// </summary>
    private Vector2 StartTouch;
    private Vector2 SwipeDelta;

    private bool IsDragging;
    public float SwipeStartThreshold;

    public Transform ProfileIcon;
    public Transform LeagueIcon;
    public Transform GlobalIcon;
    public Transform CountryIcon;
    public Transform PremiumIcon;
    public Transform LastSeasonIcon;
    /// <summary>
    /// Receives the per-tab handler call after each swipe-driven tab change.
    /// </summary>
    public TourneyPopup TourneyPopup;
    public TourneyRewardPopupView TourneyRewardPopupView;

    private Tab CurrentTab;

    public RectTransform ProfileContent;
    public RectTransform LeagueContent;
    public RectTransform GlobalContent;
    public RectTransform CountryContent;
    public RectTransform PremiumContent;
    public RectTransform LastSeasonContent;

    /// <summary>
    /// Tolerance used when matching SnapPosition to the fixed tab positions, so the match does not
    /// rely on exact float equality.
    /// </summary>
    private const float EPSILON = 0.001f;

    /// <summary>
    /// Minimum drag length in pixels before a swipe direction is recorded; the check uses the full
    /// vector length, not just the horizontal part.
    /// </summary>
    public float SwipeThreshold = 10f;
    private Vector2 TouchPosition = Vector2.zero;
    /// <summary>
    /// When false, Update skips SwipeCheck entirely, so input changes no tab and Reset does not
    /// ease the scroll.
    /// </summary>
    public bool CanScroll = true;

    private void Awake()
    {
        // Starts on the Profile position, which matches CurrentTab's default value.
        SnapPosition = 0.0f;
    }

    private void OnEnable()
    {
        // Removing the handler before adding it keeps a single registration even if OnEnable runs
        // more than once.
        TourneyTimer.TourneyEnded -= OnTourneyEnd;
        TourneyTimer.TourneyEnded += OnTourneyEnd;
    }

    private void OnDisable()
    {
        TourneyTimer.TourneyEnded -= OnTourneyEnd;
    }

    private void Update()
    {
        if (CanScroll)
        {
            SwipeCheck();
        }
    }

    private void OnTourneyEnd()
    {
    }

    public void CollectReward()
    {
        // Hides the reward notice before the reward popup is shown.
        RewardTextInfo.SetActive(false);
        TourneyRewardPopupView.Show();
    }

    private void Reset()
    {
        // Lerp moves only a TransitionTime fraction of the gap per call. Because SwipeCheck calls
        // Reset every frame while not dragging, the scroll converges on SnapPosition over several
        // frames; e.g. position 0.2, target 0.4 and TransitionTime 0.25 give 0.25, then 0.2875.
        ScrollRectToSnap.horizontalNormalizedPosition = Mathf.Lerp(ScrollRectToSnap.horizontalNormalizedPosition, SnapPosition, TransitionTime);
        // Clearing the touch state and flags ends the gesture, so a stale delta cannot trigger
        // another tab change on the next release.
        StartTouch = SwipeDelta = Vector2.zero;
        IsDragging = false;
        SwipeLeft = SwipeRight = false;
    }

    private void MovePanelTo(float newPos)
    {
        // Only retargets; the scrolling itself happens in Reset.
        SnapPosition = newPos;
    }

    /// <summary>
    /// Checking for user swiping
    /// </summary>
    private void SwipeCheck()
    {
        // Mouse input is handled first; the touch branch below can overwrite StartTouch when both
        // report a press in the same frame.
        if (Input.GetMouseButtonDown(0))
        {
            StartTouch = Input.mousePosition;
            IsDragging = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // On release the flags still hold the direction recorded on earlier frames, because
            // SwipeDelta is not refreshed before this call.
            ScrollOnSwipe();
            Reset();
        }

        // Only the first touch is tracked; any further fingers are ignored.
        if (Input.touches.Length > 0)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                StartTouch = Input.touches[0].position;
                IsDragging = true;
            }
            else if (Input.touches[0].phase == TouchPhase.Canceled || Input.touches[0].phase == TouchPhase.Ended)
            {
                ScrollOnSwipe();
                Reset();
            }
        }

        // While a press is held, SwipeDelta is refreshed from the touch if there is one, else from
        // the held mouse button. With no press, Reset runs every frame and eases the scroll toward
        // SnapPosition.
        if (IsDragging)
        {
            if (Input.touches.Length > 0)
            {
                SwipeDelta = Input.touches[0].position - StartTouch;
            }
            else if (Input.GetMouseButton(0))
            {
                SwipeDelta = (Vector2)Input.mousePosition - StartTouch;
            }
        }
        else
            Reset();

        // Vertical drags are ignored: e.g. a delta of (-50, 10) with threshold 10 has a length of
        // about 51 and |x| > |y|, so SwipeLeft is set, while (5, 40) sets nothing. A flag stays
        // set until Reset, so a drag that crosses both ways sets both and ScrollOnSwipe favours
        // SwipeLeft.
        if (SwipeDelta.magnitude > SwipeThreshold)
        {
            float x = SwipeDelta.x;
            float y = SwipeDelta.y;
            if (Mathf.Abs(x) > Mathf.Abs(y))
            {
                if (x < 0)
                {
                    SwipeLeft = true;
                }
                else
                {
                    SwipeRight = true;
                }
            }
        }
    }

    /// <summary>
    /// Animate when user swipe
    /// </summary>
    private void ScrollOnSwipe()
    {
        // Swipes change nothing unless the tourney manager allows the UI to be shown; the flags
        // are still cleared by the Reset that follows in SwipeCheck.
        if (DalmelixTourneyManager.Instance.CanShowTourneyUI())
        {
            // A left swipe advances one tab in the order Profile to LastSeason; at 1 (LastSeason)
            // no branch matches and the position stays.
            if (SwipeLeft)
            {
                // Each branch sets SnapPosition and restyles the UI, which sets the same position
                // again through SetSwipePosition. It then tells TourneyPopup to load that tab.
                if (Math.Abs(SnapPosition) < EPSILON)
                {
                    SnapPosition = 0.2f;
                    SetUIAccordingToTab(Tab.League);
                    TourneyPopup.OnLeagueButtonClick();
                }
                else if (Math.Abs(SnapPosition - 0.2f) < EPSILON)
                {
                    SnapPosition = 0.4f;
                    SetUIAccordingToTab(Tab.Global);
                    TourneyPopup.OnGlobalButtonClick();
                }
                else if (Math.Abs(SnapPosition - 0.4f) < EPSILON)
                {
                    SnapPosition = 0.6f;
                    SetUIAccordingToTab(Tab.Country);
                    TourneyPopup.OnCountryButtonClick();
                }
                else if (Math.Abs(SnapPosition - 0.6f) < EPSILON)
                {
                    SnapPosition = 0.8f;
                    SetUIAccordingToTab(Tab.Premium);
                    TourneyPopup.OnPremiumButtonClick();
                }
                else if (Math.Abs(SnapPosition - 0.8f) < EPSILON)
                {
                    SnapPosition = 1f;
                    SetUIAccordingToTab(Tab.LastSeason);
                    TourneyPopup.OnLastSeasonClick();
                }

                Reset();

            }
            else if (SwipeRight)
            {
                // A right swipe moves back one tab; at 0 (Profile) no branch matches.
                if (Math.Abs(SnapPosition - 1f) < EPSILON)
                {
                    SnapPosition = 0.8f;
                    SetUIAccordingToTab(Tab.Premium);
                    TourneyPopup.OnPremiumButtonClick();
                }
                else if (Math.Abs(SnapPosition - 0.8f) < EPSILON)
                {
                    SnapPosition = 0.6f;
                    SetUIAccordingToTab(Tab.Country);
                    TourneyPopup.OnCountryButtonClick();
                }
                else if (Math.Abs(SnapPosition - 0.6f) < EPSILON)
                {
                    SnapPosition = 0.4f;
                    SetUIAccordingToTab(Tab.Global);
                    TourneyPopup.OnGlobalButtonClick();
                }
                else if (Math.Abs(SnapPosition - 0.4f) < EPSILON)
                {
                    SnapPosition = 0.2f;
                    SetUIAccordingToTab(Tab.League);
                    TourneyPopup.OnLeagueButtonClick();
                }
                else if (Math.Abs(SnapPosition - 0.2f) < EPSILON)
                {
                    SnapPosition = 0f;
                    SetUIAccordingToTab(Tab.Profile);
                    TourneyPopup.OnPlayerProfileClick();
                }

                Reset();
            }
        }
    }

    /// <summary>
    /// Values outside the enum fall back to the League button.
    /// </summary>
    private Transform GetHighlightTransform(Tab tab)
    {
        switch (tab)
        {
            case Tab.Profile:
                return ProfileB;
            case Tab.League:
                return LeagueB;
            case Tab.Global:
                return GlobalB;
            case Tab.Country:
                return CountryB;
            case Tab.Premium:
                return PremiumB;
            case Tab.LastSeason:
                return LastSeasonB;
            default:
                return LeagueB;
        }
    }

    private void MoveTab(Vector3 position)
    {
        // Moves the tab strip in local space and logs an error on every call that points callers
        // to SetSwipePosition.
        TabMovingQ.moveToLocal(position, TransitionTime);
        Debug.LogError("MoveTab(Vector3) is depricated, use SetSwipePosition(Tab) instead");
    }

    private void MoveButtonHighlight(Vector3 position)
    {
        ButtonHighlightMovingQ.moveToLocal(position, TransitionTime);
    }

    /// <summary>
    /// Targets the world position, unlike the Vector3 overload, which moves in local space.
    /// </summary>
    private void MoveButtonHighlight(Transform transform)
    {
        ButtonHighlightMovingQ.moveTo(transform.position, TransitionTime);
    }

    /// <summary>
    /// Public entry for tab changes from outside this class; selecting the current tab does
    /// nothing.
    /// </summary>
    public void MoveUITo(Tab tab)
    {
        if (tab != CurrentTab)
            SetUIAccordingToTab(tab);
    }

    private void SetUIAccordingToTab(Tab tab)
    {
        // The implicit bool check on this skips the work once the component has been destroyed.
        // Comparing with CurrentTab avoids restyling and replaying the sound for the tab already
        // shown.
        if (this && tab != CurrentTab)
        {
            SetTabsActive(tab);
            MoveButtonHighlight(GetHighlightTransform(tab));
            SetIconScale(tab);
            SetButtonHighlightColorAndScale(tab);
            SetSwipePosition(tab);
            SetButtonClickImage(tab);
            ChangePremiumUI(tab == Tab.Premium);

            // CurrentTab is updated only after every styling step, so the guard above compares
            // against the previous tab.
            CurrentTab = tab;
            // Plays the shared swap effect at 0.9 volume on each tab change.
            BaseManager.Instance.mySource.PlayOneShot(BaseManager.Instance.ingameEffect.swap, 0.9f);
        }
    }

    /// <summary>
    /// Set button scale & color according to tab
    /// </summary>
    /// <param name="tab"></param>
    private void SetButtonHighlightColorAndScale(Tab tab)
    {
        switch (tab)
        {
            case Tab.Profile:
                {
                    ButtonHighlightMovingQ.gameObject.transform.localScale = CornerButtonHighlightScale;
                    ButtonHighlightMovingQ.GetComponent<Image>().color = DefaultButtonHighlightColor;
                }
                break;
            case Tab.League:
            case Tab.Global:
            case Tab.Country:
                {
                    ButtonHighlightMovingQ.gameObject.transform.localScale = DefaultButtonHighlightScale;
                    ButtonHighlightMovingQ.GetComponent<Image>().color = DefaultButtonHighlightColor;
                }
                break;
            case Tab.Premium:
                {
                    ButtonHighlightMovingQ.gameObject.transform.localScale = DefaultButtonHighlightScale;
                    ButtonHighlightMovingQ.GetComponent<Image>().color = PremiumButtonHighlightcolor;
                }
                break;
            case Tab.LastSeason:
                {
                    ButtonHighlightMovingQ.gameObject.transform.localScale = CornerButtonHighlightScale;
                    ButtonHighlightMovingQ.GetComponent<Image>().color = DefaultButtonHighlightColor;
                }
                break;
        }
    }

    private void SetTabsActive(Tab tab)
    {
        // Keeps the chosen tab's content active together with its immediate neighbours in scroll
        // order and deactivates the rest; e.g. Global keeps League, Global and Country. The end
        // tabs have one neighbour, so Profile keeps only Profile and League.
        switch (tab)
        {
            case Tab.Profile:
                {
                    ProfileContent.gameObject.SetActive(true);
                    LeagueContent.gameObject.SetActive(true);
                    CountryContent.gameObject.SetActive(false);
                    GlobalContent.gameObject.SetActive(false);
                    PremiumContent.gameObject.SetActive(false);
                    LastSeasonContent.gameObject.SetActive(false);
                }
                break;
            case Tab.League:
                {
                    ProfileContent.gameObject.SetActive(true);
                    LeagueContent.gameObject.SetActive(true);
                    GlobalContent.gameObject.SetActive(true);
                    CountryContent.gameObject.SetActive(false);
                    PremiumContent.gameObject.SetActive(false);
                    LastSeasonContent.gameObject.SetActive(false);
                }
                break;
            case Tab.Global:
                {
                    ProfileContent.gameObject.SetActive(false);
                    LeagueContent.gameObject.SetActive(true);
                    GlobalContent.gameObject.SetActive(true);
                    CountryContent.gameObject.SetActive(true);
                    PremiumContent.gameObject.SetActive(false);
                    LastSeasonContent.gameObject.SetActive(false);
                }
                break;
            case Tab.Country:
                {
                    ProfileContent.gameObject.SetActive(false);
                    LeagueContent.gameObject.SetActive(false);
                    GlobalContent.gameObject.SetActive(true);
                    CountryContent.gameObject.SetActive(true);
                    PremiumContent.gameObject.SetActive(true);
                    LastSeasonContent.gameObject.SetActive(false);
                }
                break;
            case Tab.Premium:
                {
                    ProfileContent.gameObject.SetActive(false);
                    LeagueContent.gameObject.SetActive(false);
                    GlobalContent.gameObject.SetActive(false);
                    CountryContent.gameObject.SetActive(true);
                    PremiumContent.gameObject.SetActive(true);
                    LastSeasonContent.gameObject.SetActive(true);
                }
                break;
            case Tab.LastSeason:
                {
                    ProfileContent.gameObject.SetActive(false);
                    LeagueContent.gameObject.SetActive(false);
                    GlobalContent.gameObject.SetActive(false);
                    CountryContent.gameObject.SetActive(false);
                    PremiumContent.gameObject.SetActive(true);
                    LastSeasonContent.gameObject.SetActive(true);
                }
                break;
        }
    }

    private void CheckVisibleUI()
    {
        // Each panel is active only while IsVisibleFrom reports it as visible to the main camera.
        ProfileContent.gameObject.SetActive(ProfileContent.IsVisibleFrom(Camera.main));
        LeagueContent.gameObject.SetActive(LeagueContent.IsVisibleFrom(Camera.main));
        CountryContent.gameObject.SetActive(CountryContent.IsVisibleFrom(Camera.main));
        GlobalContent.gameObject.SetActive(GlobalContent.IsVisibleFrom(Camera.main));
        PremiumContent.gameObject.SetActive(PremiumContent.IsVisibleFrom(Camera.main));
        LastSeasonContent.gameObject.SetActive(LastSeasonContent.IsVisibleFrom(Camera.main));
    }

    private void SetButtonClickImage(Tab tab)
    {
        switch (tab)
        {
            case Tab.Profile:
                {
                    // Each case resets all six buttons first, so only the selected one shows a
                    // pressed sprite.
                    ResetAllButtons();
                    ProfileButton.sprite = RoundPressed;
                }
                break;
            case Tab.League:
                {
                    ResetAllButtons();
                    LeagueButton.sprite = SquarePressed;
                }
                break;
            case Tab.Global:
                {
                    ResetAllButtons();
                    GlobalButton.sprite = SquarePressed;
                }
                break;
            case Tab.Country:
                {
                    ResetAllButtons();
                    CountryButton.sprite = SquarePressed;
                }
                break;
            case Tab.Premium:
                {
                    ResetAllButtons();
                    PremiumButton.sprite = SquarePressed;
                }
                break;
            case Tab.LastSeason:
                {
                    ResetAllButtons();
                    LastSeasonButton.sprite = RoundPressed;
                }
                break;
        }
    }

    private void ResetAllButtons()
    {
        ProfileButton.sprite = RoundNormal;
        LeagueButton.sprite = SquareNormal;
        GlobalButton.sprite = SquareNormal;
        CountryButton.sprite = SquareNormal;
        PremiumButton.sprite = SquareNormal;
        LastSeasonButton.sprite = RoundNormal;
    }

    private void SetSwipePosition(Tab tab)
    {
        // Same positions that ScrollOnSwipe uses: tab index times 0.2.
        switch (tab)
        {
            case Tab.Profile:
                SnapPosition = 0f;
                break;
            case Tab.League:
                SnapPosition = 0.2f;
                break;
            case Tab.Global:
                SnapPosition = 0.4f;
                break;
            case Tab.Country:
                SnapPosition = 0.6f;
                break;
            case Tab.Premium:
                SnapPosition = 0.8f;
                break;
            case Tab.LastSeason:
                SnapPosition = 1f;
                break;
        }
    }

    /// <summary>
    /// Set selected icon scale to Tab
    /// </summary>
    /// <param name="tab"></param>
    private void SetIconScale(Tab tab)
    {
        // All icons go back to scale 1 before the selected one is enlarged to 1.1, so at most one
        // stays enlarged.
        ResetIcons();
        switch (tab)
        {
            case Tab.Profile:
                {
                    ProfileIcon.localScale = 1.1f * Vector3.one;
                }
                break;
            case Tab.League:
                {
                    LeagueIcon.localScale = 1.1f * Vector3.one;
                }
                break;
            case Tab.Global:
                {
                    GlobalIcon.localScale = 1.1f * Vector3.one;
                }
                break;
            case Tab.Country:
                {
                    CountryIcon.localScale = 1.1f * Vector3.one;
                }
                break;
            case Tab.Premium:
                {
                    PremiumIcon.localScale = 1.1f * Vector3.one;
                }
                break;
            case Tab.LastSeason:
                {
                    LastSeasonIcon.localScale = 1.1f * Vector3.one;
                }
                break;
        }
    }

    private IEnumerator ScaleTo(Transform transform, float scale)
    {
        yield return null;
        while (transform.localScale.x != scale)
        {
            transform.localScale = Mathf.Lerp(transform.localScale.x, scale, TransitionTime) * Vector3.one;
        }
    }

    /// <summary>
    /// Set all icon to original scale
    /// </summary>
    private void ResetIcons()
    {
        ProfileIcon.localScale = 1f * Vector3.one;
        LeagueIcon.localScale = 1f * Vector3.one;
        GlobalIcon.localScale = 1f * Vector3.one;
        CountryIcon.localScale = 1f * Vector3.one;
        PremiumIcon.localScale = 1f * Vector3.one;
        LastSeasonIcon.localScale = 1f * Vector3.one;
    }

    private void ChangePremiumUI(bool on)
    {
        // Premium artwork and texts replace the normal ones; each object in a normal/premium pair
        // is set opposite to its partner.
        if (on)
        {
            PremiumTextInfo.gameObject.SetActive(true);
            NormalTextInfo.gameObject.SetActive(false);
            PopupBG.sprite = PopupPremiumBg;
            HeaderBG.sprite = HeaderPremiumBg;
            Engrave.sprite = EngravePremium;
            PremiumFlakes.SetActive(true);
            NormalFlakes.SetActive(false);
            PremiumHeaderText.SetActive(true);
            NormalHeaderText.SetActive(false);
        }
        else
        {
            PopupBG.sprite = PopupNormalBg;
            HeaderBG.sprite = HeaderNormalBg;
            Engrave.sprite = EngraveNormalBg;
            NormalFlakes.SetActive(true);
            PremiumFlakes.SetActive(false);
            PremiumTextInfo.gameObject.SetActive(false);
            PremiumHeaderText.SetActive(false);
            NormalHeaderText.SetActive(true);
            NormalTextInfo.gameObject.SetActive(true);
        }
    }
}
