// Stand-in for part of the Unity engine: sprites, materials, lights, particles and the animator,
// drawn by no renderer, and audio that prints each sound that starts instead of playing it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Bounds bounds;
    }

    public class Material : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Light : Component
    {
        public float intensity = 1;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class ParticleSystemRenderer : Component
    {
        public Material material;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop, playOnAwake;
        private float m_End = -1;

        // True for the clip's length, or until Stop when it loops.
        public bool isPlaying => m_End >= 0 && (loop || Time.time < m_End);

        public void Play()
        {
            if (clip == null) return;
            Debug.Log("sound: " + clip.name);
            m_End = Time.time + clip.length;
        }

        public void Stop() => m_End = -1;

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) Debug.Log("sound: " + clip.name);
        }
    }

    public class Animator : Component
    {
        public string state = "";

        // For the host: animation events, each a call made some seconds after a bool turns true
        // or a state starts to play.
        public readonly List<(string key, float delay, Action call)> events = new List<(string, float, Action)>();

        [NonSerialized] public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bool was = bools.TryGetValue(name, out bool old) && old;
            bools[name] = value;
            if (value && !was) Fire(name);
        }

        public void Play(string stateName)
        {
            state = stateName;
            Fire(stateName);
        }

        private void Fire(string key)
        {
            foreach ((string key, float delay, Action call) e in events)
                if (e.key == key) Engine.Run(this, After(e.delay, e.call));
        }

        private static IEnumerator After(float delay, Action call)
        {
            yield return new WaitForSeconds(delay);
            call();
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        // For the host: the parameters that the mixer exposes, with their values.
        public readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name)) return false;
            exposed[name] = value;
            return true;
        }
    }
}
