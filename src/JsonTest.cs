/*
 * Round-trips a nested object through Newtonsoft.Json and PlayerPrefs. Save serializes a default
 * MyObj3, with its MyObj1 and MyObj2 children, under the key "ttt". Read, run from Start, loads
 * that string, deserializes it and logs the result through the ToString overrides. Save is not
 * called from Start.
 */
using UnityEngine;
using Newtonsoft.Json;

public class JsonTest : MonoBehaviour {

	void Start () {
		Read ();
	}
	
	void Save() {
		MyObj3 obj = new MyObj3();

		string oldJson =  JsonConvert.SerializeObject(obj);
		Debug.Log ("Old= "+obj+ " -> oldJson = "+oldJson);
		PlayerPrefs.SetString("ttt", oldJson);
	}
	
	void Read() {
		string json = PlayerPrefs.GetString("ttt");
		Debug.Log ("read= "+json);
		MyObj3 obj3 = JsonConvert.DeserializeObject<MyObj3>(json);
		Debug.Log ("Read val = "+obj3);
		
	}
	
	public class MyObj1 {
		public string val1 	{ get; set; }
		public MyObj1()	{
			val1 = "val1";
		}

		public override string ToString ()
		{
			return string.Format ("[MyObj1: val1={0}]", val1);
		}

	}

	public class MyObj2 {
		public string val2 	{ get; set;}
		public MyObj2()	{
			val2 = "val2";
		}

		public override string ToString ()
		{
			return string.Format ("[MyObj2: val2={0}]", val2);
		}

	}

	/// <summary>
	/// The constructor sets defaults, so members missing from the JSON keep them after
	/// deserialization.
	/// </summary>
	public class MyObj3 {
		public string val3 	{ get; set;}
		public MyObj1 obj1 { get; set;}
		public MyObj2 obj2 { get; set;}

		public MyObj3()	{
			val3 = "val3";
			obj1 = new MyObj1();
			obj2 = new MyObj2();
		}

		public override string ToString ()
		{
			return string.Format ("[MyObj3: val3={0}, obj1={1}, obj2={2}]", val3, obj1, obj2);
		}

	}
	

}
