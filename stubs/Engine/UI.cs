// Stand-in for the game engine's UI (Text, Image, Button, Toggle, Scrollbar, InputField,
// LayoutElement) and its events: data only, nothing is drawn. A scene's inspector-made calls are
// kept as persistent calls that Instantiate points at the copies. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        sealed class PersistentCall
        {
            internal Object target;
            internal string method;
            internal object argument;
            internal bool hasArgument;
        }

        readonly List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>What a scene sets up in the inspector: a method of target, with a fixed argument or the event's own.</summary>
        public void AddPersistentListener(Object target, string methodName) =>
            persistentCalls.Add(new PersistentCall { target = target, method = methodName });
        public void AddPersistentListener(Object target, string methodName, object argument) =>
            persistentCalls.Add(new PersistentCall { target = target, method = methodName, argument = argument, hasArgument = true });

        internal UnityEventBase Clone(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var p in persistentCalls)
                copy.persistentCalls.Add(new PersistentCall
                {
                    target = remap(p.target), method = p.method, hasArgument = p.hasArgument,
                    argument = p.argument is Object o ? remap(o) : p.argument
                });
            return copy;
        }

        protected void InvokePersistent(object[] dynamicArgs)
        {
            foreach (var p in persistentCalls.ToList())
            {
                if (p.target == null) continue;
                var args = p.hasArgument ? new[] { p.argument } : dynamicArgs;
                // The method is found by name at each call, taking the public overload with the
                // most parameters the arguments cover, unlike Unity, which binds the persistent
                // call to the signature the scene stored.
                var m = p.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .Where(x => x.Name == p.method && x.GetParameters().Length <= args.Length)
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                if (m == null) { Debug.LogError("No method " + p.method + " on " + p.target.name); continue; }
                EngineRuntime.Invoke(p.target, m, args.Take(m.GetParameters().Length).ToArray());
            }
        }

        /// <summary>
        /// Each listener runs inside this catch, so an exception is logged and the later listeners
        /// still run, unlike Unity, where an exception from a listener leaves Invoke and skips the
        /// rest.
        /// </summary>
        protected static void Safe(Action call)
        {
            try { call(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var c in calls.ToList()) Safe(() => c());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var c in calls.ToList()) Safe(() => c(arg0));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public FontStyle fontStyle;
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour
    {
        /// <summary>
        /// Setting interactable here only stores the flag, unlike Unity, whose setter also updates
        /// the transition state.
        /// </summary>
        bool interactableField = true;
        /// <summary>A property as in the engine, so a scene's event can call its setter (set_interactable).</summary>
        public bool interactable { get { return interactableField; } set { interactableField = value; } }
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public class ButtonClickedEvent : UnityEvent { }
    }

    public class Toggle : Selectable
    {
        public bool on;
        public ToggleEvent onValueChanged = new ToggleEvent();
        /// <summary>A change raises onValueChanged.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
        public class ToggleEvent : UnityEvent<bool> { }
    }

    public class Scrollbar : Selectable
    {
        public float size = 0.2f;
        float current;
        public ScrollEvent onValueChanged = new ScrollEvent();
        public float value
        {
            get { return current; }
            set
            {
                // Only clamping happens here, unlike Unity's scrollbar, which also snaps the value
                // to numberOfSteps.
                value = Mathf.Clamp01(value);
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
        public class ScrollEvent : UnityEvent<float> { }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout;
    }
}
