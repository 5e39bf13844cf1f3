/*
 * Loads remote images as Texture2D objects, looking first in an in-memory dictionary, then in a
 * PNG file cache under the persistent data folder, and otherwise fetching with WWW in a coroutine.
 * Start wipes the whole disk cache when the last wipe was more than 15 days ago, then makes sure
 * the folder exists. A disk entry older than 120 hours is still handed to the callback but also
 * triggers a new download, so one request can call back twice. A coroutine waits up to 10 seconds
 * while another download is in flight, then re-checks the cache before fetching.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Welrinor {
	public class DownloadImage : WelrinorSingleton<DownloadImage> {
		public const string FOLDER_NAME       = "img";
		private const int   MAX_CACHE_HOURS   = 120;
		private const int   MAX_DAYS          = 15;
		private const TextureFormat FORMAT    = TextureFormat.RGBA4444;

		private string               prefixPath;
		private Dictionary<string, Texture2D> memCache   = new Dictionary<string, Texture2D>();
		private const float          MAX_WAIT_SEC = 10f;
		private static volatile bool isDownloading;

		/// <summary>
		/// Only width is checked, so a texture at least 32 pixels wide passes whatever its height.
		/// </summary>
		public bool IsValidTex2D( Texture2D tex2D ) {
			return tex2D != null && tex2D.width >= 32;
		}

		public void Initialize() {
		}

		private void Start() {
			var cacheDir         = Application.persistentDataPath + "/" + FOLDER_NAME;
			// With no stored date the MinValue default gives a huge span, so the first run also
			// clears and stamps the date; Clear runs before the existence check so the folder is
			// recreated in the same call.
			if( DateTime.Now.Subtract( WelrinorPlayerPrefs.GetDate( "LastClean", DateTime.MinValue ) ).TotalDays >
			    MAX_DAYS ) Clear();
			if( !Directory.Exists( cacheDir ) ) Directory.CreateDirectory( cacheDir );
		}

		public void Clear() {
			var cacheDir         = Application.persistentDataPath + "/" + FOLDER_NAME;
			if( Directory.Exists( cacheDir ) ) {
				WelrinorLog.Warn( "Deleting: " + cacheDir );
				Directory.Delete( cacheDir, true );
			}

			// The date is stamped even when there was no folder to delete.
			WelrinorPlayerPrefs.SetDate( "LastClean", DateTime.Now );
		}

		private string GetCleanedUrl( string url ) {
			try {
				var uri = new Uri( url );
				// Scheme and query string are dropped and the rest is escaped into one flat file
				// name, so two URLs that differ only in scheme or query share one cache file.
				return WWW.EscapeURL( uri.Authority + uri.AbsolutePath );
			} catch( Exception e ) {
				WelrinorLog.Error( "Invalid Url: " + e.Message );
				// On a parse failure the raw url is used as the file name.
				return url;
			}
		}

		private string GetPersistentFilePath( string url ) {
			if( string.IsNullOrEmpty( prefixPath ) ) prefixPath = Application.persistentDataPath + "/" + FOLDER_NAME + "/";
			return prefixPath + GetCleanedUrl( url );
		}

		public void DownloadValid( string url, Action<Texture2D> downloaded, bool memory = false ) {
			Download( url, delegate( Texture2D res ) {
				// Only a valid texture reaches the caller; an invalid one is destroyed and the
				// callback is never called, including for a null result.
				if( IsValidTex2D( res ) ) downloaded( res );
				else {
					if( res != null ) {
						UnityEngine.Object.Destroy( res );
						WelrinorLog.Warn( "Invalid photo downloaded: " + url );
					}
				}
			}, memory );
		}

		/// <summary>
		/// Returns true only for a memory hit or a fresh disk hit; a stale disk hit calls
		/// downloaded but returns false so the caller downloads again.
		/// </summary>
		private bool TryReadFromCache( string url, Action<Texture2D> downloaded, bool memory = false ) {
			if( memCache.ContainsKey( url ) && IsValidTex2D( memCache[url] ) ) {
				downloaded( memCache[url] );
				return true;
			} else {
				try {
					var cachePath = GetPersistentFilePath( url );
					if( File.Exists( cachePath ) ) {
						// The 2x2 size is a placeholder; LoadImage resizes the texture to the
						// decoded image.
						var tex2D = new Texture2D( 2, 2, FORMAT, false );
						tex2D.LoadImage( File.ReadAllBytes( cachePath ) );
						if( IsValidTex2D( tex2D ) ) {
							var fresh = DateTime.UtcNow.Subtract( File.GetLastWriteTimeUtc( cachePath ) ).TotalHours < MAX_CACHE_HOURS;
							// Only fresh disk textures are promoted into memory.
							if( memory && fresh ) AddToMemory( url, tex2D );
							downloaded( tex2D );
							if( fresh ) return true;
						}
					}
				} catch( Exception ex ) {
					// A read or decode error is logged and treated as a cache miss.
					WelrinorLog.Warn( "Error when image caching: " + ex.Message );
				}
			}

			return false;
		}

		public void Download( string url, Action<Texture2D> downloaded, bool memory = false ) {
			// A null callback or empty url ends here; the callback, if present, gets null.
			if( string.IsNullOrEmpty( url ) || downloaded == null ) {
				WelrinorLog.Error( "DownloadImageInternal- Download: url is empty" );
				if( downloaded != null ) downloaded( null );
				return;
			}

			if( !TryReadFromCache( url, downloaded, memory ) ) StartCoroutine( DownloadImageInternal( url, downloaded, memory ) );
		}

		private void AddToMemory( string url, Texture2D downloadedTexture ) {
			// Replacing an entry destroys the old texture before the new one is stored.
			if( memCache.ContainsKey( url ) ) {
				if( memCache[url] != null ) Destroy( memCache[url] );
				memCache.Remove( url );
			}

			memCache.Add( url, downloadedTexture );
		}

		private IEnumerator DownloadImageInternal( string url, Action<Texture2D> downloaded, bool memory = false ) {
			WelrinorLog.Dbg( "Downloading image file  at: " + url );
			var start = Time.time;
			while( isDownloading && Time.time - start < MAX_WAIT_SEC ) yield return null;
			// The wait may have let another coroutine cache this image, so the cache is checked
			// again before fetching.
			if( !TryReadFromCache( url, downloaded, memory ) ) {
				isDownloading = true;
				using( var imageDownloaded = new WWW( url ) ) {
					yield return imageDownloaded;
					// The flag is cleared once the request finishes, whether it failed or not.
					isDownloading = false;
					// Errors are logged only while the network is reported reachable; execution
					// continues to the isDone check either way.
					if( !string.IsNullOrEmpty( imageDownloaded.error ) && WelrinorSingleton<WelrinorReachability>.Instance.IsReachable ) {
						WelrinorLog.Error( url.RemoveParams() + " Failed to download image: " + imageDownloaded.error );
					}

					if( imageDownloaded.isDone ) {
						var tex2d = imageDownloaded.texture;
						if( IsValidTex2D( tex2d ) ) {
							if( memory ) AddToMemory( url, tex2d );
							try {
								// The image is re-encoded as PNG whatever its source format; a
								// write failure is logged and does not stop the callback.
								File.WriteAllBytes( GetPersistentFilePath( url ), tex2d.EncodeToPNG() );
							} catch( Exception ex ) {
								WelrinorLog.Warn( "Error when image caching: " + ex.Message );
							}

							downloaded( tex2d );
						} else
							downloaded( null );
					}
				}
			}
		}
	}
}
