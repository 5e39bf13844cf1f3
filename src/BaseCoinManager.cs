/*
 * Keeps a coin balance in an anti-cheat obscured int, loads it from PlayerPrefs under a key with a
 * default, writes it back after each change and raises NumCoinsChanged after every load and save.
 * Awake loads using the current field values, and Initialize lets a subclass replace the default
 * and key and then reload. The infinite flag blocks Add and Set and makes Subtract always succeed.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BaseCoinManager : MonoBehaviour
{
    /// <summary>
    /// Balance shown while infinite mode is on; CheckCoins sets it in memory only and never saves
    /// it.
    /// </summary>
    public const int INFINITE = 100000;
    
    protected ObscuredInt numCoins;
    public ObscuredBool hasInfiniteCoins = false;
    int DEFAULT_STARTING_COINS = 10;
    public string LOCAL_NUM_COINS_KEY = string.Empty;

    /// <summary>
    /// Starts as a no-op, so MyInitialize and Save can invoke it even with no subscribers;
    /// listeners attach with +=.
    /// </summary>
    public System.Action NumCoinsChanged = () =>
    {
      
    };

    /// <summary>
    /// Reloads after swapping default and key, so a balance read earlier under the old key is
    /// replaced.
    /// </summary>
    protected void Initialize(int defaultCoins, string ppKey)
    {
        DEFAULT_STARTING_COINS = defaultCoins;
        LOCAL_NUM_COINS_KEY = ppKey;
        MyInitialize();
    }

    void MyInitialize()
    {
        // A missing key yields the default: the first run after Initialize(10, ...) gives 10
        // coins.
        numCoins = PlayerPrefs.GetInt(LOCAL_NUM_COINS_KEY, DEFAULT_STARTING_COINS);
        NumCoinsChanged();
    }

    void Awake()
    {
        MyInitialize();
    }

    public void CheckCoins()
    {
        // Save is not called, so PlayerPrefs keeps the real balance while INFINITE is shown.
        if (hasInfiniteCoins)
        {
            numCoins = INFINITE;
            NumCoinsChanged();
        }
    }

    public void Add (int value)
    {
        if (hasInfiniteCoins) {
            WelrinorLog.Dbg("Infinite coins: Not adding any coins");
            return;
        }
        // Zero or negative amounts are ignored, so Add can never lower the balance.
        if (value > 0) {
            numCoins = numCoins + value;
            Save();
        }
    }

    public void Set (int value)
    {
        if (hasInfiniteCoins)
        {
            WelrinorLog.Dbg("Infinite coins: Not etting any coins");
            return;
        }
        // Only positive values are stored, so Set(0) leaves the balance unchanged.
        if (value > 0) {
            numCoins = value;
            Save();
        }
    }

    public bool Subtract (int value)
    {
        if (hasInfiniteCoins) { return true; }
        // With 5 coins, Subtract(7) returns false and changes nothing, while Subtract(5) leaves 0
        // and saves.
        if (numCoins >= value) {
            numCoins = numCoins - value;
            Save();
            return true;
        } else {
            return false;
        }
    }

    public int GetCoins() {
        return numCoins;
    }
    
    protected virtual void Save()
    {
        PlayerPrefs.SetInt(LOCAL_NUM_COINS_KEY, numCoins);
        NumCoinsChanged();
    }
}
