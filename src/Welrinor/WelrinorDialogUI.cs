/*
 * One shown dialog: a title, a message, an optional icon, a button per given text and, when the
 * dialog may be dismissed, a Close button that the back key also presses. Pressing a button
 * reports its text to the Closed listeners at once (empty text for a dismissal), then the dialog
 * plays its close effect and destroys itself. While it is open the FrostOverlay stands behind it.
 * ShowOverlayButton adds a button at a screen point, as a tutorial uses to point at the real one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Welrinor
{
	/// <summary>
	/// The view of one dialog.
	/// </summary>
	public class WelrinorDialogUI : MonoBehaviour, IWelrinorDialog, IEscape
	{
		public WelrinorText titleTxt;
		public WelrinorText descriptionTxt;
		public Image icon;

		/// <summary>
		/// Gets the pressed button's text; empty when the dialog was dismissed.
		/// </summary>
		public event Action<string> Closed;

		private TweenMe tween;
		private bool canClose;
		private bool isClosed;

		/// <summary>
		/// Fills the view and shows it with the effect. Called once, on an inactive object.
		/// </summary>
		public void Show(string message, string title, string[] buttons, bool showClose, Sprite imageIcon, TweenMe.ShowEffect effect)
		{
			canClose = showClose;
			titleTxt = AddText("Title", title);
			descriptionTxt = AddText("Message", message);

			if (imageIcon != null)
			{
				icon = AddChild("Icon").AddComponent<Image>();
				icon.sprite = imageIcon;
			}

			if (buttons != null)
			{
				foreach (string text in buttons)
				{
					AddButton(text, text, () => Close(text));
				}
			}

			if (showClose)
			{
				AddButton("Close", "X", () => Close(string.Empty));
			}

			WelrinorSingleton<WelrinorEscape>.Instance.Add(this);

			// The effect is set before the tween's Awake, which runs when Show activates the object.
			tween = gameObject.AddComponent<TweenMe>();
			tween.showEffect = effect;
			tween.Show();
			WelrinorSingleton<FrostOverlay>.Instance.ReportOpen(transform);
		}

		/// <summary>
		/// Adds a button at a screen position; pressing it closes the dialog and runs onClick
		/// (after the close when closeFirst, else before it).
		/// </summary>
		public void ShowOverlayButton(Vector2 position, Action onClick, bool closeFirst = false)
		{
			Button overlay = AddButton("OverlayButton", string.Empty, () =>
			{
				if (!closeFirst && onClick != null)
				{
					onClick();
				}
				Close(string.Empty);
				if (closeFirst && onClick != null)
				{
					onClick();
				}
			});
			overlay.transform.position = position;
		}

		/// <summary>
		/// Themes the view's pack-themed parts for a seasonal pack.
		/// </summary>
		public void SetTheme(SeasonalPackManager.PackType theme)
		{
			foreach (PackThemeUIController part in GetComponentsInChildren<PackThemeUIController>(true))
			{
				part.SetTheme(theme);
			}
			foreach (PackThemeItem item in GetComponentsInChildren<PackThemeItem>(true))
			{
				item.SetTheme(theme);
			}
		}

		public void SubscribeClosed(Action<string> onClosed)
		{
			Closed += onClosed;
		}

		void IEscape.Escaped()
		{
			// A dialog that may not be dismissed still takes the back key, so it does not reach
			// the screens below.
			if (canClose)
			{
				Close(string.Empty);
			}
		}

		/// <summary>
		/// Reports buttonText to the listeners once, then closes and destroys the dialog.
		/// </summary>
		public void Close(string buttonText)
		{
			if (isClosed)
			{
				return;
			}
			isClosed = true;

			if (WelrinorSingleton<WelrinorEscape>.HasInstance)
			{
				WelrinorSingleton<WelrinorEscape>.Instance.Remove(this);
			}
			if (WelrinorSingleton<FrostOverlay>.HasInstance)
			{
				WelrinorSingleton<FrostOverlay>.Instance.ReportClose(transform);
			}

			if (Closed != null)
			{
				Closed(buttonText);
			}

			tween.Close(() =>
			{
				if (this != null)
				{
					Destroy(gameObject);
				}
			});
		}

		private GameObject AddChild(string childName)
		{
			var child = new GameObject(childName);
			child.transform.SetParent(transform, false);
			return child;
		}

		private WelrinorText AddText(string childName, string value)
		{
			GameObject child = AddChild(childName);
			child.AddComponent<Text>();
			var text = child.AddComponent<WelrinorText>();
			text.Set(value ?? string.Empty);
			return text;
		}

		private Button AddButton(string childName, string label, Action onClick)
		{
			GameObject child = AddChild(childName);
			child.AddComponent<Image>();
			child.AddComponent<Text>().text = label;
			var newButton = child.AddComponent<Button>();
			newButton.onClick.AddListener(() => onClick());
			return newButton;
		}
	}
}
