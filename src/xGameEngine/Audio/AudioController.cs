using UnityEngine;
using xGameUtility;

namespace xGameEngine.Audio
{
    /// <summary>
    /// Plays the game's sounds by audio id. There is no sound device: a one-shot sound ends as soon
    /// as it is played, so only the background music (until stopped or replaced) counts as
    /// playing. The controller keeps the volumes and which sound was played last.
    /// </summary>
    public class AudioController : TSingleton<AudioController>
    {
        private AudioSource m_source = null;
        private int m_iBackSoundID = 0;
        private int m_iLastAudioID = 0;
        private int m_iLastSystemAudioID = 0;

        public AudioController()
        {
            enabled = true;
            GlobalVolume = 1f;
            SoundVolume = 1f;
            AudioVolume = 1f;
            ActorVolume = 1f;
            SystemVolume = 1f;
            TeamVolume = 1f;
            EnemyVolume = 1f;
        }

        public bool enabled { get; set; }

        public float GlobalVolume { get; set; }
        // Background music
        public float SoundVolume { get; set; }
        // Sound effects
        public float AudioVolume { get; set; }
        // Voices of actors
        public float ActorVolume { get; set; }
        // Interface sounds
        public float SystemVolume { get; set; }
        // Actor sounds of the player's team and of the other teams
        public float TeamVolume { get; set; }
        public float EnemyVolume { get; set; }
        public int TeamId { get; set; }

        /// <summary>
        /// The source the controller plays its own (not actor) sounds on; set by the
        /// AudioControllerDelegate of the sound controller object.
        /// </summary>
        public AudioSource Source
        {
            get { return m_source; }
            set { m_source = value; }
        }

        public void PlayAudio(int audioID)
        {
            _Play(audioID, m_source, GlobalVolume * AudioVolume);
        }

        public void PlayAudio(int audioID, AudioSource source)
        {
            _Play(audioID, source != null ? source : m_source, GlobalVolume * AudioVolume);
        }

        /// <summary>
        /// An actor's sound: louder or softer depending on whether the actor is on the player's
        /// team.
        /// </summary>
        public void PlayAudio(int audioID, AudioSource source, int teamID)
        {
            float teamVolume = teamID == TeamId ? TeamVolume : EnemyVolume;
            _Play(audioID, source != null ? source : m_source, GlobalVolume * ActorVolume * teamVolume);
        }

        public void PlaySystemAudio(int audioID)
        {
            if (_Play(audioID, m_source, GlobalVolume * SystemVolume))
            {
                m_iLastSystemAudioID = audioID;
            }
        }

        /// <summary>
        /// Background music loops until StopLoopSound or the next PlayBackSound.
        /// </summary>
        public void PlayBackSound(int audioID)
        {
            if (!enabled || audioID == 0 || GlobalVolume * SoundVolume <= 0f)
            {
                return;
            }
            m_iBackSoundID = audioID;
            if (m_source != null)
            {
                m_source.Play();
            }
        }

        public void StopLoopSound()
        {
            m_iBackSoundID = 0;
        }

        public bool HasAudio(int audioID)
        {
            return audioID != 0 && audioID == m_iBackSoundID;
        }

        public bool HasSystemAudio()
        {
            return m_iLastSystemAudioID != 0 && m_iLastSystemAudioID == m_iBackSoundID;
        }

        // One-shot sounds have already ended; stopping forgets them.
        public void StopAudioSound()
        {
            m_iLastAudioID = 0;
            m_iLastSystemAudioID = 0;
        }

        public void StopAudioSound(int audioID)
        {
            if (m_iLastAudioID == audioID)
            {
                m_iLastAudioID = 0;
            }
        }

        public void StopAudioSound(AudioSource source, int audioID)
        {
            StopAudioSound(audioID);
        }

        private bool _Play(int audioID, AudioSource source, float volume)
        {
            if (!enabled || audioID == 0 || volume <= 0f)
            {
                return false;
            }
            m_iLastAudioID = audioID;
            if (source != null)
            {
                source.Play();
            }
            return true;
        }
    }
}
