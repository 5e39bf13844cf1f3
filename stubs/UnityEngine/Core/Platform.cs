// Stand-in for Unity's Time, Debug, Application, Screen and SystemInfo on a simulated device (game time runs in 1/60 s frames): Android, or an
// iPhone when the environment variable GAME_PLATFORM says iPhone; the screen is 1080x1920 unless GAME_SCREEN names another (e.g. 1536x2048).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;
		internal static double now, unscaledNow, levelLoadTime;
		public static float time => (float)now;
		public static float deltaTime { get; private set; }
		public static float unscaledTime => (float)unscaledNow;
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup => (float)unscaledNow;
		public static float timeSinceLevelLoad => (float)(now - levelLoadTime);
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Loop.FrameTime;
			unscaledNow += 1.0 / 60.0;
			deltaTime = Loop.FrameTime * scale;
			now += scale / 60.0;
		}
		internal static void Reset() { now = unscaledNow = levelLoadTime = 0; deltaTime = unscaledDeltaTime = 0; frameCount = 0; scale = 1; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static bool isDebugBuild => true;
		public static void Log(object message) => Write(LogType.Log, message);
		public static void Log(object message, Object context) => Write(LogType.Log, message);
		public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
		public static void LogWarning(object message) => Write(LogType.Warning, message);
		public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
		public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
		public static void LogError(object message) => Write(LogType.Error, message);
		public static void LogError(object message, Object context) => Write(LogType.Error, message);
		public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
		public static void LogException(Exception exception) => Write(LogType.Exception, exception);
		public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception);
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f) { }

		static readonly string[] prefix = { "[Error]", "[Assert]", "[Warning]", "[Log]", "[Exception]" };
		static void Write(LogType type, object message)
		{
			var text = message is Exception e ? e.ToString() : message?.ToString() ?? "Null";
			Console.Out.WriteLine(prefix[(int)type] + " " + text);
			Application.RaiseLog(text, type == LogType.Exception ? (message as Exception)?.StackTrace ?? "" : "", type);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
		Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
		Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class Application
	{
		public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public delegate void LowMemoryCallback();

		public static RuntimePlatform platform => string.Equals(Environment.GetEnvironmentVariable("GAME_PLATFORM"), "iPhone", StringComparison.OrdinalIgnoreCase) ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android;
		public static bool isPlaying => true;
		public static bool isEditor => false;
		public static bool isMobilePlatform => true;
		public static string identifier => "com.welrinor.bubbleshooter";
		public static string version => "1.0";
		public static string productName => "Program";
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static string persistentDataPath
		{
			get
			{
				var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? ".gamedata" : dir);
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string temporaryCachePath { get { var d = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(d); return d; } }
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static event LowMemoryCallback lowMemory;
		public static event LogCallback logMessageReceived;

		internal static void RaiseLowMemory() => lowMemory?.Invoke();
		internal static void RaiseLog(string text, string stack, LogType type)
		{
			var h = logMessageReceived;
			if (h == null) return;
			logMessageReceived = null; // a handler that logs must not recurse
			try { h(text, stack, type); } finally { logMessageReceived = h; }
		}

		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		public static void Quit() => Host.Engine.RequestQuit();
		public static void CaptureScreenshot(string filename) => Debug.Log("CaptureScreenshot: " + filename);

		public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback)
		{
			callback?.Invoke(SystemInfo.AdvertisingId, false, "");
			return true;
		}
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
	}

	public static class Screen
	{
		public static int width => Size(0, 1080);
		public static int height => Size(1, 1920);
		public static float dpi => 420f;
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		static int Size(int part, int standard)
		{
			var wh = (Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "").Split('x');
			return wh.Length == 2 && int.TryParse(wh[part], out int n) && n > 0 ? n : standard;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => Hash("device:" + Environment.MachineName).Substring(0, 32);
		internal static string AdvertisingId { get { var h = Hash("adid:" + Environment.MachineName); return $"{h.Substring(0, 8)}-{h.Substring(8, 4)}-{h.Substring(12, 4)}-{h.Substring(16, 4)}-{h.Substring(20, 12)}"; } }
		public static string deviceModel => "Stand-in Android Phone";
		public static string deviceName => "android";
		public static string operatingSystem => "Android OS 10 / API-29";
		public static int systemMemorySize => 4096;
		public static int processorCount => Environment.ProcessorCount;
		public static DeviceType deviceType => DeviceType.Handheld;
		static string Hash(string s) { using var md5 = MD5.Create(); return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(s))).Replace("-", "").ToLowerInvariant(); }
	}
}
