/*
 * Declares iTween's EaseType enum, which lists easing curves such as quad, cubic, elastic, bounce,
 * spring and punch.
 */
using System;
using UnityEngine;

public static class iTween
{	
	//----------------------------------
	//-----------ENUM-------------------
	//----------------------------------
	
	///<summary> Enum specifying the easetype of iTween </summary>
	public enum EaseType
	{		
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutCubic,
		easeInOutCubic,
		easeInQuart,
		easeOutQuart,
		easeInOutQuart,
		easeInQuint,
		easeOutQuint,
		easeInOutQuint,
		easeInSine,
		easeOutSine,
		easeInOutSine,
		easeInExpo,
		easeOutExpo,
		easeInOutExpo,
		easeInCirc,
		easeOutCirc,
		easeInOutCirc,			
		/// <summary>
		/// The values follow declaration order, so inserting an entry renumbers every later one.
		/// </summary>
		linear,
		spring,
		easeInOutBounce,		
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeInElastic,
		easeOutElastic,
		easeInOutElastic,
		punch,
		easeInBounce,
		easeOutBounce
	}

}
