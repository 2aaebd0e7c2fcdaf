/*
 * Behaviour-tree leaf that applies one Volume value to five AudioController volume channels
 * (actor, audio, global, sound and system) on the singleton, then succeeds.
 */
using React;
using System.Collections;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using xGameEngine.Audio;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Action
{
    [xReactNode("播放器音量控制")]
    [ReactNode]
    public class SetAudioControllerVolume : LeafNode
    {
        /// <summary>
        /// The same value is written to every channel, with a default of 1.0; this node does not
        /// clamp it.
        /// </summary>
        [ReactVar]
        public float Volume = 1.0f;


        public override IEnumerator<NodeResult> NodeTask()
        {
            
            TSingleton<AudioController>.GetInstance().ActorVolume = Volume;
            TSingleton<AudioController>.GetInstance().AudioVolume = Volume;
            TSingleton<AudioController>.GetInstance().GlobalVolume = Volume;
            TSingleton<AudioController>.GetInstance().SoundVolume = Volume;
            TSingleton<AudioController>.GetInstance().SystemVolume = Volume;
           
            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[Action] 音量设为 {0}", Volume);
        }
    }
}
