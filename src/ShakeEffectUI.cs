using System;
using UnityEngine;

public class ShakeEffectUI : MonoBehaviour
{
    public bool shake;
    [SerializeField] private float factor;
    private Vector3 startPosition;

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
    }
}
