 
using UnityEngine;

namespace GUIX
{
	/// <summary>
	/// Utility class.
	/// </summary>
	public static class Utility
	{
		/// <summary>
		/// Transforms the mouse point to scroll view points.
		/// </summary>
		/// <returns><c>true</c>, if mouse pont was transformed to scroll view point, <c>false</c> otherwise.</returns>
		/// <param name="scrollViewRect">Scroll view rect.</param>
		/// <param name="viewAreaRect">View area rect.</param>
		/// <param name="scrollPosition">Scroll position.</param>
		/// <param name="transformedPoint">Transformed point.</param>
		public static bool TransformMousePointToScrollViewPoint(Rect scrollViewRect, 
			Rect viewAreaRect, Vector2 scrollPosition, out Vector2 transformedPoint)
		{
			// The mouse position is only meaningful during an OnGUI event. Points outside the
			// scroll view return false with a zero point.
			if(scrollViewRect.Contains(Event.current.mousePosition))
			{
				// This maps from screen to content coordinates. For example, with the view at
				// x=10, scroll x=50, mouse x=30 and area x=0, the result is 0+(50-(10-30)) = 70.
				float pointX = viewAreaRect.x + (scrollPosition.x - 
					(scrollViewRect.x - Event.current.mousePosition.x));
				
				float pointY = viewAreaRect.y + (scrollPosition.y - 
					(scrollViewRect.y - Event.current.mousePosition.y));
				
				transformedPoint = new Vector2(pointX, pointY);
				
				return true;
			}
			else
			{
				transformedPoint = Vector2.zero;
				
				return false;
			}
		}
		
		/// <summary>
		/// Compares GUIX colors.
		/// </summary>
		/// <returns><c>true</c>, if colors are the same, <c>false</c> otherwise.</returns>
		/// <param name="c1">GUIX color 1.</param>
		/// <param name="c2">GUIX color 2.</param>
		public static bool CompareColor(Color c1, Color c2)
		{
			if(Mathf.Approximately(c1.r, c2.r) && 
			   Mathf.Approximately(c1.g, c2.g) && Mathf.Approximately(c1.b, c2.b) && Mathf.Approximately(c1.a, c2.a))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Calculates the percentage.
		/// </summary>
		/// <returns>The percentage.</returns>
		/// <param name="part">Part.</param>
		/// <param name="whole">Whole.</param>
		public static float CalculatePercentage(float part, float whole)
		{
			// Example: 25 of 200 gives 12.5. A whole of zero gives infinity or NaN rather than an
			// error.
			float _percentage = (part / whole) * 100.0f;

			return _percentage;
		}
		
		/// <summary>
		/// Converts the percentage value to real value.
		/// </summary>
		/// <returns>The percentage absolute value.</returns>
		/// <param name="whole">Whole.</param>
		/// <param name="percentage">Percentage.</param>
		public static float ConvertPercentageToAbsoute(float whole, float percentage)
		{
			// Example: 12.5 percent of 200 gives 25.
			float _absoluteValue = (whole * percentage) / 100.0f;

			return _absoluteValue;
		}
		
		/// <summary>
		/// Gets the default unity GUISkin.
		/// </summary>
		/// <returns>The default skin.</returns>
		public static GUISkin GetDefaultSkin()
		{
			GUISkin _currentGUISkin = GUI.skin;
			
			// Setting the skin to null makes GUI.skin return the built-in default skin. The
			// caller's skin is restored straight after, so the current skin is left as it was.
			GUI.skin = null; 
			
			GUISkin _defaultGUISkin = GUI.skin;
			
			GUI.skin = _currentGUISkin;
			
			return _defaultGUISkin;
		}
	}
}
