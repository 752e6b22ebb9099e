// Stand-in for the Unity engine, not Unity: camera, 2D physics, audio, particles and UI components.
// Nothing is drawn or heard; each keeps the state that the game's scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>The screen is 1280 x 720 px at 72 px per world unit, its centre on the camera.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Each component holds the values the game's scripts set and read; screen mapping uses
        /// this fixed 1280 x 720 screen at 72 px per unit, where Unity uses the real screen and the
        /// camera's projection.
        /// </summary>
        public const float width = 1280f, height = 720f, pixelsPerUnit = 72f;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        /// <summary>z is the depth in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Camera rotation is ignored here, unlike Unity, where it turns the result.
            return transform.position + new Vector3((position.x - width / 2) / pixelsPerUnit, (position.y - height / 2) / pixelsPerUnit, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = position - transform.position;
            return new Vector3(p.x * pixelsPerUnit + width / 2, p.y * pixelsPerUnit + height / 2, p.z);
        }
    }

    public enum ForceMode2D { Force, Impulse }

    /// <summary>Mass 1; gravity is -9.81 times gravityScale.</summary>
    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public Vector2 velocity;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>A source plays until stopped when it loops, else for its clip's length in real time.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f, pitch = 1f;
        public AudioMixerGroup outputAudioMixerGroup;
        bool playing;
        float startedAt;

        /// <summary>
        /// Pitch is ignored here, while in Unity a higher pitch ends the clip sooner.
        /// </summary>
        public bool isPlaying => playing && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length);

        public void Play()
        {
            playing = true;
            startedAt = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class ParticleSystem : Component
    {
        public float time;
        Color startColor = Color.white;

        public MainModule main => new MainModule { system = this };

        public void Simulate(float t, bool withChildren, bool restart)
        {
            // withChildren is ignored here, unlike Unity, which also advances child systems when
            // it is true.
            time = restart ? t : time + t;
        }

        public struct MainModule
        {
            internal ParticleSystem system;

            public Color startColor
            {
                get => system.startColor;
                set => system.startColor = value;
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        float value = 1f;

        public float alpha
        {
            get => value;
            set => this.value = Math.Clamp(value, 0f, 1f);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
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
        public bool supportRichText = true;
    }

    public class Image : Graphic
    {
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A listener that throws is logged, and the others still run.</summary>
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var listener in listeners.ToList())
                try
                {
                    listener();
                }
                catch (Exception e)
                {
                    Debug.Log(e.GetType().Name + " in a button listener: " + e.Message);
                }
        }
    }
}
