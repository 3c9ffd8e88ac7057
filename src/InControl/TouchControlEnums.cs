/*
 * Enums for placing touch controls: nine anchor points, percent or pixel units, and oval or
 * rectangular sprites.
 */
using UnityEngine;

namespace InControl
{
	public enum TouchControlAnchor {
		TopLeft,
		CenterLeft,
		BottomLeft,
		TopCenter,
		Center,
		BottomCenter,
		TopRight,
		CenterRight,
		BottomRight
	}

    public enum TouchUnitType {
		Percent,
		Pixels
	}
	
	
	public enum TouchSpriteShape {
		Oval,
		Rectangle
	}
}
