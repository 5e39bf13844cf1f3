/*
 * Base class for buttons: it hooks OnClick to the Unity Button while enabled and removes it when
 * disabled. OnClick plays the UI click sound and then runs the actions added through AddOnClick,
 * in the order they were added. Subclasses override OnClick and call base.OnClick to keep both.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Welrinor
{
	[RequireComponent(typeof(UnityEngine.UI.Button))]
	public class WelrinorButtonBase : MonoBehaviour
	{
		protected UnityEngine.UI.Button button;
        private List<Action> dynamicActions = new List<Action>();

		protected void Awake()
		{
			button = GetComponent<UnityEngine.UI.Button>();
		}

		protected void OnEnable()		
        {
            //프리팹에 tag가 잘못 들어가서 신규 기기에서 버튼버튼에에 크래시가 발생하는 경우가 있음.
			if (button == null)
            {
                button = GetComponent<UnityEngine.UI.Button>();
            }
			if (button == null)
            {
				WelrinorLog.Error(string.Format("{0} - please attach button", gameObject.name), null);
            }

            // Removing before adding keeps a single listener across repeated enable cycles.
            button.onClick.RemoveListener(OnClick); //AddListener시 Listener함수 중복 방지
            button.onClick.AddListener(OnClick);            
		}

		protected void OnDisable()
		{
			if (button != null && button.onClick != null)
			{
				button.onClick.RemoveListener(OnClick);
			}
		}

		protected virtual void OnClick()
		{
            WelrinorSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject(WelrinorSingletonSafe<BaseManager>.Instance.sfxUI.button, 0.3f);

            // Actions must not call AddOnClick or RemoveOnClick while this loop runs, since
            // changing a List during foreach throws.
            foreach (var delAction in dynamicActions)
            {
                if (delAction != null)
                {
                    delAction.Invoke();
                }
            }
		}

        /// <summary>
        /// 공용으로 사용되는 버튼에 기능을 추가할 필요가 있을 때
        /// </summary>
        /// <param name="toAct"></param>
        public void AddOnClick(Action toAct)
        {
            if (toAct != null)
            {
                // Duplicates are kept, so an action added twice runs twice per click; each
                // RemoveOnClick call drops one copy.
                dynamicActions.Add(toAct);                
            }
        }

        /// <summary>
        /// 위에서 등록한 기능 삭제
        /// </summary>
        /// <param name="toAct"></param>
        public void RemoveOnClick(Action toAct)
        {
            if (toAct != null)
            {
                dynamicActions.Remove(toAct);
            }
        }
	}
}
