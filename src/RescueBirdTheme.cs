/// <summary>
/// Theme of the bird rescued in a level. The birds count from 1 (SpineLoader indexes its arrays with
/// value - 1); quest tasks store the name.
/// </summary>
public enum RescueBirdTheme
{
	None = 0,
	FlyAway_Bird_Blue = 1,
	FlyAway_Bird_Red,
	FlyAway_Bird_Yellow,
	FlyAway_Bird_Green,
	FlyAway_Bird_Pink,
	FlyAway_Bird_Purple,
	Attacking_Bird_First,
	Attacking_Bird_Second,
	Bird_DarkGreen_Obsolete,
	Bird_LightGreen_Obsolete
}
