// A plain stand-in for Unity's Input System package, not the package: actions that the start plays
// as the keyboard and mouse would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        // The project-wide actions.
        public static InputActionAsset actions { get; set; }
    }

    public class InputActionAsset
    {
        readonly List<InputActionMap> maps = new List<InputActionMap>();

        public InputActionMap AddActionMap(string name)
        {
            var map = new InputActionMap();
            maps.Add(map);
            return map;
        }

        public InputAction FindAction(string name, bool throwIfNotFound = false) =>
            maps.SelectMany(m => m.actions).FirstOrDefault(a => a.name == name)
            ?? (throwIfNotFound ? throw new ArgumentException("No action " + name) : null);

        public void Enable() => maps.ForEach(m => m.Enable());
        public void Disable() => maps.ForEach(m => m.Disable());
    }

    public class InputActionMap
    {
        internal readonly List<InputAction> actions = new List<InputAction>();

        public InputAction AddAction(string name)
        {
            var action = new InputAction { name = name };
            actions.Add(action);
            return action;
        }

        internal void Enable() => actions.ForEach(a => a.enabled = true);
        // A disabled action forgets its press and value.
        internal void Disable() => actions.ForEach(a => (a.enabled, a.pressed, a.value) = (false, false, null));
    }

    public class InputAction
    {
        public struct CallbackContext { }

        internal bool enabled, pressed;
        internal object value;
        internal string name;

        // Events fire only while the action is enabled.
        public event Action<CallbackContext> started, performed, canceled;

        public T ReadValue<T>() where T : struct => value is T v ? v : default;
        public bool IsPressed() => pressed;

        // For the start: a press raises started then performed, a release canceled, as Unity's
        // default interaction does for a button.
        public void Press()
        {
            if (!enabled || pressed) return;
            pressed = true;
            started?.Invoke(default);
            performed?.Invoke(default);
        }

        public void Release()
        {
            if (!enabled || !pressed) return;
            pressed = false;
            canceled?.Invoke(default);
        }

        // For the start: the value of a value action such as a stick or the mouse.
        public void SetValue(object value)
        {
            if (enabled) this.value = value;
        }
    }
}
