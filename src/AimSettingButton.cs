/*
 * Opens the aiming panel and shows its on marker while tap-to-shoot is selected. The marker
 * follows AimingController's static event, which this button listens to only while enabled.
 */
using UnityEngine;
using Welrinor;
public class AimSettingButton : WelrinorButtonInteractable 
{
	private const string RESOURCE_NAME = "Aim-Selection[Off]";
	[SerializeField] private Transform parent;
	[SerializeField] GameObject onBtnObj;
	private AimingController aimSettingUI;

	private void OnEnable()
	{
		base.OnEnable();
		UpdateBtn();
		AimingController.OnAimSettingUpdate.AddListener(UpdateBtn);
	}
	private void OnDisable()
	{
		base.OnDisable();
		AimingController.OnAimSettingUpdate.RemoveListener(UpdateBtn);
	}

	protected override void OnClick()
	{
		float delay = 0f;

		base.OnClick();
		// Only on the first click is the panel built hidden under parent, with Show delayed 0.25
		// s; later clicks reuse it with no delay.
		if(aimSettingUI == null){
			GameObject uiTemplate = Instantiate(Resources.Load(RESOURCE_NAME)) as GameObject;
			uiTemplate.name = RESOURCE_NAME;
			uiTemplate.transform.SetParent(parent, false);
			uiTemplate.SetActive(false);
			aimSettingUI = uiTemplate.GetComponent<AimingController>();			
			delay = 0.25f;
		}
		LeanTween.delayedCall(gameObject, delay, ()=>
			{
				aimSettingUI.Show();
			});
	}

	private void UpdateBtn()
	{
		if(WelrinorSetting.HasInstance && WelrinorSetting.Instance.userSetting != null)
		{
			onBtnObj.SetActive(WelrinorSetting.Instance.userSetting.tapToShoot);
		}
	}
}
