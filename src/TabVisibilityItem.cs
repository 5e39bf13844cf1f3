/*
 * Shows this object only while the selected tab equals me, tweening in or out through TweenMe when
 * present, else toggling it active.
 */
using UnityEngine;

public class TabVisibilityItem : MonoBehaviour
{
	public TabManager.TabType me;

	public void TabValueChanged(TabManager.TabType selectedType)
	{
		TweenMe component = GetComponent<TweenMe>();
		if (component != null)
		{
			if (IsItMe(selectedType))
			{
				component.Show();
			}
			else
			{
				component.Close(delegate
				{
					// Unity's null check catches an object destroyed before the close callback
					// fires.
					if (this != null)
					{
						base.gameObject.SetActive(value: false);
					}
				});
			}
		}
		else
		{
			base.gameObject.SetActive(IsItMe(selectedType));
		}
	}

	private bool IsItMe(TabManager.TabType selectedType)
	{
		return selectedType == me;
	}
}
