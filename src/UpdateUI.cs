/*
 * Decides whether to show the update prompt and loads its prefab from Resources under this object
 * the first time it is needed. The caller's callback either runs at once or is wired to the
 * prompt's close handler. A forced update shows the prompt on every call. An optional update shows
 * it only when the event manager reports this event ready, and showing it re-registers the event
 * for UPDATE_UI_HOURS hours.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.Events;

public class UpdateUI : WelrinorSingletonSafe<UpdateUI>
{
    const string UPDATE_UI_EVENT = "UpdateUI";
    const int UPDATE_UI_HOURS = 48;
    const string RESOURCE_NAME = "UpdateUIContent";

    UpdateUIContent content;

    public void Show(UnityAction callback)
    {
        // With no version reader, the prompt is skipped and the callback runs immediately.
        if (!WelrinorSingleton<AppVersionReader>.HasInstance)
        {
            if (callback != null)
            {
                callback();
            }
        }
        else
        {
            if (WelrinorSingleton<AppVersionReader>.Instance.ForceUpdateRequired ||
                (WelrinorSingleton<AppVersionReader>.Instance.UpdateAvailable && WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(UPDATE_UI_EVENT, true)))
            {
                WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEventHours(UPDATE_UI_EVENT, UPDATE_UI_HOURS);
                Check();
                content.onClose = delegate ()
                {
                    if (callback != null)
                    {
                        callback();
                    }
                };
                // The close button is offered only when the update is optional.
                content.Show(!WelrinorSingleton<AppVersionReader>.Instance.ForceUpdateRequired);
            }
            else
            {
                if (callback != null)
                {
                    callback();
                }
            }
        }
    }

    void Check()
    {
        if (content == null)
        {
            var go = Instantiate(Resources.Load(RESOURCE_NAME)) as GameObject;
            go.transform.SetParent(transform, false);
            go.name = RESOURCE_NAME;
            content = go.GetComponent<UpdateUIContent>();
        }
    }
}
