/*
 * Orders effect quality levels: SIMPLE 0, GOOD and Medium both 1, High 2, VeryHight 3.
 */
using UnityEngine;

namespace selneRo.GameLogic.Setter
{ 
	public enum EffectQuality
	{
		SIMPLE,
		GOOD, Medium = GOOD, High, VeryHight
	}
}
