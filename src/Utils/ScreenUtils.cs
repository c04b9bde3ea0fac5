/*
 * Sorts the screen into one of two layouts by its width-to-height ratio, rounded to one decimal. A
 * value of 1.5 or 1.3 counts as RECTANLGE, such as 960x640 or 1024x768 (1.33 rounds to 1.3). Any
 * other value, such as 1920x1080 (1.78 rounds to 1.8), counts as SQUARE.
 */
using System;
using UnityEngine;

namespace Utils
{
	public class ScreenUtils
	{
		

		public static SCREEN_TYPE ScreenAspectRatio {
			get {
				var aspectRatio = System.Math.Round ((double)Screen.width / Screen.height, 1);
				if (aspectRatio == 1.5 || aspectRatio == 1.3) {
					return SCREEN_TYPE.RECTANLGE;
				}
				return SCREEN_TYPE.SQUARE;
			}
		}

		public enum SCREEN_TYPE
		{
			SQUARE,
			RECTANLGE
		}
	}
}
