/*
 * Runs two capture paths as coroutines on this singleton. CaptureScreenPixels reads a screen
 * rectangle into a new texture once the frame is rendered and hands it to ScreenCaptured. Capture
 * deletes any old file, has Unity write a screenshot, waits until the file appears and reports its
 * path through ScreenshotCompleted. fileName is set by Capture and read by the coroutine on every
 * check, so a later Capture changes the path an earlier one is waiting on.
 */
using UnityEngine;
using System.Collections;
using Welrinor;

namespace Welrinor
{
	public class WelrinorScreenshot : WelrinorSingleton<WelrinorScreenshot> {

		private string fileName;

		public WelrinorScreenshot ()
		{
		}

		public delegate void ScreenCapturedDelegate(Texture2D screenCapture);

		public event ScreenCapturedDelegate ScreenCaptured;

		#region Screenshot Capture
		public void CaptureScreen(int border = 0) {
			CaptureScreenPixels(new Rect(0,0, Screen.width,Screen.height), border);
		}

		private struct CaptureScreenInfo {
			public Rect rect;
			public int border;
		}

		public void CaptureScreenPixels(Rect screenRect, int border = 0) {
			WelrinorLog.Dbg("Capturing Screen at: "+screenRect);
			// The coroutine is started by name with the struct as its single argument object.
			StartCoroutine("CaptureScreenPixelsCoroutine", new CaptureScreenInfo() {rect = screenRect, border = border});
		}

		private IEnumerator CaptureScreenPixelsCoroutine(CaptureScreenInfo captureScreenInfo) {

			// ReadPixels needs the finished frame, so the capture waits for end of frame first.
			yield return new WaitForEndOfFrame();
			
			// The texture is widened by the border on each side: a 100x50 rect with border 4 gives
			// 108x58, with pixels written at offset (4,4).
			var tex = new Texture2D( (int)captureScreenInfo.rect.width+ 2*captureScreenInfo.border, 
			                        (int)captureScreenInfo.rect.height + 2*captureScreenInfo.border, 
			                        TextureFormat.RGB24, false );
			
			// Grabs part of the image, but leaves a border around so you can
			// add borders later
			tex.ReadPixels(captureScreenInfo.rect,captureScreenInfo.border,captureScreenInfo.border);
			// Apply uploads the read pixels, so listeners receive a texture that is ready to use.
			tex.Apply();

			if ( ScreenCaptured != null ) {
				ScreenCaptured(tex);
			}
		}

		#endregion

		public delegate void ScreenshotCompletedDelegate(string filePath);
			
		public event ScreenshotCompletedDelegate ScreenshotCompleted;

		public void Capture(string fileName) {
			WelrinorLog.Dbg("Capture is called.");
			this.fileName = fileName;

			// Deleting the old file first means the wait loop below ends only once the new
			// screenshot exists.
			if ( System.IO.File.Exists(getScreenShotFilePath()) ) {
				WelrinorLog.Dbg("Deleting the file at: " + getScreenShotFilePath());
				System.IO.File.Delete(getScreenShotFilePath());
			} else {
				WelrinorLog.Dbg("[not deleting] File does not exists at:  " + getScreenShotFilePath());
			}

			StartCoroutine("CaptureCoroutine");

		}
		
		private IEnumerator CaptureCoroutine() {

			WelrinorLog.Dbg("CaptureCoroutine is called.");

			yield return new WaitForEndOfFrame();
			
			WelrinorLog.Dbg("CaptureCoroutine screen is getting called.");

			Application.CaptureScreenshot(fileName);

			// The screenshot is written asynchronously, so the coroutine checks once per frame for
			// as long as the file is absent.
			while ( !System.IO.File.Exists(getScreenShotFilePath()) ) {
				yield return null;
			}

			yield return null;

			if ( ScreenshotCompleted != null ) {
				ScreenshotCompleted(getScreenShotFilePath());
			}

			WelrinorLog.Dbg("CaptureCoroutine is finished.");
		}


		/// <summary>
		/// In the editor the name is used as given; on devices it is resolved under
		/// persistentDataPath, where CaptureScreenshot places relative names.
		/// </summary>
		private string getScreenShotFilePath() {
			
			if ( Application.isEditor ) {
				return fileName;
			} else {
				return System.IO.Path.Combine(Application.persistentDataPath, fileName);
			}
		}
	
		/// <summary>
		/// Detaches every subscriber from both events when the object is destroyed.
		/// </summary>
		void OnDestroy() {
			if ( ScreenshotCompleted != null ) {
				foreach(var completedDelegate in ScreenshotCompleted.GetInvocationList()) {
					ScreenshotCompleted -= (ScreenshotCompletedDelegate)completedDelegate;
				}
				ScreenshotCompleted = null;
			}
			if ( ScreenCaptured != null ) {
				foreach(var captureDelegate in ScreenCaptured.GetInvocationList()) {
					ScreenCaptured  -= (ScreenCapturedDelegate)captureDelegate;
				}
				ScreenCaptured = null;
			}
		}
	}

}
