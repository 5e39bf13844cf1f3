// Stand-in for Soft Mask's SoftMask component (namespace SoftMasking; no renderer): a component that can be enabled or disabled.
using UnityEngine.EventSystems;

namespace SoftMasking
{
	public class SoftMask : UIBehaviour { }
}
