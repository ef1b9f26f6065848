// Stand-in for Animancer: NamedAnimancerComponent with layers of states, one state per
// ClipTransition. A state advances while the component is enabled, fires its AnimancerEvents at
// their normalized times, its clip's events by method name, OnEnd on every frame from the end on
// while it stays the layer's current state, and the ExitEvent callbacks when the layer leaves it.
// Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Animancer
{
    public enum FadeMode { FixedSpeed, FromStart }

    [Serializable]
    public class ClipTransition
    {
        public AnimationClip Clip;
        public ClipTransition(AnimationClip clip) { Clip = clip; }
        public string Name => Clip.name;
        public float Length => Clip.length;
    }

    public class AnimancerEvent
    {
        public float normalizedTime;
        public Action callback;
        public AnimancerEvent(float normalizedTime, Action callback) { this.normalizedTime = normalizedTime; this.callback = callback; }

        public class Sequence
        {
            readonly List<AnimancerEvent> events = new List<AnimancerEvent>();
            public Action OnEnd;
            public int IndexOf(AnimancerEvent e) => events.IndexOf(e);
            public void Add(AnimancerEvent e) { events.Add(e); }
            internal AnimancerEvent[] ToArray() => events.ToArray();
        }
    }

    public class AnimancerState
    {
        public readonly ClipTransition Transition;
        public AnimancerEvent.Sequence Events = new AnimancerEvent.Sequence();
        public float Time;
        internal Action exit;
        internal int plays;
        internal AnimancerState(ClipTransition transition) { Transition = transition; }
        public float NormalizedTime => Transition.Length <= 0 ? 1 : Time / Transition.Length;
    }

    public static class ExitEvent
    {
        /// <summary>Calls back once, when the state is left.</summary>
        public static void Register(AnimancerState state, Action callback) { state.exit += callback; }
    }

    public class AnimancerLayer
    {
        readonly NamedAnimancerComponent owner;
        readonly Dictionary<ClipTransition, AnimancerState> states = new Dictionary<ClipTransition, AnimancerState>();
        public AnimancerState CurrentState { get; private set; }
        internal AnimancerLayer(NamedAnimancerComponent owner) { this.owner = owner; }

        public AnimancerState Play(ClipTransition transition, float fadeDuration = 0, FadeMode mode = FadeMode.FixedSpeed)
        {
            if (!states.TryGetValue(transition, out AnimancerState state)) states[transition] = state = new AnimancerState(transition);
            if (CurrentState != state) Leave();
            CurrentState = state;
            if (mode == FadeMode.FromStart || state.NormalizedTime >= 1) state.Time = -1e-4f;
            state.plays++;
            Console.WriteLine($"[clip] {owner.name}: {transition.Name}");
            return state;
        }

        void Leave()
        {
            Action exit = CurrentState?.exit;
            if (CurrentState != null) CurrentState.exit = null;
            exit?.Invoke();
        }

        public void DestroyStates()
        {
            Leave();
            CurrentState = null;
            states.Clear();
        }

        internal void Advance(float deltaTime)
        {
            AnimancerState state = CurrentState;
            if (state == null) return;
            if (state.NormalizedTime >= 1) { state.Events.OnEnd?.Invoke(); return; }
            float from = state.NormalizedTime;
            state.Time += deltaTime;
            float to = state.NormalizedTime;
            int plays = state.plays;
            foreach (AnimancerEvent e in state.Events.ToArray())
            {
                if (e.normalizedTime > from && e.normalizedTime <= to) e.callback?.Invoke();
                if (state.plays != plays || CurrentState != state) return;
            }
            state.Transition.Clip.Fire(owner.gameObject, from * state.Transition.Length, state.Time);
            if (to >= 1 && state.plays == plays && CurrentState == state) state.Events.OnEnd?.Invoke();
        }
    }

    public class AnimancerLayerList
    {
        readonly NamedAnimancerComponent owner;
        readonly List<AnimancerLayer> layers = new List<AnimancerLayer>();
        internal AnimancerLayerList(NamedAnimancerComponent owner) { this.owner = owner; }
        public AnimancerLayer this[int index]
        {
            get
            {
                while (layers.Count <= index) layers.Add(new AnimancerLayer(owner));
                return layers[index];
            }
        }
        internal int Count => layers.Count;
    }

    public class NamedAnimancerComponent : MonoBehaviour, IAnimated
    {
        public AnimancerLayerList Layers { get; }
        public NamedAnimancerComponent() { Layers = new AnimancerLayerList(this); }
        protected virtual void Awake() { }
        public AnimancerState Play(ClipTransition transition) => Layers[0].Play(transition);
        void IAnimated.Advance(float deltaTime)
        {
            for (int i = 0; i < Layers.Count; i++) Layers[i].Advance(deltaTime);
        }
    }
}
