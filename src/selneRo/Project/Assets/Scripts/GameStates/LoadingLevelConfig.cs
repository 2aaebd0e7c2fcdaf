/*
 * Shared static settings for the loading step: the target view, the level name and the animation.
 */
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.GameStates
{
	public class LoadingLevelConfig
	{
        public static GameState to_view;
		public static string loadingLevel = "GameHallScene";

		public static Animation loadingAnim;
	}
}
