/*
 * Snapshot of the player's gems, lives, spins and purchased boosts; Initialize fills it from
 * ItemManager and BoostManager, and ToJson serializes it.
 */
using Welrinor;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Welrinor
{
public class GameStoreData
{
    public long Gems
    {
        get;
        set;
    }
    public long Life
    {
        get;
        set;
    }
    public long Spin
    {
        get;
        set;
    }

    public Dictionary<BoostType, int> Boosts { get; set; }

    public void Initialize()
    {
        Gems = ItemManager.Gems;
        Life = ItemManager.Lifes;
        Spin = ItemManager.Spins;
        // Without a BoostManager instance, Boosts keeps its previous value, which is null on a
        // fresh object.
        if (BoostManager.HasInstance)
        {
            Boosts = BoostManager.Instance.boostPurchased;
        }
    }

    public static void LoadedFromCloud(GameStoreData cloud) { }

    public string ToJson(Newtonsoft.Json.Formatting format = Newtonsoft.Json.Formatting.None)
    {
        return WelrinorJsonConvert.SerializeObjectIgnoreNull(this, format);
    }
}
}
