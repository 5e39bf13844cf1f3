/*
 * Reports internet status from the InternetReachabilityVerifier singleton and relays status
 * changes to two static actions. Awake subscribes once. A verified connection raises
 * InternetAvailable and going offline raises InternetNotAvailable, and each case also resets the
 * verifier's activity timings.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Welrinor {
	public class WelrinorReachability : WelrinorSingleton<WelrinorReachability> {
        /// <summary>
        /// Both actions start as empty lambdas, so they can be invoked without a null check while
        /// listeners are added with +=.
        /// </summary>
        public static System.Action InternetAvailable = ()=> { } ;
        public static System.Action InternetNotAvailable = ()=>{ };
       
        public WelrinorReachability ()
        {
          
        }
       
        public bool IsReachable {
            get {
                return InternetReachabilityVerifier.Instance.status ==
                    InternetReachabilityVerifier.Status.NetVerified;
            }
        }
        
        public bool IsOffline {
            get {
                return InternetReachabilityVerifier.Instance.status == InternetReachabilityVerifier.Status.Offline;
            }
        }
        
        private void Awake ()
        {
            base.Awake();
            InternetReachabilityVerifier.Instance.statusChangedDelegate -= InternetStatusChanged;
            InternetReachabilityVerifier.Instance.statusChangedDelegate += InternetStatusChanged;
        }

        private void InternetStatusChanged(InternetReachabilityVerifier.Status status ){
            Debug.Log("InternetStatusChanged = " + status );
            if( status == InternetReachabilityVerifier.Status.NetVerified ){
                InternetAvailable();
                // The first timing argument is 100 when verified and 15 when offline. Any other
                // status raises no action and leaves the timings unchanged.
                InternetReachabilityVerifier.Instance.setNetActivityTimes(100, 30, 30);
            } else if( status == InternetReachabilityVerifier.Status.Offline ){
                InternetNotAvailable();
                InternetReachabilityVerifier.Instance.setNetActivityTimes(15, 30, 30);
            }
        } 
		
	}
}
