using UnityEngine;
using xGame.Graphic;
using xGame.Manager;
using xGame.Paths;
using xGame.paths;
using xGameEngine.Xml;

namespace selneRo.GameLogic.Setter
{ 
	public enum EffectQuality
	{
		/// <summary>
		/// SIMPLE is 0, so it is the default value.
		/// </summary>
		SIMPLE,
		GOOD
	}
}
