// Stand-in for the Internet Reachability Verifier asset: the in-process game server is the net, so verification succeeds on the first frame.
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
	public enum Status { Offline, PendingVerification, Error, Mismatch, NetVerified }
	public delegate void StatusChangedDelegate(Status newStatus);
	public StatusChangedDelegate statusChangedDelegate;

	static InternetReachabilityVerifier instance;
	public static InternetReachabilityVerifier Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType<InternetReachabilityVerifier>();
			if (instance == null)
			{
				var go = new GameObject("InternetReachabilityVerifier");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<InternetReachabilityVerifier>();
			}
			return instance;
		}
	}

	Status _status = Status.PendingVerification;
	public Status status
	{
		get { return _status; }
		private set { if (_status == value) return; _status = value; statusChangedDelegate?.Invoke(value); }
	}

	// The verified state never changes here, so there is nothing to re-check at any period.
	public void setNetActivityTimes(float defaultCheckPeriodSeconds, float errorRetryDelaySeconds, float mismatchRetryDelaySeconds) { }

	void Start() { status = Status.NetVerified; }
}
