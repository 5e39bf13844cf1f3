// Stand-in for Unity's Android bridge (no Java here): every call is logged (class, method, args) and returns a new bridge object named after it, an empty string, or the type's default.
namespace UnityEngine
{
	public class AndroidJavaObject : System.IDisposable
	{
		readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Call(string methodName, params object[] args) => Log(methodName, args);
		public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return Result<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) => Log(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) { Log(methodName, args); return Result<T>(methodName); }
		public T GetStatic<T>(string fieldName) { Log(fieldName); return Result<T>(fieldName); }
		public void Dispose() { }

		T Result<T>(string member) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + member)
			: typeof(T) == typeof(string) ? (T)(object)"" : default(T);

		void Log(string member, params object[] args) => Debug.Log("Java " + className + "." + member + "(" + string.Join(", ", args) + ")");
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
