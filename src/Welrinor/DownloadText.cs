/*
 * Fetches a text resource with WWW in a coroutine and passes the body to the callback only on
 * success; on error nothing is called back, and the error is logged only when the network is
 * reported reachable. By default the URL goes through RandomizeDaily before the request.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Welrinor {
    public class DownloadText : WelrinorSingleton<DownloadText> {
        public void Download( string url, Action<string> onSuccessCb, bool dailyRefresh = true ) {
            // An empty url returns without calling the callback.
            if( string.IsNullOrEmpty( url ) ) {
                WelrinorLog.Error( "DownloadText. Download: url is empty" );
                return;
            }

            if( dailyRefresh ) url = url.RandomizeDaily();
            StartCoroutine( DownloadTextInternal( url, onSuccessCb ) );
        }

        private IEnumerator DownloadTextInternal( string url, Action<string> callback ) {
            WelrinorLog.Dbg( "Downloading text file  at: " + url );
            using( var textDownloaded = new WWW( url ) ) {
                yield return textDownloaded;
                if( !string.IsNullOrEmpty( textDownloaded.error ) ) {
                    if( WelrinorSingleton<WelrinorReachability>.Instance.IsReachable )
                        WelrinorLog.Error( url.RemoveParams() + " Failed to download text: " + textDownloaded.error );
                } else if( textDownloaded.isDone ) {
                    callback( textDownloaded.text );
                }
            }
        }
    }

}
