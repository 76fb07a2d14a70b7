using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// A named sound of a SoundPlayer. No sound device is here, so its clip is a blank of the given
    /// length in seconds; a looping sound starts over at its end.
    /// </summary>
    [Serializable]
    public class SoundClip
    {
        public string name;
        public float length = 1f;
        public bool loop;
    }

    /// <summary>
    /// Plays the named sounds of its list. Each Play starts a new playing sound with its own id,
    /// which plays for its clip's length (faster at a higher pitch) and then ends; what plays and
    /// stops is written to the log ("Sound play: name"), which is all there is to hear.
    /// </summary>
    public class SoundPlayer : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// The sounds it can play, set in the scene.
        /// </summary>
        public List<SoundClip> sounds = new List<SoundClip>();

        /// <summary>
        /// One sound while it plays.
        /// </summary>
        private sealed class PlayingSound
        {
            internal int id;
            internal SoundClip clip;
            internal float time;
            internal float pitch = 1f;
            internal float volume = 1f;
            internal bool muted;
            internal float fadeOutLeft = -1f;
        }

        private Dictionary<string, SoundClip> clipsByName;
        private readonly List<PlayingSound> playing = new List<PlayingSound>();
        private int nextId;

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// Looks up the sounds of the list by name.
        /// </summary>
        public void Initialize()
        {
            this.clipsByName = new Dictionary<string, SoundClip>();
            foreach (SoundClip clip in this.sounds)
            {
                this.clipsByName[clip.name] = clip;
            }
        }

        /// <summary>
        /// Starts the named sound where the player is; returns its id, or -1 if there is no sound of
        /// that name.
        /// </summary>
        public int Play(string soundName)
        {
            return this.Play(soundName, this.transform.position);
        }

        /// <summary>
        /// Starts the named sound at a point in the world; returns its id, or -1 if there is no sound
        /// of that name.
        /// </summary>
        public int Play(string soundName, Vector3 position)
        {
            if (this.clipsByName == null)
            {
                this.Initialize();
            }
            SoundClip clip;
            if (soundName == null || !this.clipsByName.TryGetValue(soundName, out clip))
            {
                Debug.LogWarning("Sound not found: " + soundName);
                return -1;
            }
            PlayingSound sound = new PlayingSound { id = this.nextId++, clip = clip };
            this.playing.Add(sound);
            Debug.Log("Sound play: " + soundName);
            return sound.id;
        }

        public bool IsSoundPlaying(int id)
        {
            return this.Find(id) != null;
        }

        public bool IsSoundPlaying(string soundName)
        {
            return this.playing.Exists(sound => sound.clip.name == soundName);
        }

        /// <summary>
        /// Stops a sound, at once or after fading out for the given seconds (zero or less: at once).
        /// </summary>
        public void Stop(int id, float fadeOut)
        {
            PlayingSound sound = this.Find(id);
            if (sound != null)
            {
                this.StopSound(sound, fadeOut);
            }
        }

        /// <summary>
        /// Stops every playing sound of that name.
        /// </summary>
        public void Stop(string soundName, float fadeOut)
        {
            foreach (PlayingSound sound in this.playing.FindAll(sound => sound.clip.name == soundName))
            {
                this.StopSound(sound, fadeOut);
            }
        }

        public void StopAll()
        {
            foreach (PlayingSound sound in this.playing.ToArray())
            {
                this.StopSound(sound, 0f);
            }
        }

        /// <summary>
        /// The playing speed: 2 plays the clip twice as fast (and an octave higher).
        /// </summary>
        public void SetPitch(int id, float pitch)
        {
            PlayingSound sound = this.Find(id);
            if (sound != null)
            {
                sound.pitch = pitch;
            }
        }

        /// <summary>
        /// Sets a sound's volume (0 to 1), or with absolute false scales its volume by the value.
        /// </summary>
        public void SetVolume(int id, float volume, bool absolute)
        {
            PlayingSound sound = this.Find(id);
            if (sound != null)
            {
                sound.volume = absolute ? volume : sound.volume * volume;
            }
        }

        /// <summary>
        /// Silences a sound, which plays on; the fade time is not heard without a device.
        /// </summary>
        public void Mute(int id, float fadeTime)
        {
            this.SetMuted(id, true);
        }

        public void UnMute(int id, float fadeTime)
        {
            this.SetMuted(id, false);
        }

        /// <summary>
        /// How far a sound has played, from 0 at its start to 1 at its end; -1 for no playing sound.
        /// </summary>
        public float GetNormalizedTime(int id)
        {
            PlayingSound sound = this.Find(id);
            if (sound == null)
            {
                return -1f;
            }
            return sound.clip.length > 0f ? sound.time / sound.clip.length : 0f;
        }

        public void SetNormalizedTime(int id, float normalizedTime)
        {
            PlayingSound sound = this.Find(id);
            if (sound != null)
            {
                sound.time = Mathf.Clamp01(normalizedTime) * sound.clip.length;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Plays the sounds on in real time (as audio does, whatever the time scale): a fading sound
        /// stops when its fade is over, a clip at its end stops or, looping, starts over.
        /// </summary>
        private void Update()
        {
            float step = Time.unscaledDeltaTime;
            foreach (PlayingSound sound in this.playing.ToArray())
            {
                sound.time += step * sound.pitch;
                if (sound.fadeOutLeft >= 0f)
                {
                    sound.fadeOutLeft -= step;
                    if (sound.fadeOutLeft <= 0f)
                    {
                        this.StopSound(sound, 0f);
                        continue;
                    }
                }
                if (sound.time >= sound.clip.length)
                {
                    if (sound.clip.loop && sound.clip.length > 0f)
                    {
                        sound.time %= sound.clip.length;
                    }
                    else
                    {
                        this.playing.Remove(sound);
                        Debug.Log("Sound end: " + sound.clip.name);
                    }
                }
            }
        }

        private PlayingSound Find(int id)
        {
            return this.playing.Find(sound => sound.id == id);
        }

        private void StopSound(PlayingSound sound, float fadeOut)
        {
            if (fadeOut > 0f)
            {
                if (sound.fadeOutLeft < 0f)
                {
                    sound.fadeOutLeft = fadeOut;
                    Debug.Log("Sound fade out: " + sound.clip.name);
                }
                return;
            }
            this.playing.Remove(sound);
            Debug.Log("Sound stop: " + sound.clip.name);
        }

        private void SetMuted(int id, bool muted)
        {
            PlayingSound sound = this.Find(id);
            if (sound != null && sound.muted != muted)
            {
                sound.muted = muted;
                Debug.Log((muted ? "Sound mute: " : "Sound unmute: ") + sound.clip.name);
            }
        }

        #endregion Private Methods
    }
}
