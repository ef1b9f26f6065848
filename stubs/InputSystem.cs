// Stand-in for Unity's Input System: InputAction bound to keyboard keys (buttons and 2D vector
// composites), with started/canceled and ReadValue<Vector2>; Keyboard presses and releases keys
// by their binding name ("d", "shift", "escape", "upArrow", ...).
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button }

    public class InputAction : IDisposable
    {
        /// <summary>
        /// The context carries nothing here, unlike the Input System's, which can read the value
        /// and phase.
        /// </summary>
        public struct CallbackContext { }

        public readonly string name;
        readonly List<(string key, Vector2 value)> bindings = new List<(string, Vector2)>();
        bool composite, actuated;
        public event Action<CallbackContext> started, canceled;

        /// <summary>
        /// The type argument is ignored, so each action behaves only by its bindings.
        /// </summary>
        public InputAction(string name = null, InputActionType type = default, string binding = null)
        {
            this.name = name;
            if (binding != null) AddBinding(binding);
        }
        public void AddBinding(string path) { bindings.Add((path.Substring(path.IndexOf('/') + 1), Vector2.zero)); }
        public CompositeSyntax AddCompositeBinding(string composite) { this.composite = true; return new CompositeSyntax(this); }

        public class CompositeSyntax
        {
            readonly InputAction action;
            internal CompositeSyntax(InputAction action) { this.action = action; }
            public CompositeSyntax With(string part, string path)
            {
                Vector2 value = part switch { "Up" => Vector2.up, "Down" => Vector2.down, "Left" => Vector2.left, _ => Vector2.right };
                action.bindings.Add((path.Substring(path.IndexOf('/') + 1), value));
                return this;
            }
        }

        public void Enable() { if (!Keyboard.actions.Contains(this)) Keyboard.actions.Add(this); }
        public void Disable() { Keyboard.actions.Remove(this); }
        public void Dispose() { Disable(); }

        /// <summary>A 2D composite reads the normalized sum of its held directions.</summary>
        public T ReadValue<T>() where T : struct
        {
            Vector2 sum = Vector2.zero;
            foreach ((string key, Vector2 value) in bindings) if (Keyboard.held.Contains(key)) sum += value;
            sum = new Vector2(Mathf.Clamp(sum.x, -1, 1), Mathf.Clamp(sum.y, -1, 1)).normalized;
            // Any T other than Vector2 throws an InvalidCastException here, where the Input System
            // can read a float from a button.
            return (T)(object)sum;
        }

        internal void Refresh()
        {
            bool now = composite ? ReadValue<Vector2>() != Vector2.zero : bindings.Exists(b => Keyboard.held.Contains(b.key));
            if (now == actuated) return;
            actuated = now;
            if (now) started?.Invoke(new CallbackContext()); else canceled?.Invoke(new CallbackContext());
        }
    }

    public static class Keyboard
    {
        internal static readonly List<InputAction> actions = new List<InputAction>();
        internal static readonly HashSet<string> held = new HashSet<string>();
        public static void Press(string key) { held.Add(key); Refresh(); }
        public static void Release(string key) { held.Remove(key); Refresh(); }
        static void Refresh() { foreach (InputAction action in actions.ToArray()) action.Refresh(); }
    }
}
