/*
 * Displays one player character theme. On enable it hides itself when unlockedOnly is set and the
 * theme is locked (outside AppConfig.TEST). Otherwise it makes sure a SkeletonAnimation exists,
 * either found in children or instantiated from CharacterUI/Players/ plus the enum name. Show
 * places the skeleton's parent at one of two Inspector position and scale pairs, one for the theme
 * screen and one for the unlock popup, then plays the TweenMeNonUI show.
 */
using UnityEngine;
using Spine.Unity;

public class CharacterThemeDisplayItem : MonoBehaviour {

    public CharacterTheme me;

    public bool unlockedOnly = false;

    public SkeletonAnimation item;

    [Header("Position and Scale for UnlockUI")]
    [SerializeField]
    private Vector3 positionUnlockUI;

    [SerializeField]
    private Vector3 scaleUnlockUI;

    [Header("Position and Scale for ThemeUI")]
    [SerializeField]
    private Vector3 positionThemeUI;

    [SerializeField]
    private Vector3 scaleThemeUI;

	void OnEnable()
    {
        if (!AppConfig.TEST)
        {
            if (this.unlockedOnly && !Welrinor.WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(this.me))
            {
                this.gameObject.SetActive(false);
                // Returning skips Validate, so a hidden item never instantiates its prefab.
                return;
            }
        }

        this.Validate();
    }

    public string GetName()
    {
        return this.me.GetName();
    }

    public int GetMyUnlockLevel()
    {
        // Returns 0 when there is no manager instance, no map, or no entry for this theme.
        if (Welrinor.WelrinorSingleton<UnlockManager>.HasInstance &&Welrinor.WelrinorSingleton<UnlockManager>.Instance.characterThemeUnlockMap != null && Welrinor.WelrinorSingleton<UnlockManager>.Instance.characterThemeUnlockMap.ContainsKey(this.me))
        {
            return Welrinor.WelrinorSingleton<UnlockManager>.Instance.characterThemeUnlockMap[this.me];
        }
        return 0;
    }

    public void Validate()
    {
        if (this.item == null)
        {
            this.item = this.GetComponentInChildren<SkeletonAnimation>();
        }

        if (this.item == null)
        {
            // Resources.Load yields null for a missing prefab, and Instantiate then throws.
            GameObject go = Instantiate(Resources.Load(GetPath())) as GameObject;
            go.transform.SetParent(this.transform, false);
            this.item = go.GetComponentInChildren<SkeletonAnimation>();
        }
    }

    public void SetCharacterPositionAndScale(bool isThemeUI)
    {
        this.Validate();
        this.item.transform.parent.localPosition = isThemeUI ? this.positionThemeUI : this.positionUnlockUI;
        this.item.transform.parent.localScale = isThemeUI ? this.scaleThemeUI : this.scaleUnlockUI;
    }

    public void Show(bool isThemeUI)
    {
        this.SetCharacterPositionAndScale(isThemeUI);
        this.GetComponent<TweenMeNonUI>().Show();
    }

    private string GetPath()
    {
        return "CharacterUI/Players/" + this.me.ToString();
    }
}
