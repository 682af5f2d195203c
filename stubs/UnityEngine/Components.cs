// Stand-in for the Unity engine (UnityEngine): the built-in components and assets the scripts use.
// Nothing is drawn or heard: sprites, textures, particles, audio and canvases keep the state a renderer
// would show, and AudioSource records what plays. Animator runs what the host configures in place of
// the scene's animation clips: events after a clip's length and controls a clip shows or hides.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { RGB24, RGBA32 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>Reads the size from a PNG header; false for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>A blank (black) RGB image of the texture's size: no renderer fills it.</summary>
        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            header[0] = (byte)(width >> 24); header[1] = (byte)(width >> 16); header[2] = (byte)(width >> 8); header[3] = (byte)width;
            header[4] = (byte)(height >> 24); header[5] = (byte)(height >> 16); header[6] = (byte)(height >> 8); header[7] = (byte)height;
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = 0; y < height; y++) z.Write(new byte[1 + width * 3]);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = new byte[4 + data.Length];
            System.Text.Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            uint crc = 0xffffffff;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            crc = ~crc;
            int n = data.Length;
            s.Write(new[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n });
            s.Write(body);
            s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture?.name };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string property, float value) => floats[property] = value;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        public float time;
        bool loop;
        public bool isPlaying { get; private set; }

        public MainModule main => new MainModule(this);

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren, ParticleSystemStopBehavior behavior) => isPlaying = false;

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool loop
            {
                get { return system.loop; }
                set { system.loop = value; }
            }
        }
    }

    public class AudioClip : Object { }

    /// <summary>Records what it plays; played lists the clips, last first.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            isPlaying = true;
            isPaused = false;
            if (clip != null) played.Insert(0, clip);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            if (oneShot != null) played.Insert(0, oneShot);
        }

        public void Pause()
        {
            if (isPlaying) isPaused = true;
        }

        public void UnPause() => isPaused = false;

        public void Stop()
        {
            isPlaying = false;
            isPaused = false;
        }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    /// <summary>
    /// Keeps its parameters. Each change of a parameter (every trigger) runs what the host set up for
    /// it, as the scene's controller and clips would: an animation event after the clip's length, or a
    /// control shown or hidden with a bool. Nothing runs while its object is inactive.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly List<(string parameter, object value, float length, Action<object> action)> clips = new List<(string, object, float, Action<object>)>();

        /// <summary>Runs action length seconds after parameter is set to value (any value when null).</summary>
        public void AddEvent(string parameter, object value, float length, Action action)
        {
            clips.Add((parameter, value, length, v => action()));
        }

        /// <summary>The control is shown while the bool parameter is true.</summary>
        public void ShowWith(string parameter, GameObject control)
        {
            clips.Add((parameter, null, 0, v => control.SetActive((bool)v)));
        }

        public void SetBool(string name, bool value) => Set(name, value, false);
        public void SetInteger(string name, int value) => Set(name, value, false);
        public void SetTrigger(string name) => Set(name, true, true);
        public bool GetBool(string name) => values.TryGetValue(name, out object v) && v is bool b && b;
        public int GetInteger(string name) => values.TryGetValue(name, out object v) && v is int i ? i : 0;

        void Set(string name, object value, bool trigger)
        {
            bool changed = trigger || !values.TryGetValue(name, out object old) || !Equals(old, value);
            values[name] = value;
            if (!changed || !gameObject.activeInHierarchy) return;
            foreach (var clip in clips.ToArray())
            {
                if (clip.parameter != name || (clip.value != null && !Equals(clip.value, value))) continue;
                if (clip.length <= 0) PlayerLoop.Guard(() => clip.action(value));
                else PlayerLoop.StartCoroutine(this, Later(clip.length, () => clip.action(value)));
            }
        }

        static IEnumerator Later(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }
    }
}
