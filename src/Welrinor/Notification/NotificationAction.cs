/*
 * Describes a notification button: its id, its title, and the name of the GameObject and method
 * that handle it, stored as strings.
 */
using UnityEngine;

namespace Welrinor.Notification
{
	public class NotificationAction
	{
		public string Identifier;
		public string Title;
		public string Icon;

		public bool Foreground = true;
		
		public string GameObject;
		public string HandlerMethod;
		
		public NotificationAction(string identifier, string title, MonoBehaviour handler, string handlerMethod)
		{
			Identifier = identifier;
			Title = title;
			
			// With a null handler, GameObject and HandlerMethod stay null.
			if(handler != null)
			{
				GameObject = handler.gameObject.name;
				HandlerMethod = handlerMethod;
			}
		}
	}
}
