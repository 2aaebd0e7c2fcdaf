/*
 * Two level-script nodes that start audio through the AudioController singleton: one plays a
 * system sound by id, the other plays background music by id. Each finishes in a single step with
 * Success.
 */
using System.Collections;
using System.Collections.Generic;

using React;
using xGameUtility;
using xGameEngine.MemCache.GameObjectCachePool;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

using UnityEngine;
using xGameEngine.Audio;
namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.LevelBehaviour.Action
{
	[global::React.ReactNode]
	[xReactNode("播放音效")]
	public class PlayAudioAction : LevelNode
	{
		/// <summary>
		/// The value is passed to PlaySystemAudio; the Volume field below is shown only by
		/// ToString.
		/// </summary>
		[ReactVar("音乐ID")]
		public int AduioID = 0;
		[ReactVar("音量")]
		public float Volume = 1.0f;

		public override IEnumerator<NodeResult> NodeTask()
		{
			// The currently playing audio sound is stopped first, so the new system sound does not
			// overlap it.
			TSingleton<AudioController>.GetInstance().StopAudioSound();
			TSingleton<AudioController>.GetInstance().PlaySystemAudio(this.AduioID);

			yield return NodeResult.Success;
		}

		public override string ToString()
		{
			return string.Format("[Action]播放ID为{0}的音乐，音量为{1}", AduioID, Volume);
		}
	}

	[global::React.ReactNode]
	[xReactNode("播放音乐")]
	public class PlayBMGAction : LevelNode
	{
		[ReactVar("音乐ID")]
		public int BMGID = 0;
		[ReactVar("音乐Vulme")]
		public float Vulme = 1.0f;

		public override IEnumerator<NodeResult> NodeTask()
		{
			// Only BMGID is passed; Vulme is not used in this call.
			TSingleton<AudioController>.GetInstance().PlayBackSound(this.BMGID);

			yield return NodeResult.Success;
		}

		public override string ToString()
		{
			return string.Format("[Action]播放ID为{0}的音乐", BMGID);
		}
	}
}
