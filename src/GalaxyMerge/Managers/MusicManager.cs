using GalaxyMerge.Profile;
using UnityEngine;

namespace GalaxyMerge.Managers
{
    /// <summary>
    /// Plays the music loop on its own audio source while music is on in the settings.
    /// </summary>
    public class MusicManager : SingletonBehaviour<MusicManager>
    {
        [SerializeField] private AudioClip _music;
        [SerializeField] private float _volume = 1f;

        private AudioSource _source;

        private void Start()
        {
            // The source only exists once Start has run, so CheckMusic must not be called before
            // that.
            _source = gameObject.AddComponent<AudioSource>();
            _source.clip = _music;
            _source.loop = true;
            _source.playOnAwake = false;
            _source.volume = _volume;

            CheckMusic();
        }

        /// <summary>
        /// Starts the loop when music is on and it is not playing; stops it when music is off.
        /// </summary>
        public void CheckMusic()
        {
            if (!SettingsData.Data.EnableMusic)
            {
                _source.Stop();
                return;
            }

            // AudioSource.Play restarts a clip that is already playing, so repeated checks would
            // otherwise jump the loop back to its start.
            if (!_source.isPlaying)
            {
                _source.Play();
            }
        }
    }
}
