using DG.Tweening;
using TMPro;
using UnityEngine;

public class GiftView : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


}
