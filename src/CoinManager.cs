/*
 * Turns the coin manager into a lazily created, scene-persistent singleton. Instance first looks
 * for an existing component in the scene and otherwise builds a new GameObject kept across scene
 * loads. Awake destroys any second copy. Once the registered instance is destroyed or the app
 * quits, a static flag makes Instance return null and HasInstance false. Initialize supplies a
 * default of 10 coins and a fixed prefs key.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CoinManager : BaseCoinManager
{
    /// <summary>
    /// Cached instance shared by every caller; Awake and the Instance getter both set it.
    /// </summary>
    private static CoinManager _instance;
    /// <summary>
    /// Serializes the find-or-create step so two callers cannot each create an object.
    /// </summary>
    private static object _lock = new object();

    /// <summary>
    /// Set once on quit or on destruction of the registered instance; nothing shown resets it.
    /// </summary>
    private static bool applicationIsQuitting = false;

    public static bool HasInstance {
        get {
            if (applicationIsQuitting) { return false;}
            // Reading Instance here can create a new manager if none exists yet.
            return Instance != null;
        }
    }

    public static CoinManager Instance
    {
        get
        {

            if (applicationIsQuitting)
            {
                WelrinorLog.Error(typeof(CoinManager) +
                    " [Welrinor.Singleton] is already destroyed. Returning null. " +
                    "Please check HasInstance first before accessing instance in destructor.");
                return null;
            }

            lock (_lock)
            {
                // An instance already in the scene is reused before a new one is built.
                if (_instance == null)
                {
                    _instance = (CoinManager)FindObjectOfType(typeof(CoinManager));
                }

                if (_instance == null && !applicationIsQuitting)
                {
                    GameObject singleton = new GameObject();
                    _instance = singleton.AddComponent<CoinManager>();
                    singleton.name = (typeof(CoinManager)).ToString() + " [Welrinor.SingleTon]";

                    // The created object survives scene loads, matching what Awake does for
                    // scene-placed copies.
                    DontDestroyOnLoad(singleton);
                }

                return _instance;
            }
        }
    }

    protected void Awake()
    {
        // Unity's bool conversion treats a destroyed object as false, so a stale reference lets
        // this copy take over.
        if (_instance && _instance != this)
        {
            WelrinorLog.Info(gameObject.name + " : Destroying double instance.");
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void OnDestroy()
    {
        // Only the registered instance sets the quitting flag; duplicates destroyed in Awake fail
        // this check.
        if (!applicationIsQuitting && _instance == this)
        {
            AppIsQuiting();
            applicationIsQuitting = true;
        }
    }

    public void OnApplicationQuit()
    {
        if (!applicationIsQuitting)
        {
            AppIsQuiting();
            applicationIsQuitting = true;
        }
    }

    /// <summary>
    /// Hook for subclasses, run once just before the quitting flag is set.
    /// </summary>
    protected virtual void AppIsQuiting()
    {
    }

    public void Initialize()
    {
        // Every call uses the same key, so all CoinManager instances share one saved balance.
        Initialize(10, "SampleCoinManagerKey");
    }
}
