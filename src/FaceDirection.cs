/// <summary>
/// Side a bird's face looks to when it flies.
/// </summary>
public enum FaceDirection
{
	Left,
	Right
}
