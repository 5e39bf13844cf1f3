/*
 * Hands out Spine skeleton data per theme; an enum value minus one indexes the serialized array
 * for that kind of theme. Empty player and enemy entries load lazily from Resources under rootpath
 * and are cached back into the array. Rescue bird and background animal entries come only from
 * what the Inspector assigned. Start warms the cache with the first player character.
 */
using UnityEngine;
using Spine.Unity;

public class SpineLoader : Welrinor.WelrinorSingletonSafe<SpineLoader>
{
    [SerializeField]
    private SkeletonDataAsset[] rescuableAnimalsData;
    [SerializeField]
    private SkeletonDataAsset[] playableCharacterData;
    [SerializeField]
    private SkeletonDataAsset[] enemyCharacterData;
    [SerializeField]
    private SkeletonDataAsset[] backgroundAnimalData;

    /// <summary>
    /// Resources paths relative to rootpath, aligned by index with the asset arrays above; player
    /// paths are split on backslashes.
    /// </summary>
    [SerializeField]
    private string[] resuableAnimalsDataPath;
    [SerializeField]
    private string[] playableCharacterDataPath;
    [SerializeField]
    private string[] enemyCharacterDataPath;
    [SerializeField]
    private string[] backgroundAnimalDataPath;

    //rootpath for everything 
    [SerializeField]
    private string rootpath = "Spines/";


    void Awake()
    {
        base.Awake();
    }


    void Start()
    {
        this.GetSkeletonData(CharacterTheme.PlrCharacter_1);
    }

    public SkeletonDataAsset GetSkeletonData(CharacterTheme theme)
    {
        // Enum value 1 maps to slot 0. Only the upper bound is checked, so a value of 0 gives -1
        // and the array access throws.
        int index = (int)theme - 1;

        if (index >= this.playableCharacterData.Length)
        {
            return null;
        }

        if (this.playableCharacterData[index] == null)
        {
            string path = this.playableCharacterDataPath[index];
            // Backslash-separated segments are rejoined with forward slashes, and during Christmas
            // Xmas/ is inserted before the last segment. For example, A\B becomes A/B, or A/Xmas/B
            // during Christmas.
            string[] pathArray = path.Split('\\');
            path = string.Empty;
            for (int i = 0; i < pathArray.Length; i++)
            {
                if (i == pathArray.Length - 1 && Welrinor.WelrinorSingleton<SeasonalPackManager>.Instance.IsChristmas)
                {
                    path += "Xmas/";
                }

                path += pathArray[i] + (i != pathArray.Length - 1 ? "/" : string.Empty);
            }

            // Writing through out stores the result straight into the slot. A missing asset leaves
            // null there, so the next call tries to load it again.
            this.LoadSkeletonDataAsset(this.rootpath + path, out this.playableCharacterData[index]);
        }
        return this.playableCharacterData[index];
    }

    public SkeletonDataAsset GetSkeletonData(EnemyTheme theme)
    {
        int index = (int)theme - 1;

        if (index >= this.enemyCharacterData.Length)
        {
            return null;
        }

        if (this.enemyCharacterData[index] == null)
        {
            this.LoadSkeletonDataAsset(this.rootpath + this.enemyCharacterDataPath[index], out this.enemyCharacterData[index]);
        }
        return this.enemyCharacterData[index];
    }

    public SkeletonDataAsset GetSkeletonData(RescueBirdTheme theme)
    {
        int index = (int)theme - 1;

        if (index >= this.rescuableAnimalsData.Length)
        {
            return null;
        }

        return this.rescuableAnimalsData[index];
    }

    public SkeletonDataAsset GetSkeletonData(Animals theme)
    {
        int index = (int)theme - 1;

        if (index >= this.backgroundAnimalData.Length)
        {
            return null;
        }

        return this.backgroundAnimalData[index];
    }

    private void LoadSkeletonDataAsset(string path, out SkeletonDataAsset skeletonDataAsset)
    {
        skeletonDataAsset = Resources.Load<SkeletonDataAsset>(path);
    }
}
