/*
 * Lists nine named areas, one of them None; Top is zero.
 */
using UnityEngine;

public enum Area {
	Top,
	Left,
	Right,
	Normal,
	CornerLeft,
	CornerRight,
	None,
	AFL_SIX,
	AFL_ONE
};
