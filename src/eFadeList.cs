/*
 * Normal is 0 and Half is 1, leaving _Max at 2.
 */
using System;

public enum eFadeList
{
	Normal,
	Half,
	_Max
}
