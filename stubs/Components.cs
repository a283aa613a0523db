// Stand-in for Unity's built-in components and assets (not the real engine): Camera, SpriteRenderer,
// Material, Animator, colliders, audio, Canvas/CanvasGroup, UI Text/Image/Toggle, UnityEvent,
// SceneManager and the scene-fade asset's Initiate.Fade. They keep what they are told; nothing is
// drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => Screen.width / (float)Screen.height;

        public static Camera main
        {
            get
            {
                foreach (var c in Engine.cameras)
                    if (!c.destroyed && c.go.tag == "MainCamera" && c.go.activeInHierarchy) return c;
                return null;
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
        public Bounds bounds
        {
            get
            {
                var s = transform.localScale;
                return new Bounds(new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0));
            }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class RuntimeAnimatorController : Object { }

    public class AnimatorControllerParameter
    {
        public string name;
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash;
        public float length;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];
        public Dictionary<string, float> stateLengths = new Dictionary<string, float>();
        public string defaultState;
        public Dictionary<string, string> transitions = new Dictionary<string, string>(); // parameter -> state it leads to
        string stateName;   // null when played by hash only
        int? stateHash;     // null: the default state
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) { h ^= c; h *= 16777619; }
            return (int)h;
        }

        public void Play(string stateName) => Play(stateName, -1);
        /// <summary>
        /// The layer argument is ignored in this stub, unlike Unity, which plays the state on that
        /// layer.
        /// </summary>
        public void Play(string stateName, int layer) { this.stateName = stateName; stateHash = StringToHash(stateName); }
        public void Play(int stateNameHash) { stateName = null; stateHash = stateNameHash; }

        /// <summary>
        /// In this stub a trigger is a bool that stays set, unlike Unity, where a transition
        /// consumes it. The mapped state is also entered at once.
        /// </summary>
        public void SetTrigger(string name) => SetBool(name, true);
        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (value && transitions.TryGetValue(name, out var state)) Play(state);
        }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        /// <summary>
        /// Every layer name gives 0 in this stub, unlike Unity, which returns -1 for a name it does
        /// not know.
        /// </summary>
        public int GetLayerIndex(string layerName) => 0;

        public void Rebind()
        {
            stateName = null;
            stateHash = null;
            bools.Clear();
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string name = stateHash == null ? defaultState : stateName;
            int hash = stateHash ?? (name == null ? 0 : StringToHash(name));
            if (name == null)
                foreach (var k in stateLengths.Keys) if (StringToHash(k) == hash) name = k;
            return new AnimatorStateInfo
            {
                shortNameHash = hash,
                length = name != null && stateLengths.TryGetValue(name, out float l) ? l : 0
            };
        }

        internal override void AfterCopy() => bools = new Dictionary<string, bool>(bools);
    }

    public class Collider2D : Behaviour
    {
        internal virtual float WorldRadius() => 0;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float WorldRadius()
        {
            var s = transform.localScale;
            return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        bool paused;
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; paused = false; }
        public void Stop() { isPlaying = false; paused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
        public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
        public void PlayOneShot(AudioClip clip) { } // nothing is heard
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(0.196f, 0.196f, 0.196f);
    }

    public class Image : Behaviour { }

    public class Toggle : Behaviour
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        internal static void Raise(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
    }
}

// Stand-in for the scene-fade asset (Initiate.Fade): a fader object waits `time` seconds on the host's
// clock, then loads the scene through SceneManager; no drawing.
public static class Initiate
{
    public static void Fade(string scene, UnityEngine.Color color, float time)
    {
        var fader = new UnityEngine.GameObject("Fader").AddComponent<InitiateFader>();
        fader.StartCoroutine(fader.Run(scene, time));
    }
}

internal sealed class InitiateFader : UnityEngine.MonoBehaviour
{
    internal IEnumerator Run(string scene, float time)
    {
        yield return new UnityEngine.WaitForSeconds(time);
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
    }
}
