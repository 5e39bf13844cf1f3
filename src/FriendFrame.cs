/*
 * Sets the frame sprite on the attached Image, picking the default or invitable frame from
 * SpriteLoader.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

[RequireComponent(typeof(Image))]
public class FriendFrame : MonoBehaviour
{
  private Image img;
  void Awake()
  {
    if (img == null)
    {
      img = GetComponent<Image>();
    }
  }
  /// <summary>
  /// Shows the default frame for any level value.
  /// </summary>
  public void SetLevel(int level)
  {
    SetImageSprite(WelrinorSingletonSafe<SpriteLoader>.Instance.frames.defaultFrame);
  }
  public void Reset()
  {
    SetImageSprite(WelrinorSingletonSafe<SpriteLoader>.Instance.frames.defaultFrame);
  }
  public void SetInvitable()
  {
    SetImageSprite(WelrinorSingletonSafe<SpriteLoader>.Instance.frames.invitableFrame);
  }
  void SetImageSprite(Sprite sp)
  {
    // Calling Awake first fills img when this runs before Unity has awakened the component.
    Awake();
    img.sprite = sp;
  }
}
