/// <summary>
/// What a rescued baby bird is doing on the ground.
/// </summary>
public enum RescueBirdStates
{
	Idle,
	Move
}
