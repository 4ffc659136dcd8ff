// Stand-in for UnityEngine's audio: AudioSource plays nothing but keeps what it was asked, and
// UnityEngine.Audio.AudioMixer remembers its exposed parameters.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Pause() { isPlaying = false; }
        /// <summary>
        /// PlayOneShot is empty in this stub; Unity plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
        public override string ToString()
        {
            var parts = new List<string>();
            foreach (var pair in values) parts.Add(pair.Key + " = " + pair.Value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " dB");
            return base.ToString() + " {" + string.Join(", ", parts) + "}";
        }
    }
}
