/*
 * The UI twin of TweenMeNonUI: shows and closes a panel with the same scale or alpha effect over
 * the same times, and calls the given callback when the tween ends. TweenMe.ShowEffect is the
 * inherited TweenMeNonUI.ShowEffect, so both name one enum.
 */
/// <summary>
/// Tweens a UI panel in and out.
/// </summary>
public class TweenMe : TweenMeNonUI
{
}
