/*
 * Plays menu audio through two AudioSources created at Start: one loops music and one plays
 * one-shot effects. Update runs two per-frame fades on the music source. One fades out, stops the
 * track and then restores the earlier volume; the other fades toward a chosen volume. Play methods
 * do nothing when their clip is unassigned. Volume getters and setters act on the sources
 * directly, so Start must have run first; PreferenceManager reads and sets them.
 */
using UnityEngine;

public enum AudioActivity
{
    Standby,
    Trigger
}

namespace Managers
{
    public class AudioManager : MonoBehaviour
    {
        //MENU
        [SerializeField, Header("Menu Music")]
        private AudioClip menuMusicClip;
        [SerializeField, Header("Menu Fx")]
        private AudioClip menuClick;
        [SerializeField]
        private AudioClip menuChange;
        [SerializeField]
        private AudioClip menuBack;
        [SerializeField]
        private AudioClip menuSelect;
        [SerializeField]
        private AudioClip menuOther;

        private AudioSource _menuMusic;
        private AudioSource _menuFx;

        /// <summary>
        /// Volume saved by FadeMenuMusic and restored once the fade-out stops, so the next play
        /// starts at the previous level.
        /// </summary>
        private float fadeOutVolume = 0;
        private bool fadeOutMusic = false;

        private float fadeToVolume = 0;
        private bool fadeToMusic = false;

        public float MenuMusicVolume { get { return _menuMusic.volume; } }
        public float MenuFxVolume { get { return _menuFx.volume; } }

        public AudioSource MusicSource { get { return _menuMusic; } }


        // Use this for initialization
        void Start()
        {
            _menuMusic = gameObject.AddComponent<AudioSource>();
            _menuFx = gameObject.AddComponent<AudioSource>();

            _menuMusic.volume = 0.2f;
            _menuFx.volume = 0.5f;
        }

        // Update is called once per frame
        void Update()
        {
            if (fadeOutMusic)
            {
                // The step is fixed per frame, so the fade's length depends on frame rate; from
                // 0.2 it takes about 20 frames.
                _menuMusic.volume -= 0.01f;

                // AudioSource volume is clamped to 0..1, so the subtraction settles at exactly 0
                // and this test ends the fade.
                if (_menuMusic.volume == 0)
                {
                    _menuMusic.Stop();
                    fadeOutMusic = false;
                    _menuMusic.volume = fadeOutVolume;
                }
            }

            if (fadeToMusic)
            {
                if (_menuMusic.volume > fadeToVolume)
                {
                    _menuMusic.volume -= 0.025f;
                }
                else if (_menuMusic.volume < fadeToVolume)
                {
                    _menuMusic.volume += 0.025f;
                }

                // Steps of 0.025 per frame move toward the target, and the fade snaps to it once
                // within 0.1. Going from 0.2 to 0.6, the snap comes after about a dozen frames,
                // near 0.5.
                if (IsCloseEnough(_menuMusic.volume, fadeToVolume, 0.1f) == true)
                {
                    fadeToMusic = false;
                    _menuMusic.volume = fadeToVolume;
                }
            }
        }

        public void SetMusicVolume(float volume)
        {
            _menuMusic.volume = volume;
        }

        public void FadeToMusicVolume(float volume)
        {
            fadeToVolume = volume;
            fadeToMusic = true;
        }

        public void SetMenuFxVolume(float volume)
        {
            _menuFx.volume = volume;
        }

        public void PlayMenuMusic()
        {
            // Returns early when music is already playing, so repeated calls neither restart the
            // track nor swap its clip.
            if (_menuMusic.isPlaying == true)
            {
                return;
            }

            if (menuMusicClip)
            {
                _menuMusic.loop = true;
                _menuMusic.clip = menuMusicClip;
                _menuMusic.Play();
            }
        }

        public void PlayMenuMusic(float delay)
        {
            if (_menuMusic.isPlaying == true)
            {
                return;
            }

            if (menuMusicClip)
            {
                _menuMusic.loop = true;
                _menuMusic.clip = menuMusicClip;
                // Same as the overload above, but playback starts after delay seconds.
                _menuMusic.PlayDelayed(delay);
            }
        }

        public void PlayMenuClick()
        {
            if (menuClick)
            {
                // PlayOneShot lets effects overlap on the shared source without cutting each other
                // off.
                _menuFx.PlayOneShot(menuClick);
            }
        }

        public void PlayMenuChange()
        {
            if (menuChange)
            {
                _menuFx.PlayOneShot(menuChange);
            }
        }

        public void PlayMenuBack()
        {
            if (menuBack)
            {
                _menuFx.PlayOneShot(menuBack);
            }
        }

        public void PlayMenuSelect()
        {
            if (menuSelect)
            {
                _menuFx.PlayOneShot(menuSelect);
            }
        }

        public void PlayMenuOther()
        {
            if (menuOther)
            {
                _menuFx.PlayOneShot(menuOther);
            }
        }

        public void StopMenuMusic()
        {
            if (_menuMusic.isPlaying == true)
            {
                _menuMusic.Stop();
            }
        }

        public void FadeMenuMusic()
        {
            fadeOutVolume = _menuMusic.volume;
            // Cancels any fade-to so the two fades don't change the volume in the same frame.
            fadeToMusic = false;
            fadeOutMusic = true;
        }

        private bool IsCloseEnough(float a, float b, float range)
        {
            // Inclusive at both ends, so a value exactly range away still counts as close.
            return a >= b - range && a <= b + range;
        }
    }
}
