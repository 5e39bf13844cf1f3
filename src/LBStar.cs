/*
 * Shows either a text value or a message image on a star entry. Awake caches the Image, its
 * starting sprite, the first WelrinorText child and the Image on the second child, and Set and
 * Reset call it first.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LBStar : MonoBehaviour
{
  WelrinorText myLevelText;
  Image img;
  Sprite defaultSprite;
  Image messageImg;
  void Awake()
  {
    if (img == null)
    {
      img = GetComponent<Image>();
      defaultSprite = img.sprite;
    }
    if (myLevelText == null)
    {
      myLevelText = GetComponentInChildren<WelrinorText>();
    }
    if (messageImg == null)
    {
      messageImg = transform.GetChild(1).GetComponent<Image>();
    }
  }
  public void Reset()
  {
    Awake();
    img.sprite = defaultSprite;
    myLevelText.Set(string.Empty);
  }
  public void Set(Sprite sr = null, string value = "", bool setChildImage = false)
  {
    Awake();
    if (sr != null)
    {
      (setChildImage ? messageImg : img).sprite = sr;
    }
    myLevelText.Set(value);
    // A non-empty value shows the text and hides the message image; an empty value does the
    // reverse.
    myLevelText.gameObject.SetActive(!string.IsNullOrEmpty(value));
    messageImg.gameObject.SetActive(string.IsNullOrEmpty(value));
  }
}
