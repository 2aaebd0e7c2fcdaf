/*
 * Plain container for one battle-statistics summary: float ratings and integer counts with public
 * setters. Dispose does nothing, and CharInfoSystem swaps whole instances rather than editing
 * them.
 */
using System;

namespace selneRo.GameLogic.Others.CharactorInfoSystem
{
	public class NewCharBattleInfo :IDisposable {

		public float Generalist{get;set;}

		public float OutPut{get;set;}

		public float Live{get;set;}

		public float Tower{get;set;}

		public float Money{get;set;}

		public float KDA{get;set;}

		public float EyeCount{get;set;}

		public float MonsterCount{get;set;}

		public float TowerCount{get;set;}

		public int PenTaKill{get;set;}

		public int TrebleKill{get;set;}

		public int FirstBlood{get;set;}

		public int BigDragonCount{get;set;}



		public void Dispose ()
		{
		}
	}
}
