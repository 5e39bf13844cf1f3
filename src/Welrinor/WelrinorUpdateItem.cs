/*
 * A plain record for one periodic update job: the IUpdate target, the interval in seconds, whether
 * to use unscaled time, and when it last ran. A new item stays inactive until Initialize fills
 * these fields in and sets isActive.
 */
namespace Welrinor
{
	/// <summary>
	/// Welrinor update item.
	/// </summary>
	public class WelrinorUpdateItem
	{
		/// <summary>
		/// The is active.
		/// </summary>
		public bool isActive;
		/// <summary>
		/// To update.
		/// </summary>
		public IUpdate toUpdate;
		/// <summary>
		/// The delay.
		/// </summary>
		public float delay;
		/// <summary>
		/// The ignore time scale.
		/// </summary>
		public bool ignoreTimeScale;
		/// <summary>
		/// The last update time.
		/// </summary>
		public float lastUpdateTime;
		/// <summary>
		/// Initializes a new instance of the <see cref="Welrinor.WelrinorUpdateItem"/> class.
		/// </summary>
		public WelrinorUpdateItem()
		{
			isActive = false;
		}
		/// <summary>
		/// Initialize the specified updater, delay and ignoreTimeScale.
		/// </summary>
		/// <param name="updater">Updater.</param>
		/// <param name="delay">Delay.</param>
		/// <param name="ignoreTimeScale">If set to <c>true</c> ignore time scale.</param>
		public void Initialize(IUpdate updater, float delay = 1f, bool ignoreTimeScale = true)
		{
			// Defaults are a one-second interval on unscaled time.
			toUpdate = updater;
			this.delay = delay;
			this.ignoreTimeScale = ignoreTimeScale;
			isActive = true;
			// float.MinValue makes the time since the last run huge for any clock value, so the
			// job counts as due straight away.
			lastUpdateTime = float.MinValue;
		}
	}
}
