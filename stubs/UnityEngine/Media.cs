// Part of the stand-in for the Unity engine (not Unity): rendering, particles, sound keep state only.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
    }

    public class TrailRenderer : Renderer { }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;
        /// <summary>This renderer's own material.</summary>
        public Material material { get => mat ??= new Material { name = name }; set => mat = value; }
    }

    /// <summary>Counts what it is asked to emit.</summary>
    public class ParticleSystem : Component
    {
        /// <summary>Particles asked for with Emit (the stand-in's own count).</summary>
        public int emitted;
        bool playing;
        public bool isPlaying => playing;
        public void Emit(int count) => emitted += count;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds; 0 for the placeholder clips.</summary>
        public float length;
    }

    /// <summary>Plays nothing: keeps the clip and settings, and isPlaying from Play until Stop.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1, pitch = 1;
        bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }
}
