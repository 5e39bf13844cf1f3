/*
 * Keeps named boolean flags in one shared dictionary. Lock sets a flag, Release clears it, and
 * IsLocked and IsOpen read it, returning a caller-chosen answer for names never set.
 */
using System.Security;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace Welrinor {
/// <summary>
/// Welrinor lock class to avoid multiple calls being done in unsafe way. 
/// </summary>
public class WelrinorLock : WelrinorSingleton<WelrinorLock> {

	private Dictionary<string, bool> lockMap = new Dictionary<string, bool>();
	
	public WelrinorLock() {
	
	}

	public void Initialize () {

	}
	
	public void Lock(string lockName) {
		lockMap[lockName] = true;
	}
	
	public bool IsLocked(string lockName, bool defaultVal = false) {
		if (lockMap.ContainsKey(lockName)){
			return lockMap[lockName];
		} else {
			return defaultVal;
		}
	}
	
	/// <summary>
	/// Inverting the default before delegating means an unknown name returns defaultVal itself,
	/// while a released name reads as open.
	/// </summary>
	public bool IsOpen(string lockName, bool defaultVal = true) {
		return !IsLocked(lockName, !defaultVal);
	}
	
	public void Release(string lockName) {
		lockMap[lockName] = false;
	}
	
}

}
