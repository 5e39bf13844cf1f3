using UnityEngine;

public class DoNotDestroy : MonoBehaviour
{
    // Use this for initialization
    private void Awake ()
    {
        DontDestroyOnLoad(gameObject);
    }
}
