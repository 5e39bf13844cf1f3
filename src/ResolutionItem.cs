using UnityEngine;

/// <summary>
/// Use this script when you want to activate the trigger at different level of screen resolution
/// </summary>
[ExecuteInEditMode]
public class ResolutionItem : MonoBehaviour
{
    public GameObject minObj;
    public GameObject maxObj;
    public float threshold = 0.74f;

    void OnEnable()
    {
        Check();
    }

    void Check()
    {
        float curRatio = (float)Screen.width / Screen.height;

        minObj.SetActive(curRatio < threshold);
        maxObj.SetActive(curRatio >= threshold);
    }
}
