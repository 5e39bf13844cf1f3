/// <summary>
/// Enemy (dragon) theme. The enemies count from 1 (SpineLoader indexes its arrays with value - 1); 0 is the
/// unset default.
/// </summary>
public enum EnemyTheme
{
	None = 0,
	Minion_First = 1,
	Minion_Second,
	Minion_Third,
	MiniBoss,
	Boss,
	First_Mini_Boss,
	Dragon_Boss,
	DoubleBossOne,
	DoubleBossTwo,
	Random
}
