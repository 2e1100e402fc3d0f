// Stand-in for the Unity engine's Animator, Timeline and particles: only what the scripts and the
// start call. The start wires what the engine reads from assets: which StateMachineBehaviours
// enter on which bool, and a timeline's duration and signals.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    /// <summary>
    /// Holds the parameters; a behaviour added on a bool gets OnStateEnter at the next animation
    /// step after that bool turns true, as a state entered on that bool would.
    /// </summary>
    public class Animator : Component
    {
        public readonly Dictionary<string, object> parameterValues = new Dictionary<string, object>();
        private readonly Dictionary<string, List<StateMachineBehaviour>> behaviours = new Dictionary<string, List<StateMachineBehaviour>>();
        private readonly List<string> entered = new List<string>();

        public void AddBehaviour(string parameter, StateMachineBehaviour behaviour)
        {
            if (!behaviours.ContainsKey(parameter))
                behaviours[parameter] = new List<StateMachineBehaviour>();
            behaviours[parameter].Add(behaviour);
        }

        public void SetBool(string name, bool value)
        {
            if (value && !GetBool(name))
                entered.Add(name);
            parameterValues[name] = value;
        }

        public void SetInteger(string name, int value) => parameterValues[name] = value;
        public void SetFloat(string name, float value) => parameterValues[name] = value;

        public bool GetBool(string name) => parameterValues.TryGetValue(name, out var value) && (bool)value;
        public int GetInteger(string name) => parameterValues.TryGetValue(name, out var value) ? (int)value : 0;
        public float GetFloat(string name) => parameterValues.TryGetValue(name, out var value) ? (float)value : 0f;

        private void ProcessAnimation()
        {
            var names = entered.ToArray();
            entered.Clear();
            foreach (var name in names.Where(n => GetBool(n) && behaviours.ContainsKey(n)))
            {
                foreach (var behaviour in behaviours[name])
                    behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }

    /// <summary>
    /// Plays its timeline from 0 for duration seconds; each signal sends its message to its
    /// receiver once its time has passed. It steps after the Animators, in LateUpdate.
    /// </summary>
    public class PlayableDirector : Component
    {
        public double duration;
        private double time;
        private readonly List<(double time, GameObject receiver, string method)> signals = new List<(double, GameObject, string)>();
        private int fired;

        public PlayState state { get; private set; }

        public void AddSignal(double time, GameObject receiver, string method)
        {
            signals.Add((time, receiver, method));
            signals.Sort((a, b) => a.time.CompareTo(b.time));
        }

        public void Play()
        {
            time = 0;
            fired = 0;
            state = PlayState.Playing;
        }

        private void LateUpdate()
        {
            if (state != PlayState.Playing)
                return;
            time += Time.deltaTime;
            while (fired < signals.Count && signals[fired].time <= time)
            {
                var signal = signals[fired++];
                signal.receiver.SendMessage(signal.method);
            }
            if (time >= duration)
                state = PlayState.Paused;
        }
    }
}
