// Stand-in for UnityEngine's Animator, AnimationClip and AnimationEvent: one state per clip, named
// as the clip; a state plays once over the clip's length and its events call a method of the
// object by name (times in seconds), as Unity clip events do. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
    }

    public class AnimationClip : Object
    {
        public float length;
        public List<AnimationEvent> events = new List<AnimationEvent>();
        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
        /// <summary>Fires the events whose time lies in (from, to].</summary>
        internal void Fire(GameObject target, float from, float to)
        {
            foreach (AnimationEvent e in events.ToArray())
                if (e.time > from && e.time <= to) target.SendMessage(e.functionName);
        }
    }

    public class Animator : Behaviour, IAnimated
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        AnimationClip current;
        float time;
        /// <summary>Without a normalized time, playing the state already playing changes nothing.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            AnimationClip clip = clips.Find(c => c.name == stateName);
            if (clip == null || clip == current && float.IsNegativeInfinity(normalizedTime)) return;
            current = clip;
            time = float.IsNegativeInfinity(normalizedTime) ? -1e-4f : normalizedTime * clip.length - 1e-4f;
            Console.WriteLine($"[anim] {name}: {stateName}");
        }
        void IAnimated.Advance(float deltaTime)
        {
            if (current == null || time > current.length) return;
            float from = time;
            time += deltaTime;
            current.Fire(gameObject, from, time);
        }
    }
}
