// Stand-in for Digital Ruby's Sound Manager (DigitalRuby.SoundManagerNamespace): its AudioSource
// extensions play on the source (the AudioSource stand-in records what plays).
using UnityEngine;

namespace DigitalRuby.SoundManagerNamespace
{
    public static class SoundManagerExtensions
    {
        public static void PlayOneShotSoundManaged(this AudioSource source, AudioClip clip, float volumeScale = 1f)
        {
            source.PlayOneShot(clip, volumeScale);
        }

        public static void PlayLoopingMusicManaged(this AudioSource source, float volumeScale, float fadeSeconds, bool persist)
        {
            source.volume = volumeScale;
            source.loop = true;
            source.Play();
        }
    }
}
