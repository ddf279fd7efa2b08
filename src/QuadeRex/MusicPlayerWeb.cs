/*
 * Plays background music chosen per scene. On each scene load it stops the current track and takes
 * the first SceneMusic entry whose Scene value equals the loaded scene's build index. If music is
 * on in PlayerManager, it starts that clip at the entry's volume after 0.4 s. LateUpdate restarts
 * a finished clip when the entry asked for looping and StopMusic has not been called since.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace QuadeRex
{
    public class MusicPlayerWeb : GenericSingleton<MusicPlayerWeb>
    {
        [Serializable]
        public class SceneMusic
        {
            public GameScenes Scene;
            public AudioClip Music;
            public bool isLoop = true;
            public float sceneVolume = 1f;
        }

        private AudioSource audioSrc;
        public SceneMusic[] Music;
        private bool _isloop;
        private bool _isstopped;
        private float _volume = 1f;
        private float _scenevolume = 1f;

        public string musicTrack
        {
            get { return audioSrc.clip.name; }
            // Renames the current clip; it does not change which clip plays.
            set { audioSrc.clip.name = value; }
        }

        public override void Awake()
        {
            base.Awake();
            audioSrc = gameObject.AddComponent<AudioSource>();
            // Only the starting volume; PlayMusic replaces it with the scene's volume.
            audioSrc.volume = 0.6f;
        }

        void Start()
        {
        }

        void OnEnable()
        {
            SceneManager.sceneLoaded += SceneLoaded;
        }

        void OnDisable()
        {
            SceneManager.sceneLoaded -= SceneLoaded;
        }

        void LateUpdate()
        {
            if (!audioSrc.isPlaying && !_isstopped && _isloop)
            {
                audioSrc.Play();
            }
        }

        private void SceneLoaded(Scene scene, LoadSceneMode mode)
        {
            StopMusic();
            // When no entry matches, the clip, loop flag and volume from the previous scene stay
            // set, so with music on that clip starts again.
            foreach (SceneMusic sceneMusic in Music)
            {
                if ((int)sceneMusic.Scene == scene.buildIndex)
                {
                    audioSrc.clip = sceneMusic.Music;
                    _isloop = sceneMusic.isLoop;
                    _scenevolume = sceneMusic.sceneVolume;
                    break;
                }
            }

            if (PlayerManager.Instance.IsMusicOn && audioSrc.clip != null)
            {
                StartCoroutine(StartMusicAfterDelay(0.4f));
            }
        }

        IEnumerator StartMusicAfterDelay(float sec)
        {
            yield return new WaitForSeconds(sec);
            PlayMusic();
        }

        public void PlayMusic(string filename)
        {
        }

        public void PlayMusic()
        {
            audioSrc.volume = _scenevolume;
            audioSrc.Play();
            // Clearing _isstopped lets LateUpdate restart the clip when it ends, if looping is on.
            _isstopped = false;
        }

        public void StopMusic()
        {
            audioSrc.Stop();
            _isstopped = true;
        }

        private void OnSetActive(bool active)
        {
        }

        private void OnPauseForAd()
        {
        }
    }
}
