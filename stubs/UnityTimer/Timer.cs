// Stand-in for UnityTimer (akbiggs): the game names UnityTimer.Timer only in `using` lines.
namespace UnityTimer
{
	public class Timer { }
}
