// Stand-in for the Unity engine (UnityEngine): animators and legacy animations.
// Written from the calls in src/. Nothing moves: parameters, states and play calls are remembered so they can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // Stand-in only: the state last asked for by CrossFade (null before any).
        public string CurrentState { get; private set; }

        public void SetBool(string name, bool value) { _bools[name] = value; }
        public bool GetBool(string name) { return _bools.TryGetValue(name, out bool b) && b; }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            CurrentState = stateName;
        }
    }

    public class AnimationState
    {
        public float speed { get; set; } = 1f;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

        public bool isPlaying { get; private set; }

        // Stand-in only: how many times Play and Rewind were called.
        public int PlayCount { get; private set; }
        public int RewindCount { get; private set; }

        // States are made on first use.
        public AnimationState this[string name]
        {
            get
            {
                if (!_states.TryGetValue(name, out AnimationState state))
                {
                    state = new AnimationState();
                    _states[name] = state;
                }
                return state;
            }
        }

        public bool Play()
        {
            isPlaying = true;
            PlayCount++;
            return true;
        }

        public void Rewind()
        {
            RewindCount++;
        }
    }
}
