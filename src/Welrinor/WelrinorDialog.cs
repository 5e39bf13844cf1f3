/*
 * Opens the game's dialogs. It sits in the first scene; every Show builds a new WelrinorDialogUI
 * under it, so dialogs can stack, and returns that view for its Closed event. A caller that keeps
 * the result as a WelrinorDialog gets this object, whose Closed belongs to the dialog shown last.
 * The exit and buy dialogs are message dialogs with their own buttons; a pack's buy dialog holds a
 * copy of packParts (the scene's pack-themed parts) and themes it. Options that only style the view
 * (opening corner, stacking, life and streak warnings, timer) draw nothing in this build.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Welrinor
{
	/// <summary>
	/// Welrinor dialog.
	/// </summary>
	public class WelrinorDialog : WelrinorSingletonSafe<WelrinorDialog>
	{
		/// <summary>
		/// The pack dialog's themed parts (PackThemeItem, PackThemeUIController), as the scene sets them.
		/// </summary>
		public GameObject packParts;

		private WelrinorDialogUI last;

		/// <summary>
		/// Closed of the dialog shown last.
		/// </summary>
		public event Action<string> Closed
		{
			add
			{
				if (last != null)
				{
					last.Closed += value;
				}
			}
			remove
			{
				if (last != null)
				{
					last.Closed -= value;
				}
			}
		}

		/// <summary>
		/// The dialog opener, for callers that keep a shown dialog as a WelrinorDialog.
		/// </summary>
		public static implicit operator WelrinorDialog(WelrinorDialogUI dialog)
		{
			return dialog == null ? null : Instance;
		}

		/// <summary>
		/// Shows a message with buttons (none: only the Close button, if showClose). The pressed
		/// button's text reaches the returned dialog's Closed listeners.
		/// </summary>
		public WelrinorDialogUI Show(string message, string title, string[] buttons = null, bool showClose = true, Sprite imageIcon = null, TweenMe.ShowEffect effect = TweenMe.ShowEffect.Scale0to1, WelrinorPivot eAlign = WelrinorPivot.None, string soundPath = null, bool onTop = false)
		{
			var go = new GameObject("WelrinorDialogUI");
			// Built inactive, so the view's tween reads its effect before its Awake.
			go.SetActive(false);
			go.transform.SetParent(transform, false);

			last = go.AddComponent<WelrinorDialogUI>();
			last.Show(message, title, buttons, showClose, imageIcon, effect);
			PlaySound(soundPath);
			WelrinorLog.Info("Dialog: " + title + " : " + message);
			return last;
		}

		/// <summary>
		/// Shows a yes/no question.
		/// </summary>
		public WelrinorDialogUI ShowExitDialog(string message, string title, string yes, string no, bool showClose, Sprite imageIcon, TweenMe.ShowEffect effect, WelrinorPivot eAlign, bool costsLife, bool isAppExit, bool showTimer, float timerSeconds, string warnButton, bool crownRushWarning)
		{
			return Show(message, title, new string[] { yes, no }, showClose, imageIcon, effect, eAlign);
		}

		/// <summary>
		/// Shows a product with its reward and a buy button labelled buyText.
		/// </summary>
		public IWelrinorDialog ShowBuy(Sprite imageIcon, string title, string message, string buyText, BillingManager.Currency reward, string bonus, bool showBonus, WelrinorPivot eAlign, string soundPath)
		{
			string text = message + RewardText(reward);
			if (showBonus && !string.IsNullOrEmpty(bonus))
			{
				text += "\n+" + bonus;
			}
			return Show(text, title, new string[] { buyText }, true, imageIcon, TweenMe.ShowEffect.Scale0to1, eAlign, soundPath);
		}

		/// <summary>
		/// Shows a seasonal pack with its reward and a buy button labelled buyText.
		/// </summary>
		public IWelrinorDialog ShowBuyPack(SeasonalPackManager.PackType theme, Sprite imageIcon, string message, BillingManager.Currency reward, string title, string buyText, WelrinorPivot eAlign)
		{
			WelrinorDialogUI dialog = Show(message + RewardText(reward), title, new string[] { buyText }, true, imageIcon, TweenMe.ShowEffect.Scale0to1, eAlign);
			Instantiate(packParts, dialog.transform, false);
			dialog.SetTheme(theme);
			return dialog;
		}

		private static string RewardText(BillingManager.Currency reward)
		{
			if (reward == null)
			{
				return string.Empty;
			}

			var parts = new List<string>();
			AddPart(parts, "Gold", reward.Gold);
			AddPart(parts, "Diamond", reward.Diamond);
			AddPart(parts, "Hearts", reward.Hearts);
			AddPart(parts, "Bomb", reward.Bomb);
			AddPart(parts, "Colorful", reward.Colorful);
			AddPart(parts, "InfiniteLifeHours", reward.InfiniteLifeHours);
			return parts.Count == 0 ? string.Empty : "\n" + string.Join(", ", parts.ToArray());
		}

		private static void AddPart(List<string> parts, string label, int count)
		{
			if (count > 0)
			{
				parts.Add(label + " " + count);
			}
		}

		private void PlaySound(string soundPath)
		{
			if (!string.IsNullOrEmpty(soundPath) && WelrinorSingletonSafe<BaseManager>.HasInstance)
			{
				WelrinorSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject(WelrinorSingleton<ResourceLoader>.Instance.GetAudio(soundPath));
			}
		}
	}
}
