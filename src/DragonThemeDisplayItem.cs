/*
 * Displays one enemy theme. On enable it hides itself when unlockedOnly is set and the theme is
 * locked (outside AppConfig.TEST); otherwise it finds or instantiates its skeleton from
 * CharacterUI/Enemies/ plus the enum name. In both cases it shows lockOnlyObj only while the theme
 * is locked. GetName maps each theme to its localized display string.
 */
using UnityEngine;
using Spine.Unity;
using Google2u;

public class DragonThemeDisplayItem : MonoBehaviour {

    public EnemyTheme me;

    public bool unlockedOnly = false;

    public GameObject lockOnlyObj;

    public SkeletonAnimation item;

	void OnEnable()
    {
        if (!AppConfig.TEST && this.unlockedOnly && !Welrinor.WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(this.me))
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.Validate();
        }

        // Runs even when the object was just deactivated above.
        if (this.lockOnlyObj != null)
        {
            this.lockOnlyObj.SetActive(!Welrinor.WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(this.me));
        }
    }

    private void Validate()
    {
        if (this.item == null)
        {
            this.item = this.GetComponentInChildren<SkeletonAnimation>();
        }

        if (this.item == null)
        {
            GameObject go = Instantiate(Resources.Load(GetPath())) as GameObject;
            go.transform.SetParent(this.transform, false);
            // Only the instance root is searched here; a later Validate looks through the
            // children.
            this.item = go.GetComponent<SkeletonAnimation>();
        }
    }

    private string GetPath()
    {
        return "CharacterUI/Enemies/" + this.me.ToString();
    }

    /// <summary>
    /// Static, so names can be shown without a display item.
    /// </summary>
    public static string GetName(EnemyTheme me)
    {
        switch (me)
        {
            case EnemyTheme.Minion_First:
            {
                return TextStrings.Get(Localization.rowIds.ID_MINION1);
            }

            case EnemyTheme.Minion_Second:
            {
                return TextStrings.Get(Localization.rowIds.ID_MINION2);
            }

            case EnemyTheme.Minion_Third:
            {
                return TextStrings.Get(Localization.rowIds.ID_MINION3);
            }

            case EnemyTheme.MiniBoss:
            {
                return TextStrings.Get(Localization.rowIds.ID_MINI_BOSS);
            }

            case EnemyTheme.Boss:
            {
                return TextStrings.Get(Localization.rowIds.ID_DRAGON_BOSS);
            }

            case EnemyTheme.Random:
            {
                return TextStrings.Get(Localization.rowIds.ID_RANDOM);
            }

            // Any value without a case gives an empty name rather than throwing.
            default:
            {
                return string.Empty;
            }
        }
    }
}
