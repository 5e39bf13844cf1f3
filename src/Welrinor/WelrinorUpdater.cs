/*
 * Base for components that refresh at an interval rather than every frame: while enabled the
 * component is registered with WelrinorUpdateManager, which calls WelrinorUpdate once at once and
 * then every second of real time by default. SetUpdateConfig changes the interval and clock.
 * Subclasses that declare their own OnEnable or OnDisable must call the base ones.
 */
using UnityEngine;

namespace Welrinor
{
	/// <summary>
	/// Welrinor updater.
	/// </summary>
	public class WelrinorUpdater : MonoBehaviour, IUpdate
	{
		private float delay = 1f;
		private bool ignoreTimeScale = true;
		private int? updateId;

		/// <summary>
		/// Sets the interval in seconds (0 runs every frame) and whether it counts real time.
		/// </summary>
		protected void SetUpdateConfig(float delay, bool ignoreTimeScale)
		{
			this.delay = delay;
			this.ignoreTimeScale = ignoreTimeScale;
			if (updateId.HasValue)
			{
				Register();
			}
		}

		protected void OnEnable()
		{
			Register();
		}

		protected void OnDisable()
		{
			updateId = WelrinorUpdateManager.DeRegister(updateId);
		}

		private void Register()
		{
			updateId = WelrinorUpdateManager.DeRegister(updateId);
			updateId = WelrinorUpdateManager.Register(this, delay, ignoreTimeScale);
		}

		/// <summary>
		/// Called at the configured interval while enabled.
		/// </summary>
		protected virtual void WelrinorUpdate()
		{
		}

		void IUpdate.WelrinorUpdate()
		{
			WelrinorUpdate();
		}
	}
}
