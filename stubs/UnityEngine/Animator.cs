// Stand-in for Unity's Animator, RuntimeAnimatorController and StateMachineBehaviour (headless
// engine stand-in): state machines read from controller files, played on the simulated clock.
//
// A controller file, Resources/<path>.controller, is JSON:
//   {
//     "default": "Idle",                     the state entered first (else the first state)
//     "states": [
//       { "name": "Popup_Enter",
//         "length": 0.25,                      seconds one play of the state lasts
//         "loop": false,                       a looping state plays again and again
//         "next": "Idle",                      entered when a non-looping state has played once
//         "transitions": { "Exit": "Popup_Exit", "Walk": "Walk", "!Walk": "Idle" },
//                                              parameter -> state: a trigger that is set or a bool
//                                              that is true ("!Name": a bool that is false)
//         "behaviours": [ { "type": "PopupEnterState", "<field>": <value> } ],
//         "events": [ { "function": "OnAnimationIdle", "time": 0.25, "parameter": "x" } ]
//                                              sent to the object's scripts by name when the
//                                              state's clock passes time (default: its length)
//       } ],
//     "any": { "Hit": "Hit" }                  transitions from any state
//   }
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.Headless;

namespace UnityEngine
{
    /// <summary>A state machine read from a controller file; shared by the animators that use it.</summary>
    public class RuntimeAnimatorController : Object
    {
        internal class State
        {
            public string name, next;
            public float length;
            public bool loop;
            public Dictionary<string, string> transitions = new Dictionary<string, string>();
            public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
            public List<Event> events = new List<Event>();
        }

        internal class Event { public string function; public float? time; public object parameter; }

        internal readonly List<State> m_States = new List<State>();
        internal readonly Dictionary<string, string> m_Any = new Dictionary<string, string>();
        internal string m_Default;

        internal static RuntimeAnimatorController Parse(string json, string name)
        {
            JObject root = JObject.Parse(json);
            var controller = new RuntimeAnimatorController { name = name, m_Default = (string)root["default"] };
            foreach (JObject s in root["states"] ?? new JArray()) {
                var state = new State {
                    name = (string)s["name"], next = (string)s["next"],
                    length = (float?)s["length"] ?? 1f, loop = (bool?)s["loop"] ?? false,
                    transitions = s["transitions"]?.ToObject<Dictionary<string, string>>() ?? new Dictionary<string, string>(),
                };
                foreach (JObject b in s["behaviours"] ?? new JArray()) state.behaviours.Add(ViewLoader.LoadAsset(b.ToString(), null) as StateMachineBehaviour);
                foreach (JObject e in s["events"] ?? new JArray()) state.events.Add(new Event { function = (string)e["function"], time = (float?)e["time"], parameter = e["parameter"]?.ToObject<object>() });
                controller.m_States.Add(state);
            }
            foreach (KeyValuePair<string, string> t in root["any"]?.ToObject<Dictionary<string, string>>() ?? new Dictionary<string, string>()) controller.m_Any[t.Key] = t.Value;
            if (controller.m_Default == null && controller.m_States.Count > 0) controller.m_Default = controller.m_States[0].name;
            return controller;
        }
    }

