/*
 * Static audio helper. Background music plays on one shared object that carries an AudioSource and
 * an AudioListener. Each one-shot sound gets its own new object with AutoDestruct attached. The
 * shared object is created lazily by CheckAudioSourceListener when a play call first needs it, and
 * it survives scene loads. Until then, pause, relaunch and stop do nothing, and
 * GetCurrentBackgroundClip returns null. Global volume goes through AudioListener.volume.
 */
using System;
using UnityEngine;

namespace Selbenix.Framework.Audio
{
    public class SoundPlayer : MonoBehaviour
    {
        /// <summary>
        /// Unity's overloaded == treats a destroyed object as null, so CheckAudioSourceListener
        /// would recreate this object after a destroy.
        /// </summary>
        private static GameObject s_audioSourceListener = null;

        private static void CreateAudioSourceListener()
        {
            s_audioSourceListener = new GameObject("Game_Audio_Source_Listener", new Type[] {
                typeof(AudioSource),
                typeof(AudioListener)
            });
            // With playOnAwake off, nothing sounds until PlayBackgroundClip assigns a clip and
            // calls Play.
            s_audioSourceListener.GetComponent<AudioSource>().playOnAwake = false;
            DontDestroyOnLoad(s_audioSourceListener);
        }

        private static void CheckAudioSourceListener()
        {
            if (s_audioSourceListener == null)
            {
                CreateAudioSourceListener();
            }
        }

        /// <summary>
        /// This throws instead of returning null, so the string overloads below pass the exception
        /// to their caller when the name is unknown.
        /// </summary>
        public static AudioClip GetAudioClip(string filename)
        {
            AudioClip sound = Resources.Load<AudioClip>(filename);
            if (sound == null)
            {
                throw new Exception("The resource " + filename + " could not be load. The name is wrong or it cannot be converted into AudioClip.");
            }
            return sound;
        }

		public static void PlaySound(AudioClip clip)
		{
			// The listener object is created even when clip is null.
			CheckAudioSourceListener();
			if (clip != null)
			{
				PlayClip(clip);
			}
		}
        public static bool PlaySound(string fileName)
        {
            CheckAudioSourceListener();
            AudioClip sound = GetAudioClip(fileName);
            PlayClip(sound);
            // This returns true whenever it returns, because GetAudioClip throws rather than
            // yielding null.
            return sound != null;
        }

        private static void PlayClip(AudioClip clip)
        {
            // A fresh object is made per call, so overlapping sounds don't cut each other off.
            // DontDestroyOnLoad below keeps a sound going across a scene change.
            GameObject go = new GameObject("sound", new Type[] {
                typeof(AutoDestruct),
                typeof(AudioSource)
            });

            go.GetComponent<AudioSource>().clip = clip;
            go.GetComponent<AudioSource>().Play();

            DontDestroyOnLoad(go);
        }
        public static AudioClip GetCurrentBackgroundClip()
        {
            if (s_audioSourceListener != null)
            {
                return s_audioSourceListener.GetComponent<AudioSource>().clip;
            }
            return null;
        }
        public static void PlayBackgroundClip(AudioClip clip, bool haveToLoop)
        {
            CheckAudioSourceListener();
            if (clip != null)
            {
                AudioSource source = s_audioSourceListener.GetComponent<AudioSource>();
				// This is reset on every new clip and multiplies with AudioListener.volume. For
				// example, SetVolume(0.5f) gives an effective 0.8 × 0.5 = 0.4.
				source.volume=0.8f;
                // Stopping before the clip swap means the previous track doesn't carry over.
                source.Stop();
                source.clip = clip;
                source.loop = haveToLoop;
                source.Play();
            }
        }

        public static void PlayBackgroundClip(string filename, bool haveToLoop)
        {
            CheckAudioSourceListener();
            AudioClip clip = GetAudioClip(filename);
            PlayBackgroundClip(clip, haveToLoop);
        }

		//0:min volume.1:max volume
		public static void SetVolume(float newVolume){
			// AudioListener.volume is global, so it scales both the music and the one-shot sounds.
			AudioListener.volume=newVolume;
		} 
		public static float getVolume(){
			return AudioListener.volume;
		}

        public static void PauseMusic()
        {
            if (s_audioSourceListener != null)
            {
                AudioSource source = s_audioSourceListener.GetComponent<AudioSource>();
                source.Pause();
            }
        }

        public static void RelaunchMusic()
        {
            if (s_audioSourceListener != null)
            {
                AudioSource source = s_audioSourceListener.GetComponent<AudioSource>();
                // This plays only when a clip is assigned and not already playing, so repeated
                // calls don't restart a track in progress.
                if (source.clip != null && !source.isPlaying)
                {
                    source.Play();
                }
            }
        }	

		public static void StopMusic()
		{
			if (s_audioSourceListener != null)
			{
				AudioSource source = s_audioSourceListener.GetComponent<AudioSource>();
				// The clip stays assigned, so RelaunchMusic can play it again and
				// GetCurrentBackgroundClip still returns it.
				if (source.isPlaying)
				{
					source.Stop();
				}
			}
		}	
    }
}
