// Stand-in for Unity's Input System: not Unity. Devices are a state keyed by binding path that the
// example and the tests set before a frame: a button is held while its value is not zero.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button, PassThrough }

    public static class InputSystem
    {
        public static readonly Dictionary<string, Vector2> state = new Dictionary<string, Vector2>();
        internal static readonly List<InputAction> enabled = new List<InputAction>();

        internal static Vector2 Read(string path) => state.TryGetValue(path, out var v) ? v : Vector2.zero;

        internal static void Update()
        {
            foreach (var a in enabled.ToArray()) a.Update();
        }

        internal static void Reset()
        {
            state.Clear();
            enabled.Clear();
        }
    }

    public class InputAction
    {
        public struct CallbackContext
        {
            public bool performed { get; internal set; }
        }

        public class CompositeSyntax
        {
            internal readonly Dictionary<string, string> parts = new Dictionary<string, string>();
            public CompositeSyntax With(string name, string binding)
            {
                parts[name] = binding;
                return this;
            }
        }

        readonly string binding;
        CompositeSyntax composite;
        Vector2 value;
        bool pressed;

        public event Action<CallbackContext> performed, canceled;
        public bool triggered { get; private set; }

        /// <summary>
        /// Name and type are dropped here; Unity keeps the name and treats Value and Button actions
        /// differently.
        /// </summary>
        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.binding = binding;
        }

        // "2DVector": Up, Down, Left and Right make one vector, of length 1 when not zero.
        public CompositeSyntax AddCompositeBinding(string composite) => this.composite = new CompositeSyntax();

        public void Enable()
        {
            if (!InputSystem.enabled.Contains(this)) InputSystem.enabled.Add(this);
        }

        public void Disable()
        {
            InputSystem.enabled.Remove(this);
            value = Vector2.zero;
            pressed = triggered = false;
        }

        public TValue ReadValue<TValue>() where TValue : struct =>
            (TValue)(typeof(TValue) == typeof(float) ? (object)value.x : value);

        public bool IsPressed() => pressed;

        internal void Update()
        {
            if (composite == null) value = InputSystem.Read(binding);
            else
            {
                float Part(string p) => composite.parts.TryGetValue(p, out var path) && InputSystem.Read(path) != Vector2.zero ? 1 : 0;
                var v = new Vector3(Part("Right") - Part("Left"), Part("Up") - Part("Down"), 0).normalized;
                value = new Vector2(v.x, v.y);
            }
            bool was = pressed;
            pressed = value != Vector2.zero;
            triggered = pressed && !was;
            // Here performed fires only when the value leaves zero; in Unity a Value action also
            // performs on each change of its value.
            if (triggered) performed?.Invoke(new CallbackContext { performed = true });
            else if (was && !pressed) canceled?.Invoke(new CallbackContext());
        }
    }
}
