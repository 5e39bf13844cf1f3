using Welrinor;
using UnityEngine;

public class CanonSheild : MonoBehaviour
{
    [SerializeField] private Canon        canon;
    [SerializeField] private GameObject   dummyCanon;
    [SerializeField] private SpriteRenderer canonMuzzleSheild;
    [SerializeField] private GameObject[] sheildParts;

    private void Update()
    {
        // Copied each frame so both follow the cannon's aim.
        canonMuzzleSheild.transform.eulerAngles = canon.transform.eulerAngles;
        dummyCanon.transform.eulerAngles = canon.transform.eulerAngles;
    }

    public void Show()
    {
        canonMuzzleSheild.sortingOrder = 3;
        dummyCanon.SetActive(false);
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        for (int i = 0; i < sheildParts.Length; i++)
        {
            // Cancelling first keeps a fade left over from Hide from overriding this fade back to
            // opaque white.
            LeanTween.cancel(sheildParts[i]);
            LeanTween.color(sheildParts[i], Color.white, 0.25f);
        }
        LeanTween.scale(gameObject, Vector3.one, 0.25f)
                 .setEaseOutBack()
                 .setOnComplete(() =>
                                {
                                    canonMuzzleSheild.sortingOrder =-1;
                                    dummyCanon.SetActive(true);
                                });
    }


    public void Hide()
    {
        canonMuzzleSheild.sortingOrder = 2;
        dummyCanon.SetActive(false);
        LeanTween.scale(gameObject, Vector3.one*2, 0.25f)
                 .setEaseOutBack()
                 .setOnComplete(() => gameObject.SetActive(false));
        
        var clearColor = new Color(1, 1, 1, 0);

        for (int i = 0; i < sheildParts.Length; i++)
        {
            LeanTween.color(sheildParts[i], clearColor, 0.25f);
        }
    }
}