    /// <summary>Runs callbacks when an animator enters, stays in and leaves its state.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool loop { get; internal set; }
        public bool IsName(string name) { return m_Name != null && (name == m_Name || name == "Base Layer." + m_Name); }
    }

    /// <summary>
    /// Plays its controller: enters the default state on its first update, moves on by "next" when a
    /// state has played, by triggers and bools, or by Play; sends each state's animation events and
    /// calls its behaviours. Ticks once a frame while enabled; Update(dt) ticks by hand.
    /// </summary>
    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;
        private RuntimeAnimatorController m_Built;
        private List<RuntimeAnimatorController.State> m_States;
        private RuntimeAnimatorController.State m_Current;
        private string m_PendingPlay;
        private float m_Time, m_FiredUpTo;
        private readonly HashSet<string> m_Triggers = new HashSet<string>();
        private readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;
        public bool keepAnimatorControllerStateOnDisable { get; set; }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; m_Current = null; m_Built = null; }
        }

        public static int StringToHash(string name)
        {
            unchecked {
                int hash = (int)2166136261;
                foreach (char c in name) hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        private void Build()
        {
            if (m_Built == m_Controller && m_States != null) return;
            m_Built = m_Controller;
            m_States = m_Controller == null ? new List<RuntimeAnimatorController.State>() : m_Controller.m_States.Select(s => new RuntimeAnimatorController.State {
                name = s.name, next = s.next, length = s.length, loop = s.loop, transitions = s.transitions, events = s.events,
                behaviours = s.behaviours.Select(b => (StateMachineBehaviour)Instantiate(b)).ToList(),
            }).ToList();
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour { Build(); return m_States.SelectMany(s => s.behaviours).OfType<T>().FirstOrDefault(); }
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour { Build(); return m_States.SelectMany(s => s.behaviours).OfType<T>().ToArray(); }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { m_PendingPlay = stateName; }
        public void SetTrigger(string name) { m_Triggers.Add(name); }
        public void SetBool(string name, bool value) { m_Params[name] = value; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Build();
            RuntimeAnimatorController.State s = m_Current ?? m_States.FirstOrDefault(x => x.name == m_Controller?.m_Default);
            return s == null ? new AnimatorStateInfo() : Info(s);
        }

        private AnimatorStateInfo Info(RuntimeAnimatorController.State s)
        {
            return new AnimatorStateInfo { m_Name = s.name, length = s.length, loop = s.loop, normalizedTime = s.length > 0f ? m_Time / s.length : 1f };
        }

        /// <summary>Advances the state machine by deltaTime seconds (0 applies pending changes only).</summary>
        public void Update(float deltaTime)
        {
            Build();
            if (m_Controller == null) return;
            if (m_PendingPlay != null) {
                string target = m_PendingPlay;
                m_PendingPlay = null;
                if (m_States.Any(s => s.name == target)) Switch(target);
                else Debug.LogWarning("Animator.GotoState: State could not be found: " + target);
            }
            if (m_Current == null) Switch(m_Controller.m_Default);
            if (m_Current == null) return;
            string byParam = ParameterTarget(m_Current.transitions) ?? ParameterTarget(m_Controller.m_Any);
            if (byParam != null) Switch(byParam);
            m_Time += deltaTime * speed;
            for (int guard = 0; guard < 100 && m_Current != null; guard++) {
                RuntimeAnimatorController.State s = m_Current;
                FireEvents(s);
                if (m_Current != s) continue;
                if (s.loop || s.next == null || m_Time < s.length - 1e-5f) break;
                float rest = m_Time - s.length;
                Switch(s.next);
                m_Time = rest;
            }
            if (m_Current != null) foreach (StateMachineBehaviour b in m_Current.behaviours.ToArray()) Callback(() => b.OnStateUpdate(this, Info(m_Current), 0));
        }

        private string ParameterTarget(Dictionary<string, string> transitions)
        {
            foreach (KeyValuePair<string, string> t in transitions) {
                string parameter = t.Key.TrimStart('!');
                bool wanted = !t.Key.StartsWith("!");
                if (wanted && m_Triggers.Remove(parameter)) return t.Value;
                if (m_Params.TryGetValue(parameter, out object v) && v is bool b && b == wanted && m_Current?.name != t.Value) return t.Value;
            }
            return null;
        }

        /// <summary>Sends the events whose time the state's clock passed since the last tick.</summary>
        private void FireEvents(RuntimeAnimatorController.State s)
        {
            float from = m_FiredUpTo, to = m_Time + 1e-5f;
            m_FiredUpTo = to;
            var due = new List<KeyValuePair<float, RuntimeAnimatorController.Event>>();
            int cycles = s.loop && s.length > 0f ? (int)Math.Floor(to / s.length) : 0;
            for (int k = s.loop && s.length > 0f ? (int)Math.Floor(Math.Max(0f, from) / s.length) : 0; k <= cycles; k++) {
                foreach (RuntimeAnimatorController.Event e in s.events) {
                    float at = k * s.length + (e.time ?? s.length);
                    if (at > from && at <= to) due.Add(new KeyValuePair<float, RuntimeAnimatorController.Event>(at, e));
                }
            }
            foreach (KeyValuePair<float, RuntimeAnimatorController.Event> d in due.OrderBy(d => d.Key)) {
                gameObject.SendMessage(d.Value.function, d.Value.parameter, SendMessageOptions.RequireReceiver);
                if (m_Current != s) return;
            }
        }

        private void Switch(string target)
        {
            RuntimeAnimatorController.State old = m_Current;
            RuntimeAnimatorController.State next = m_States.FirstOrDefault(s => s.name == target);
            if (old != null) foreach (StateMachineBehaviour b in old.behaviours.ToArray()) Callback(() => b.OnStateExit(this, Info(old), 0));
            m_Current = next;
            m_Time = 0f;
            m_FiredUpTo = -1e-5f;
            if (next != null) foreach (StateMachineBehaviour b in next.behaviours.ToArray()) Callback(() => b.OnStateEnter(this, Info(next), 0));
        }

        private static void Callback(Action call)
        {
            try { call(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal override void OnEngineAnimate() { Update(Time.deltaTime); }

        internal override void OnEngineDisable()
        {
            if (keepAnimatorControllerStateOnDisable) return;
            m_Current = null;
            m_Time = 0f;
            m_Triggers.Clear();
        }
    }
}
