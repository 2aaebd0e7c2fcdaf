/*
 * Credit level codes, from 1 for Good to 3 for Bad.
 */
using UnityEngine;

namespace selneRo.GameLogic.Others.CharactorInfoSystem
{
	public class CharInfoDefine {
		public enum CreditLevel
		{
			Good = 1, 
			NotBad = 2,
			Bad = 3,
		};
	}
}
