// A plain stand-in for the Unity engine (not the engine): textures, sprites, audio, legacy Animation, Animator,
// Camera, Canvas, CanvasGroup and IMGUI events. Nothing is drawn or heard: these keep their state, and clips
// and animator states advance with the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public byte[] RawBytes { get; private set; } = Array.Empty<byte>();
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        // Reads the size from a PNG header; other data keeps the size.
        public bool LoadImage(byte[] data)
        {
            RawBytes = data ?? Array.Empty<byte>();
            if (RawBytes.Length >= 24 && RawBytes[1] == 'P' && RawBytes[2] == 'N' && RawBytes[3] == 'G')
            {
                width = (RawBytes[16] << 24) | (RawBytes[17] << 16) | (RawBytes[18] << 8) | RawBytes[19];
                height = (RawBytes[20] << 24) | (RawBytes[21] << 16) | (RawBytes[22] << 8) | RawBytes[23];
            }
            return true;
        }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name };
    }

    public class Font : Object { }
    public class Collider : Component { public bool enabled { get; set; } = true; }

    // ---- audio ----
    public class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 2;
        /// <summary>Stand-in only: a clip of the given length in seconds.</summary>
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length, samples = (int)(length * 44100) };
        // A WAV header gives the length; other formats give 0.
        internal static AudioClip FromFile(string path)
        {
            var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(path) };
            try
            {
                var b = File.ReadAllBytes(path);
                if (b.Length > 44 && b[0] == 'R' && b[8] == 'W')
                {
                    var byteRate = BitConverter.ToInt32(b, 28);
                    if (byteRate > 0) clip.length = (b.Length - 44) / (float)byteRate;
                }
            }
            catch (IOException) { }
            return clip;
        }
    }

    public sealed class AudioSource : Behaviour, ITick
    {
        bool _playing, _paused;
        public AudioSource() { EngineLoop.RegisterTicker(this); }
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying => _playing && !_paused;
        public void Play() { _playing = clip != null; _paused = false; time = 0; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { _playing = false; _paused = false; time = 0; }
        public void Pause() { if (_playing) _paused = true; }
        void ITick.Tick(float dt, float unscaled)
        {
            if (!isPlaying || !isActiveAndEnabled || clip == null) return;
            time += unscaled * Math.Abs(pitch);
            if (time < clip.length) return;
            if (loop && clip.length > 0) time %= clip.length;
            else { _playing = false; time = 0; }
        }
    }

    // ---- legacy Animation ----
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
    }

    [Serializable]
    public class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length => clip?.length ?? 0f;
        public float normalizedTime { get => length > 0 ? time / length : 0f; set => time = value * length; }
    }

    public sealed class Animation : Behaviour, IEnumerable, ITick
    {
        List<AnimationState> _states = new List<AnimationState>();
        public Animation() { EngineLoop.RegisterTicker(this); }
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool isPlaying => _states.Any(s => s.enabled);

        public AnimationState this[string name] => _states.FirstOrDefault(s => s.name == name) ?? (clip != null && clip.name == name ? AddClipState(clip, name) : null);
        AnimationState AddClipState(AnimationClip c, string n) { var s = new AnimationState { name = n, clip = c, wrapMode = c.wrapMode }; _states.Add(s); return s; }
        public void AddClip(AnimationClip c, string newName) { RemoveClip(newName); AddClipState(c, newName); }
        public void RemoveClip(string n) => _states.RemoveAll(s => s.name == n);

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string animation)
        {
            var s = this[animation];
            if (s == null) return false;
            foreach (var o in _states) if (o != s) o.enabled = false;
            s.enabled = true;
            s.weight = 1f;
            return true;
        }
        public void Stop() { foreach (var s in _states) { s.enabled = false; s.time = 0; } }
        public void Stop(string n) { var s = this[n]; if (s != null) { s.enabled = false; s.time = 0; } }
        public bool IsPlaying(string n) => this[n]?.enabled == true;
        /// <summary>Stand-in only: the pose the last Sample() left, as each enabled state's name and time.</summary>
        public IReadOnlyDictionary<string, float> sampledPose { get; private set; } = new Dictionary<string, float>();
        public void Sample() => sampledPose = _states.Where(s => s.enabled).ToDictionary(s => s.name, s => s.time);
        public void Rewind() { foreach (var s in _states) s.time = 0; }
        public IEnumerator GetEnumerator() => _states.ToArray().GetEnumerator();

        void ITick.Tick(float dt, float unscaled)
        {
            if (!isActiveAndEnabled) return;
            foreach (var s in _states)
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                var mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) { if (mode == WrapMode.Loop && s.length > 0) s.time = Mathf.Repeat(s.time, s.length); continue; }
                if (s.speed >= 0 && s.time >= s.length) { s.time = s.length; s.enabled = false; }
                else if (s.speed < 0 && s.time <= 0) { s.time = 0; s.enabled = false; }
            }
        }
    }

    // ---- Animator ----
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
        public int nameHash => Animator.StringToHash(name);
    }

    public struct AnimatorStateInfo
    {
        internal string _name;
        internal float _length, _time;
        public bool IsName(string name) => _name != null && (name == _name || name.EndsWith("." + _name));
        public float length => _length;
        public float normalizedTime => _length > 0 ? _time / _length : 1f;
        public int fullPathHash => Animator.StringToHash("Base Layer." + _name);
        public int nameHash => fullPathHash;
        public bool loop => false;
        public float speed => 1f;
    }

    /// <summary>
    /// Stand-in for the controller asset: its states (a name and a length in seconds) and parameters. A trigger whose
    /// name is a state's name enters that state; the state exits after its length and the animator goes back to idle.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly Dictionary<string, float> _states = new Dictionary<string, float>();
        internal readonly List<AnimatorControllerParameter> _parameters = new List<AnimatorControllerParameter>();
        /// <summary>Stand-in only.</summary>
        public RuntimeAnimatorController AddState(string name, float length) { _states[name] = length; return this; }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public sealed class Animator : Behaviour, ITick
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        readonly HashSet<string> _triggers = new HashSet<string>();
        readonly List<StateMachineBehaviour> _behaviours = new List<StateMachineBehaviour>();
        AnimatorStateInfo _state;
        bool _inState;

        public Animator() { EngineLoop.RegisterTicker(this); }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public AnimatorControllerParameter[] parameters => runtimeAnimatorController?._parameters.ToArray() ?? Array.Empty<AnimatorControllerParameter>();
        public static int StringToHash(string name) { unchecked { var h = 0; foreach (var c in name) h = h * 31 + c; return h; } }

        public void SetTrigger(string name) => _triggers.Add(name);
        public void SetInteger(string name, int value) => _values[name] = value;
        public void SetFloat(string name, float value) => _values[name] = value;
        public float GetFloat(string name) => _values.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void Play(string stateName) { _triggers.Clear(); Enter(stateName); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => _state;

        // Behaviours come from the controller in Unity; here the first request of a type makes one (as if the controller held it).
        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            var b = _behaviours.OfType<T>().FirstOrDefault();
            if (b == null && !typeof(T).IsAbstract) { b = ScriptableObject.CreateInstance<T>(); _behaviours.Add(b); }
            return b;
        }

        void Enter(string state)
        {
            if (_inState) Exit();
            float len = 0;
            runtimeAnimatorController?._states.TryGetValue(state, out len);
            _state = new AnimatorStateInfo { _name = state, _length = len, _time = 0 };
            _inState = true;
            foreach (var b in _behaviours.ToArray()) b.OnStateEnter(this, _state, 0);
        }
        void Exit()
        {
            _inState = false;
            var s = _state;
            _state = new AnimatorStateInfo { _name = "Idle" };
            foreach (var b in _behaviours.ToArray()) b.OnStateExit(this, s, 0);
        }

        void ITick.Tick(float dt, float unscaled)
        {
            if (isActiveAndEnabled) Step(dt);
        }
        void Step(float dt)
        {
            var states = runtimeAnimatorController?._states;
            var fired = states == null ? null : _triggers.FirstOrDefault(t => states.ContainsKey(t));
            if (fired != null) { _triggers.Remove(fired); Enter(fired); return; }
            if (!_inState) return;
            _state._time += dt * speed;
            foreach (var b in _behaviours.ToArray()) b.OnStateUpdate(this, _state, 0);
            if (_state._time >= _state._length) Exit();
        }
    }

    // ---- camera and canvas ----
    public sealed class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectOfType<Camera>();
    }


    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    // ---- IMGUI events (InputField reads the key queue): the host queues them with Event.Enqueue ----
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, ValidateCommand = 13, ExecuteCommand = 14, Used = 12 }
    public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8 }
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Delete = 127,
        A = 97, C = 99, V = 118, X = 120, Z = 122,
        KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, End = 279, PageUp = 280, PageDown = 281,
    }

    public class Event
    {
        static readonly Queue<Event> s_queue = new Queue<Event>();
        public EventType rawType { get; set; }
        public EventType type { get => _used ? EventType.Used : rawType; set => rawType = value; }
        bool _used;
        public KeyCode keyCode { get; set; }
        public char character { get; set; }
        public string commandName { get; set; }
        public EventModifiers modifiers { get; set; }
        public Vector2 mousePosition { get; set; }
        public void Use() => _used = true;

        /// <summary>Stand-in only: queues an input event for PopEvent.</summary>
        public static void Enqueue(Event e) { lock (s_queue) s_queue.Enqueue(e); }
        public static int GetEventCount() { lock (s_queue) return s_queue.Count; }
        public static bool PopEvent(Event outEvent)
        {
            lock (s_queue)
            {
                if (s_queue.Count == 0) return false;
                var e = s_queue.Dequeue();
                outEvent.rawType = e.rawType; outEvent.keyCode = e.keyCode; outEvent.character = e.character;
                outEvent.commandName = e.commandName; outEvent.modifiers = e.modifiers; outEvent.mousePosition = e.mousePosition;
                outEvent._used = false;
                return true;
            }
        }
    }
}
