/*
 * Toggle button for life notifications that swaps between two sprites. It reads its state from the
 * user settings when enabled and writes it back on each click.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class LifeNotificationToggleButton : WelrinorButtonInteractable
{
	public Sprite on;
	public Sprite off;
	public Image img;

	bool isOn = false;
	
	
	#region Event Methods
	
	void Awake() {
		time = 0.3f;
		
		base.Awake();
		
		if ( img == null ) {
			img = GetComponent<Image>();
		}
	}

	void OnEnable () {
		base.OnEnable();
		
		// Defaults to on when no user setting exists.
		isOn = true;
		
		if ( WelrinorSetting.HasUserSetting ) {
			isOn = WelrinorSetting.Instance.userSetting.lifeNotificationOn;
		}
		
		SetSprite();
	}
	
	#endregion
	
	#region General
	
	protected override void OnClick()
	{
		base.OnClick();
		
		isOn = !isOn;
		
		SetSprite();
		
		// Without user settings the toggle is not saved, and the next OnEnable resets it to on.
		if ( WelrinorSetting.HasUserSetting ) {
			WelrinorSetting.Instance.userSetting.lifeNotificationOn = isOn;
		}
	}
	
	private void SetSprite()
	{
		img.sprite = isOn ? on : off;
	}
	
	#endregion
}
