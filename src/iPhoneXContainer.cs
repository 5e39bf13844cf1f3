/*
 * At Awake, sets this RectTransform's edge offsets to WelrinorUILib's UI offsets, negated when reverse
 * is set.
 */
using Welrinor;
using UnityEngine;

public class iPhoneXContainer : MonoBehaviour
{
    [SerializeField] bool reverse;

    void Awake()
    {
        var rt = GetComponent<RectTransform>();
        rt.offsetMin = WelrinorUILib.MinUIOffset * (reverse ? -1 : 1);
        rt.offsetMax = WelrinorUILib.MaxUIOffset * (reverse ? -1 : 1);
    }
}
