/*
 * Show turns on the object group for the current aiming mode and starts listening to the shared
 * event. Close stops listening and hides the panel through its PlaneTweener. Picking a mode writes
 * the user setting and fires the event, which refreshes this panel and the button.
 */
using UnityEngine;
using UnityEngine.Events;
using Welrinor;
public class AimingController : MonoBehaviour
{
	/// <summary>
	/// The event is static, so one invocation reaches every listener, and listeners must remove
	/// themselves, as Close and the button's OnDisable do.
	/// </summary>
	public static UnityEvent OnAimSettingUpdate = new UnityEvent();
    private PlaneTweener tweenMe;
	[SerializeField] GameObject[] tapToShootObj;
	[SerializeField] GameObject[] tapAndShootObj;


	public void Show()
	{
		if(!WelrinorSetting.HasInstance || WelrinorSetting.Instance.userSetting == null)
			return;
		tweenMe = GetComponent<PlaneTweener>();
		if(tweenMe != null)
			tweenMe.Show();

		SwitchEnable(ref tapToShootObj, WelrinorSetting.Instance.userSetting.tapToShoot);
		SwitchEnable(ref tapAndShootObj, !WelrinorSetting.Instance.userSetting.tapToShoot);

		OnAimSettingUpdate.AddListener(OnAimTypeChange);
	}

    public void Close()
    {
		OnAimSettingUpdate.RemoveListener(OnAimTypeChange);

        if (tweenMe != null)
            tweenMe.CloseDisable();
    }

	public void OnClick (bool isTapToShoot)
	{
		ChangeGameType(isTapToShoot);
	}

	private void ChangeGameType(bool isTapToShoot)
	{
		// Without a loaded user setting, the click is ignored and no event fires.
		if(!WelrinorSetting.HasInstance || WelrinorSetting.Instance.userSetting == null)
			return;
		WelrinorSetting.Instance.userSetting.tapToShoot = isTapToShoot;
		OnAimSettingUpdate.Invoke();
	}

	private void OnAimTypeChange()
	{
		SwitchEnable(ref tapToShootObj, WelrinorSetting.Instance.userSetting.tapToShoot);
		SwitchEnable(ref tapAndShootObj, !WelrinorSetting.Instance.userSetting.tapToShoot);
	}

	private void SwitchEnable(ref GameObject[] objs, bool enable)
	{
		for(int i=0;i<objs.Length;i++)
		{
			objs[i].SetActive(enable);
		}
	}

}
