// Stand-in for GUIAnimator's GEAnim (Gold Experience Team; no renderer): keeps the move-in/move-out settings, the element stays in place.
using System;
using UnityEngine;

namespace GUIAnimator
{
	internal static class NamespacePlaceholder { }
}

public class GEAnim : MonoBehaviour
{
	[Serializable]
	public class cMoveIn
	{
		public float Delay;
		public float Time = 1f;
	}

	[Serializable]
	public class cMoveOut
	{
		public float Delay;
		public float Time = 1f;
	}

	public cMoveIn m_MoveIn = new cMoveIn();
	public cMoveOut m_MoveOut = new cMoveOut();

	// No screen to move across: the element is already where a move-in ends, and a move-out has nothing to show.
	public void MoveIn() { }
	public void MoveOut() { }
}
