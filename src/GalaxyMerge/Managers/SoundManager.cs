/*
 * Plays sound effects through one AudioSource and looping sounds through a pool of channels that
 * Start adds as components. The main source plays one-shot clips and, after Start, also loops the
 * thruster sound, with one-shots layered over it. Loop requests take the first channel that isn't
 * playing. Every play path checks SettingsData's EnableSound, and CheckSound stops all sources
 * once sound is disabled.
 */
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using JetBrains.Annotations;
using UnityEngine;


namespace GalaxyMerge.Managers
{
    [System.Serializable]
    public class SoundClip
    {
        public string clipKey;
        public AudioClip clip;
    }
    

    public class SoundManager : SingletonBehaviour<SoundManager>
    {
        /// <summary>
        /// Number of looping channels created in Start, which is the limit on simultaneous loop
        /// sounds.
        /// </summary>
        [SerializeField] private int loopChannelAmount = 18;
        [SerializeField] private List<SoundClip> soundClips = new List<SoundClip>();
        [SerializeField] private List<AudioSource> channels = new List<AudioSource>();
#pragma warning disable 0649
        /// <summary>
        /// Applied to every source once in Start; later changes to this field don't reach existing
        /// sources.
        /// </summary>
        [Range(0, 1), SerializeField] private float volume;
#pragma warning restore 0649
        public AudioClip ClickSound;
        [SerializeField] private AudioClip thrusterSound;
        [SerializeField] private AudioSource audioSource;

        private void Start()
        {
            // Set to no-loop here, but PlayThrusterSound at the end of Start switches the same
            // source to looping.
            audioSource.loop = false;
            audioSource.playOnAwake = false;
            audioSource.volume = volume;
            
            // Replaces any channels assigned in the inspector, so the pool holds only the sources
            // added below.
            channels = new List<AudioSource>();
            
            for (int i = 0; i < loopChannelAmount; i++)
            {
                var newChannel = (AudioSource) gameObject.AddComponent(typeof(AudioSource));
                channels.Add(newChannel);
                newChannel.loop = true;
                newChannel.volume = volume;
                newChannel.playOnAwake = false;
            }
            
            PlayThrusterSound();
        }

        /// <summary>
        /// Plays every entry whose key matches, so duplicate keys play several clips, and an
        /// unknown key plays nothing.
        /// </summary>
        public void PlaySound(string clipName)
        {
            if (string.IsNullOrEmpty(clipName)) return;
            
            for (int i = 0; i < soundClips.Count; i++)
            {
                if (soundClips[i].clipKey == clipName)
                {
                    StartClip(soundClips[i].clip);
                }
            }
        }
        
        public void PlaySound(AudioClip clip)
        {
            if (clip == null) return;
            StartClip(clip);
        }

        private void StartClip(AudioClip clip)
        {
            // With sound disabled the clip is dropped, not queued.
            if (!SettingsData.Data.EnableSound) return;
            audioSource.PlayOneShot(clip);
        }

        /// <summary>
        /// Returns null when sound is off or every channel is busy. Callers keep the returned
        /// source to pass to StopLoopSound.
        /// </summary>
        [CanBeNull]
        public AudioSource PlayLoopSound(AudioClip clip)
        {
            if (!SettingsData.Data.EnableSound) return null;
            
            var freeChannel = GetFreeChannel();
            
            if (freeChannel == null) return null;
            
            freeChannel.clip = clip;
            freeChannel.loop = true;
            freeChannel.Play();
            
            return freeChannel;
        }
        
        public void StopLoopSound(AudioSource source)
        {
            if (source == null) return;
            source.Stop();
        }

        /// <summary>
        /// Only stops playback; re-enabling sound restarts nothing here, not even the thruster
        /// loop.
        /// </summary>
        public void CheckSound()
        {
            if (!SettingsData.Data.EnableSound)
            {
                foreach (var t in channels)
                {
                    t.Stop();
                }
                audioSource.Stop();
            }
        }

        /// <summary>
        /// A channel counts as free as soon as it stops playing, so stopped loop channels are
        /// reused.
        /// </summary>
        private AudioSource GetFreeChannel()
        {
            for (int i = 0; i < channels.Count; i++)
            {
                if (!channels[i].isPlaying) return channels[i];
            }
            
            Debug.LogError("Something went horribly wrong: Can't get empty sound channel for playing loop sound");
            return null;
        }
        

        public void PlayThrusterSound()
        {
            if (!SettingsData.Data.EnableSound) return;
            
            audioSource.clip = thrusterSound;
            audioSource.loop = true;
            audioSource.Play();
        }
    }
}
