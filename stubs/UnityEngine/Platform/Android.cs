// Stand-in for Unity's Android bridge (no Java here): every call is logged (class, method, args) and returns the type's default.
namespace UnityEngine
{
	public class AndroidJavaObject : System.IDisposable
	{
		readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Call(string methodName, params object[] args) => Log(methodName, args);
		public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return default(T); }
		public void CallStatic(string methodName, params object[] args) => Log(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) { Log(methodName, args); return default(T); }
		public T GetStatic<T>(string fieldName) { Log(fieldName); return default(T); }
		public void Dispose() { }

		void Log(string member, params object[] args) => Debug.Log("Java " + className + "." + member + "(" + string.Join(", ", args) + ")");
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
