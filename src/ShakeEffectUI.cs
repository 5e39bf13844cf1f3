/*
 * Jitters a UI element around the anchored position it had at Awake while shake is true, and puts
 * it back once when shake turns off.
 */
using System;
using UnityEngine;

public class ShakeEffectUI : MonoBehaviour
{
    public bool shake;
    [SerializeField] private float factor;
    private Vector3 startPosition;
    private bool wasShaking;

    private RectTransform rectTransform;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        startPosition = rectTransform.anchoredPosition3D ;
    }


    void Update()
    {
        if (shake)
            rectTransform.anchoredPosition3D = startPosition + UnityEngine.Random.insideUnitSphere * factor;
        else if (wasShaking)
            rectTransform.anchoredPosition3D = startPosition;
        wasShaking = shake;
    }
}
