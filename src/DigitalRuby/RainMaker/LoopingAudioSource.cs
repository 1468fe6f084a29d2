using UnityEngine;

namespace DigitalRuby.RainMaker
{
    /// <summary>
    /// A source of looping audio. Handles gracefully cross fading between values.
    /// </summary>
    public class LoopingAudioSource
    {
        /// <summary>
        /// Construct a looping audio source with a component to attach the audio source to, and an optional looping audio clip.
        /// </summary>
        /// <param name="script">MonoBehavior script to attach the audio source to</param>
        /// <param name="clip">Audio clip to loop</param>
        public LoopingAudioSource(MonoBehaviour script, AudioClip clip)
        {
            // Every construction adds a new AudioSource component, owned by this instance. It
            // stays silent until Play.
            AudioSource = script.gameObject.AddComponent<AudioSource>();
            AudioSource.loop = true;
            AudioSource.clip = clip;
            AudioSource.Stop();
            TargetVolume = 1.0f;
        }

        /// <summary>
        /// Audio source
        /// </summary>
        public AudioSource AudioSource { get; private set; }

        /// <summary>
        /// Last target volume passed to Play function
        /// </summary>
        public float TargetVolume { get; private set; }

        /// <summary>
        /// Play to a target volume
        /// </summary>
        /// <param name="targetVolume">Target volume</param>
        public void Play(float targetVolume)
        {
            // Volume is reset to 0 only when starting from stopped. Calling Play during a fade
            // just retargets, with no jump in volume.
            if (!AudioSource.isPlaying)
            {
                AudioSource.volume = 0.0f;
                AudioSource.Play();
            }
            TargetVolume = targetVolume;
        }

        /// <summary>
        /// Stop playing
        /// </summary>
        public void Stop()
        {
            // Only sets the target. Update fades the volume and stops the source, so without
            // Update calls it keeps playing.
            TargetVolume = 0.0f;
        }

        /// <summary>
        /// Make sure this is called from the Update method in your monobehavior to allow gradual volume changes when calling Play and Stop
        /// </summary>
        public void Update()
        {
            if (AudioSource.isPlaying)
            {
                // Each frame moves a deltaTime fraction of the remaining gap. For example, volume
                // 1 toward 0 with deltaTime 0.02 becomes 0.98. Fading out, the source is stopped
                // once the volume is below 0.01, as the fade never quite reaches 0.
                float newVolume = Mathf.Lerp(AudioSource.volume, TargetVolume, Time.deltaTime);
                AudioSource.volume = newVolume;
                if (TargetVolume == 0.0f && newVolume < 0.01f)
                {
                    AudioSource.Stop();
                }
            }
        }
    }
}
