// The start's commands: wait, scene, click, call, add, gui, type, key, touch, release, pause, resume, lowmemory, link, push, tap, show, prefs, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Host;
using UnityEngine.UI;
using SA.Common.Pattern;

public static class GameHost
{
	public static bool Quitting => Engine.QuitRequested;
	static bool paused;

	// Registers the scenes and loads build index 0, then runs its first frame.
	public static void Boot() => Engine.OnMain(() =>
	{
		paused = false;
		Scenes.Register();
		Engine.LoadScene(0);
		Engine.Step();
	});

	public static void Execute(string line, TextWriter output) => Engine.OnMain(() => Run(line, output));

	static void Run(string line, TextWriter output)
	{
		var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0 || parts[0].StartsWith("#")) return;
		try
		{
			switch (parts[0])
			{
				case "wait": if (paused) Engine.Away(Float(parts[1])); else Engine.Run(Float(parts[1])); break;
				case "scene": UnityEngine.SceneManagement.SceneManager.LoadScene(int.Parse(parts[1])); Engine.Step(); break;
				case "click": Click(parts[1], parts.Length > 2 ? int.Parse(parts[2]) : 1, output); break;
				case "call": Call(parts[1], parts.Skip(2).ToArray(), output); break;
				case "add": Add(parts[1], parts.Length > 2 ? parts[2] : null, output); break;
				case "gui": string label = string.Join(" ", parts.Skip(1)); if (!Engine.PressGuiButton(label)) output.WriteLine("[host] no GUI button " + label); break;
				case "type": if (int.TryParse(parts[1], out int field)) Engine.TypeGuiText(field, string.Join(" ", parts.Skip(2))); else Type(parts[1], string.Join(" ", parts.Skip(2)), output); break;
				case "key": Key(Enum.Parse<KeyCode>(parts[1], true)); break;
				case "touch": InputState.SetTouch(new Vector2(Float(parts[1]), Float(parts[2])), true); Engine.Step(); break;
				case "release": InputState.SetTouch(new Vector2(Float(parts[1]), Float(parts[2])), false); Engine.Step(); InputState.Clear(); break;
				case "pause": if (!paused) { paused = true; Engine.Pause(true); } break;
				case "resume": Resume(); break;
				case "lowmemory": Engine.LowMemory(); Engine.Step(); break;
				case "link": Firebase.DynamicLinks.DynamicLinks.Follow(parts[1]); Engine.Step(); break;
				case "push": Firebase.Messaging.FirebaseMessaging.Deliver(new Dictionary<string, string> { [parts[1]] = string.Join(" ", parts.Skip(2)) }); Engine.Step(); break;
				case "tap": Tap(int.Parse(parts[1]), output); break;
				case "show": Show(output); break;
				case "prefs": foreach (var kv in Engine.PlayerPrefsEntries()) output.WriteLine(kv.Key + " = " + kv.Value); break;
				case "quit": Engine.Quit(); break;
				default: output.WriteLine("unknown command: " + parts[0]); break;
			}
		}
		catch (Exception e)
		{
			output.WriteLine("[host] " + line.Trim() + ": " + (e is TargetInvocationException t ? t.InnerException : e));
		}
	}

	// A key held for one frame, then let go.
	static void Key(KeyCode key)
	{
		InputState.SetKey(key, true);
		Engine.Step();
		InputState.SetKey(key, false);
		Engine.Step();
	}

	static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	// The app back from the background: OnApplicationPause(false), then a frame.
	static void Resume()
	{
		if (!paused) return;
		paused = false;
		Engine.Pause(false);
		Engine.Step();
	}

	// The player taps the scheduled notification ID: the app comes back from the background opened by it.
	static void Tap(int id, TextWriter output)
	{
		if (!Singleton<AndroidNotificationManager>.Instance.LoadPendingNotifications(true).Exists(n => n.id == id)) { output.WriteLine("[host] no notification " + id); return; }
		if (!paused) { paused = true; Engine.Pause(true); }
		AndroidNotificationManager.LaunchNotificationId = id;
		try { Resume(); }
		finally { AndroidNotificationManager.LaunchNotificationId = -1; }
	}

	// The player types TEXT into the active UI input field of that name.
	static void Type(string name, string text, TextWriter output)
	{
		var field = Engine.ActiveObjects().Where(g => g.name == name).SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c is TMPro.TMP_InputField || c is InputField);
		if (field == null) { output.WriteLine("[host] no active input field " + name); return; }
		if (field is InputField ui) ui.text = text; else ((TMPro.TMP_InputField)field).text = text;
		Engine.Step();
	}

	// A click as the EventSystem would send it on the nth active object of that name: the Button's onClick, else the pointer handlers, else OnMouseDown.
	static void Click(string name, int nth, TextWriter output)
	{
		var go = Engine.ActiveObjects().Where(g => g.name == name).Skip(nth - 1).FirstOrDefault();
		if (go == null) { output.WriteLine("[host] no active object " + name + (nth > 1 ? " " + nth : "")); return; }
		var handlers = go.GetComponents<Component>().OfType<IPointerClickHandler>().ToArray();
		if (handlers.Length > 0)
		{
			var data = new PointerEventData(EventSystem.current);
			foreach (var h in handlers) h.OnPointerClick(data);
		}
		else go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
		Engine.Step();
	}

	// Calls a public method on the live component of that type (or a static one), as a scene's button would.
	static void Call(string target, string[] args, TextWriter output)
	{
		int dot = target.LastIndexOf('.');
		var type = FindType(target.Substring(0, dot));
		if (type == null) { output.WriteLine("[host] no type " + target.Substring(0, dot)); return; }
		var method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy)
			.Where(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length)
			.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
		if (method == null) { output.WriteLine("[host] no method " + target); return; }
		object instance = null;
		if (!method.IsStatic)
		{
			instance = Engine.FindComponent(type);
			if (instance == null) { output.WriteLine("[host] no live " + type.Name); return; }
		}
		var ps = method.GetParameters();
		var values = ps.Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType) : p.DefaultValue).ToArray();
		var result = method.Invoke(instance, values);
		if (method.ReturnType != typeof(void)) output.WriteLine(target + " -> " + result);
		Engine.Step();
	}

	// The component on the named active object, or on a new scene object, as a tester drops a tool into the open scene; its frame runs.
	static void Add(string typeName, string onObject, TextWriter output)
	{
		var type = FindType(typeName);
		if (type == null || !typeof(Component).IsAssignableFrom(type)) { output.WriteLine("[host] no component " + typeName); return; }
		var go = onObject == null ? null : Engine.FindActive(onObject);
		if (onObject != null && go == null) { output.WriteLine("[host] no active object " + onObject); return; }
		if (go == null) Engine.CreateSceneObject(type.Name, type); else go.AddComponent(type);
		Engine.Step();
	}

	static Type FindType(string name) => AppDomain.CurrentDomain.GetAssemblies()
		.Where(a => a.GetName().Name == "Game").SelectMany(a => a.GetTypes())
		.FirstOrDefault(t => t.FullName == name || t.Name == name);

	static object Parse(string s, Type t)
	{
		if (t.IsEnum) return Enum.Parse(t, s, true);
		if (t == typeof(string)) return s;
		return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	// Every active object, root by root, its children indented under it, with the text it shows; then what OnGUI drew.
	static void Show(TextWriter output)
	{
		foreach (var go in Engine.ActiveObjects().Where(g => g.transform.parent == null)) Show(go, 0, output);
		if (Engine.GuiDrawn().Count > 0) output.WriteLine("[gui] " + string.Join(" | ", Engine.GuiDrawn()));
	}

	static void Show(GameObject go, int depth, TextWriter output)
	{
		var texts = go.GetComponents<Component>().Select(TextOf).Where(s => !string.IsNullOrEmpty(s)).ToArray();
		output.WriteLine(new string(' ', 2 * depth) + go.name + (texts.Length > 0 ? ": " + string.Join(" | ", texts) : ""));
		foreach (Transform child in go.transform) if (child.gameObject.activeSelf) Show(child.gameObject, depth + 1, output);
	}

	static string TextOf(Component c)
	{
		var p = c?.GetType().GetProperty("text", BindingFlags.Public | BindingFlags.Instance);
		return p != null && p.PropertyType == typeof(string) ? (string)p.GetValue(c) : null;
	}
}
