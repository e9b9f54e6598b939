// Stand-in for the Unity engine's built-in components and assets, and for UnityEngine.UI and
// UnityEngine.Events: they hold their state and render nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        /// <summary>The last trigger set or state played.</summary>
        public string state;
        /// <summary>
        /// Records the name only; no controller or transition runs, so state is whatever was asked
        /// for last, unlike Unity's Animator.
        /// </summary>
        public void SetTrigger(string name) { state = name; }
        public void Play(string stateName) { state = stateName; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        /// <summary>
        /// Logs the clip's name instead of playing it; volume and the source's own clip play no
        /// part.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (!mute)
            {
                Debug.Log("Sound: " + clip.name);
            }
        }
    }

    public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float mass = 1;
        public RigidbodyConstraints2D constraints;
        [NonSerialized] double x, y;
        [NonSerialized] Vector3 placed = new Vector3(float.NaN, 0);

        public void AddForce(Vector2 force)
        {
            if (!isKinematic)
            {
                // Velocity changes at once by force × FrameTime / mass, not at the next physics
                // step: a force of (10, 0) on mass 2 adds (0.1, 0). No gravity, drag or collisions
                // are ever applied.
                velocity = velocity + force * (Engine.FrameTime / mass);
            }
        }

        /// <summary>Moves by the velocity, summing in double so that a flight reversed returns to its start.</summary>
        internal void Step(float deltaTime)
        {
            if (velocity.x == 0 && velocity.y == 0)
            {
                return;
            }
            Vector3 position = transform.position;
            if (position.x != placed.x || position.y != placed.y)
            {
                x = position.x;
                y = position.y;
            }
            x += (double)velocity.x * deltaTime;
            y += (double)velocity.y * deltaTime;
            transform.position = new Vector3((float)x, (float)y, position.z);
            placed = transform.position;
        }
    }

    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Defaults to true here; Unity's Collider2D defaults to false.
        /// </summary>
        public bool isTrigger = true;
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        class PersistentCall
        {
            public Object target;
            public string method;
            public object[] arguments;
        }

        List<PersistentCall> persistentCalls = new List<PersistentCall>();
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        /// <summary>A call wired in the scene, as the editor stores it: a target, a method name and its argument.</summary>
        public void AddPersistentListener(Object target, string method, params object[] arguments)
        {
            persistentCalls.Add(new PersistentCall { target = target, method = method, arguments = arguments });
        }

        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToList())
            {
                if (call.target == null)
                {
                    continue;
                }
                MethodInfo method = call.target.GetType().GetMethods()
                    .First(m => m.Name == call.method && m.GetParameters().Length == call.arguments.Length);
                Engine.Invoke(method, call.target, call.arguments);
            }
            foreach (UnityAction listener in listeners.ToList())
            {
                try
                {
                    listener();
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                }
            }
        }

        /// <summary>Scene-wired calls are cloned with their targets remapped; listeners added in code are not.</summary>
        internal UnityEvent CloneFor(Dictionary<Object, Object> map)
        {
            UnityEvent copy = (UnityEvent)MemberwiseClone();
            copy.listeners = new List<UnityAction>();
            copy.persistentCalls = persistentCalls.Select(c => new PersistentCall
            {
                target = (Object)Engine.MapValue(c.target, map),
                method = c.method,
                arguments = c.arguments.Select(a => Engine.MapValue(a, map)).ToArray()
            }).ToList();
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A click does nothing while the button or its object is disabled.</summary>
        public void Click()
        {
            if (enabled && gameObject.activeInHierarchy)
            {
                onClick.Invoke();
            }
        }
    }

    public class Slider : Behaviour
    {
        float min, max = 1, current;
        public float minValue { get { return min; } set { min = value; this.value = current; } }
        public float maxValue { get { return max; } set { max = value; this.value = current; } }
        /// <summary>
        /// Values are clamped as in Unity's Slider, but there is no onValueChanged event to raise
        /// and no wholeNumbers setting.
        /// </summary>
        public float value { get { return current; } set { current = Mathf.Clamp(value, min, max); } }
    }

    public class HorizontalLayoutGroup : Behaviour
    {
        public float spacing;
    }
}
