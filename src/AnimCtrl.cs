using Spine.Unity;

/// <summary>
/// Looks up animations in a character's Spine skeleton data.
/// </summary>
public static class AnimCtrl
{
	public static bool IsValidAnimation(SkeletonAnimation skeletonAnimation, string animationName)
	{
		return FindAnimation(skeletonAnimation, animationName) != null;
	}

	/// <summary>
	/// Length in seconds, or 0 for an unknown animation.
	/// </summary>
	public static float GetAnimationDuration(SkeletonAnimation skeletonAnimation, string animationName)
	{
		Spine.Animation animation = FindAnimation(skeletonAnimation, animationName);
		return animation != null ? animation.Duration : 0f;
	}

	static Spine.Animation FindAnimation(SkeletonAnimation skeletonAnimation, string animationName)
	{
		if (skeletonAnimation == null || string.IsNullOrEmpty(animationName) || skeletonAnimation.Skeleton == null)
		{
			return null;
		}
		return skeletonAnimation.Skeleton.Data.FindAnimation(animationName);
	}
}
