/*
 * Static UI helpers for building colours and sprites, measuring rects and fitting layouts to the
 * screen's height-to-width ratio. GetMyLerpResolution maps the current ratio onto a 0..1 range
 * between the 4:3 and 16:9 reference values, caches the result together with its ARRange band, and
 * LerpResolution uses it to blend two tuned values. The offset properties work the ratio out again
 * on every read and return a fixed value for each tall-screen band.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welrinor
{
	/// <summary>
	/// Welrinor UI lib.
	/// </summary>
	public static class WelrinorUILib
	{
		/// <summary>
		/// Divisor that turns 0-255 channel values into Unity's 0..1 range.
		/// </summary>
		private const int MAX = 255;
		/// <summary>
		/// The this at which point we chose ipad resolution.
		/// </summary>
		public const float IPAD_RES = 1.3333333333f;
		/// <summary>
		/// The this at which point we chose iphone resolution.
		/// </summary>
		private const float IPHONE_RES = 1.77777777771f;

		/// <summary>
		/// The epsilion for representing 2 floating point value as same.
		/// </summary>
		private const float EPSILION = 0.01f;

		/// <summary>
		/// My lerp for resolution.
		/// </summary>
		private static float? myLerp;

		/// <summary>
		/// Determine the resolution its between ipad and iphone resolution rects.
		/// </summary>
		public enum ARRange
		{
			LOWER_IPAD,
			IPAD_IPHONE,
			MORE_IPHONE
		};

		/// <summary>
		/// New color based on literal r,g,b value.
		/// </summary>
		/// <returns>The color.</returns>
		/// <param name="r">The red component.</param>
		/// <param name="g">The green component.</param>
		/// <param name="b">The blue component.</param>
		public static Color newColor(int r, int g, int b)
		{
			// 255 gives 1.0 and 128 about 0.502; values above 255 are not clamped here.
			return new Color((float) r / MAX, (float) g / MAX, (float) b / MAX);
		}
		/// <summary>
		/// Lerpes the resolution.
		/// </summary>
		/// <returns>The resolution.</returns>
		/// <param name="ipadVal">Ipad value.</param>
		/// <param name="iphoneVal">Iphone value.</param>
		public static float LerpResolution(this float ipadVal, float iphoneVal)
		{
			// Gives ipadVal at a 4:3 or wider screen, iphoneVal at 16:9 or taller, and a
			// proportional mix in between: a ratio of about 1.556 gives the halfway point.
			return Mathf.Lerp(ipadVal, iphoneVal, GetMyLerpResolution());
		}
		/// <summary>
		/// Gets the screen aspect ratio.
		/// </summary>
		/// <value>Screen aspect ratio.</value>
		public static ARRange ScreenAspectRatio
		{
			// Reads LOWER_IPAD, the enum default, until GetMyLerpResolution first computes a
			// value.
			get; private set;
		}

		/// <summary>
		/// Gets the lerping screen resolution value based on what Ar the device falls in.
		/// </summary>
		/// <returns>The my lerp resolution.</returns>
		/// <param name="forceRefresh">If set to <c>true</c> force refresh.</param>
		public static float GetMyLerpResolution(bool forceRefresh = false)
		{
			// The cache is skipped in edit mode or when forceRefresh is set; otherwise the first
			// value is kept, so a later rotation or resolution change is picked up only with
			// forceRefresh.
			if (myLerp == null || forceRefresh || !Application.isPlaying)
			{
				float ar = (float) Screen.height / (float) Screen.width;

				ScreenAspectRatio = ARRange.IPAD_IPHONE;

				// Ratios within EPSILION of a reference stay in IPAD_IPHONE without clamping, so
				// the result can fall slightly outside 0..1: 1.33 gives about -0.0075. Ratios
				// beyond that margin are clamped to 0 or 1.
				if (ar < (IPAD_RES - EPSILION))
				{
					ar = IPAD_RES;
					ScreenAspectRatio = ARRange.LOWER_IPAD;
				}
				else if (ar > (IPHONE_RES + EPSILION))
				{
					ar = IPHONE_RES;
					ScreenAspectRatio = ARRange.MORE_IPHONE;
				}

				// Lerp between my dpi and minimum supported DPI
				myLerp = (ar - IPAD_RES) / (IPHONE_RES - IPAD_RES);
			}
			return (float) myLerp;
		}
		/// <summary>
		/// Sprites from texture.
		/// </summary>
		/// <returns>The from texture.</returns>
		/// <param name="image">Image.</param>
		public static Sprite SpriteFromTexture2d(this Texture2D image)
		{
			// Covers the full texture with a centred pivot at 100 pixels per unit.
			return Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2(0.5f, 0.5f), 100f);
		}
		/// <summary>
		/// Sprite covering the whole texture.
		/// </summary>
		public static Sprite ToSprite(this Texture2D image)
		{
			return SpriteFromTexture2d(image);
		}
		/// <summary>
		/// Sprites from texture.
		/// </summary>
		/// <returns>The from texture.</returns>
		/// <param name="image">Image.</param>
		/// <param name="rect">Rect.</param>
		public static Sprite SpriteFromTexture2d(Texture2D image, Rect rect)
		{
			Debug.Log("image.size=" + image.width + " , " + image.height);

			Debug.Log("Rect.size=" + rect.ToString());

			return Sprite.Create(image, rect, new Vector2(0.5f, 0.5f), 100f);
		}
		/// <summary>
		/// Gets the world rect.
		/// </summary>
		/// <returns>The world rect.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="invertY">If set to <c>true</c> invert y.</param>
		public static Rect GetWorldRect(RectTransform rt, bool invertY = false)
		{
			// Get the bottom left corner.
			// invert the Y axis
			Vector3[] corners = new Vector3[4];
			rt.GetWorldCorners(corners);

			// corners[0] is left bottom
			// corners[1] is top left
			// corners[2] is top right
			// corners[3] is right bottom 
			float width = corners[3].x - corners[0].x;
			// Width and height are in world units; a rotated or mirrored rect can make them
			// negative, in which case they are logged and made positive.
			float height = corners[1].y - corners[0].y;
			if (width < 0 || height < 0)
			{
				WelrinorLog.Error(string.Format("Width {0} , height {1} is invalid in WelrinorUILib.getScreenRect", width, height));
				width = Mathf.Abs(width);
				height = Mathf.Abs(height);
			}
			// The position uses the left edge and the top edge, not bottom-left; invertY subtracts
			// from Screen.height, which treats world y as pixels.
			Vector2 follow = new Vector2(corners[0].x, corners[1].y);
			if (invertY)
			{
				follow.y = Screen.height - follow.y;
			}

			return new Rect(follow, new Vector2(width, height));
		}

		/// <summary>
		/// Gets the screen rect.
		/// </summary>
		/// <returns>The screen rect.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="invertY">If set to <c>true</c> invert y.</param>
		public static Rect GetScreenRect(RectTransform rt, bool invertY = true, Camera camera = null)
		{
			if (camera == null)
			{
				// Camera.main is used when no camera is given, and every corner goes through
				// WorldToScreenPoint, so the rect is in pixels.
				camera = Camera.main;
			}
			// Get the bottom left corner.
			// invert the Y axis
			Vector3[] corners = new Vector3[4];
			rt.GetWorldCorners(corners);

			// Transform corners to camera space
			for (int i = 0; i < corners.Length; ++i)
			{
				corners[i] = camera.WorldToScreenPoint(corners[i]);
			}

			// corners[0] is left bottom
			// corners[1] is top left
			// corners[2] is top right
			// corners[3] is right bottom 
			float width = corners[3].x - corners[0].x;
			float height = corners[1].y - corners[0].y;
			if (width < 0 || height < 0)
			{
				WelrinorLog.Error(string.Format("Width {0} , height {1} is invalid in WelrinorUILib.getScreenRect", width, height));
				width = Mathf.Abs(width);
				height = Mathf.Abs(height);
			}
			Vector2 follow = new Vector2(corners[0].x, corners[1].y);
			if (invertY)
			{
				// With invertY on by default here, y is the top edge's distance from the screen
				// top: a top edge at pixel 900 on a 1000-high screen gives 100.
				follow.y = Screen.height - follow.y;
			}

			return new Rect(follow, new Vector2(width, height));
		}

		/// <summary>
		/// Calculates the z axis that will make this 2D transform looks at another position.
		/// </summary>
		/// <returns>The look at.</returns>
		/// <param name="transform">Transform.</param>
		/// <param name="lookAt">Look at.</param>
		public static Quaternion Get2DLookAt(Transform transform, Vector3 lookAt)
		{
			// Builds a look rotation toward the target using the transform's own up, then keeps
			// only the z and w components.
			Quaternion r = Quaternion.LookRotation(lookAt - transform.position, transform.TransformDirection(Vector3.up));

			return new Quaternion(0, 0, r.z, r.w);
		}

		/// <summary>
		/// Gets the image sprite based on what is being overdrawn from sprite State.
		/// </summary>
		/// <returns>The image sprite.</returns>
		/// <param name="img">Image.</param>
		public static Sprite GetImageSprite(Image img)
		{
			// When overrideSprite is set, it is what the Image draws, so it takes priority over
			// sprite.
			return (img.overrideSprite != null) ? img.overrideSprite : img.sprite;
		}

		public static bool IsIphoneX()
		{
			return false;
		}

		/// <summary>
		/// Gets the minimum user interface offset from top.
		/// </summary>
		/// <value>The minimum user interface offset.</value>
		public static Vector2 MinUIOffset
		{
			get
			{
				// Bands by height/width: 1.8 to 1.9 gives 10, above 1.9 to 2 gives 25, above 2 to
				// 3 gives 40, anything else 0; a 1080x2160 screen (ratio 2.0) gets 25.
				float ar = (float) Screen.height / (float) Screen.width;
				if (IsIphoneX())
				{
					// iphone x positive value has more top offset
					return new Vector2(0, 80);
				}
				else if (ar >= 1.8f && ar <= 1.9f)
				{
					// 720p devices positive value has more top offset
					return new Vector2(0, 10);
				}
				else if (ar > 1.9f && ar <= 2)
				{
					// 1080p devices positive value has more top offset
					return new Vector2(0, 25);
				}
				else if (ar > 2 && ar <= 3)
				{
					// 19:5 and up device
					return new Vector2(0, 40);
				}
				return Vector2.zero;
			}
		}
		/// <summary>
		/// Gets the max user interface offset from top.
		/// </summary>
		/// <value>The max user interface offset.</value>
		public static Vector2 MaxUIOffset
		{
			get
			{
				// Uses the same bands as MinUIOffset with the values negated, so each pair is
				// symmetric.
				float ar = (float) Screen.height / (float) Screen.width;
				if (IsIphoneX())
				{
					// iphone x negative value has less offset from top
					return new Vector2(0, -80);
				}
				else if (ar >= 1.8f && ar <= 1.9f)
				{
					// 720p devices positive value has more top offset
					return new Vector2(0, -10);
				}
				else if (ar > 1.9f && ar <= 2)
				{
					// 1080p devices positive value has more top offset
					return new Vector2(0, -25);
				}
				else if (ar > 2 && ar <= 3)
				{
					// 19:5 and up device
					return new Vector2(0, -40);
				}
				return Vector2.zero;
			}
		}
		/// <summary>
		/// Gets the gameplay error for getting a yaxis correction between normal phone and iphone X.
		/// </summary>
		/// <value>The game play error.</value>
		public static float GAMEPLAY_ERRORY
		{
			get
			{
				// Scales 0.355 by the band's offset divided by 80, using the MinUIOffset bands:
				// ratio 2.0 gives 0.355 * 25 / 80, about 0.111.
				float corrector = 0.355f;
				float ar = (float) Screen.height / (float) Screen.width;
				if (IsIphoneX())
				{
					return corrector;
				}
				else if (ar >= 1.8f && ar <= 1.9f)
				{
					return corrector * 10f / 80f;  // 720p fix (480p?)
				}
				else if (ar > 1.9f && ar <= 2)
				{
					return corrector * 25f / 80f;  // 1080p fix
				}
				else if (ar > 2 && ar <= 3)
				{
					// 19:5 and up device
					return corrector * 40f / 80f;
				}
				return 0;
			}
		}

		/// <summary>
		/// Needed for gameplay maps to accommodate for the offset in screen resolution.
		/// </summary>
		/// <value>The map offset.</value>
		public static float MAP_OFFSET
		{
			get
			{
				// Returns 1.2 only when IsIphoneX is true and 0.8 otherwise.
				float mapOffSet = 1.2f;

				if (IsIphoneX())
				{
					return mapOffSet;
				}
				// Only iphone x always has normal map
				return 0.8f;
			}
		}
	}
}
