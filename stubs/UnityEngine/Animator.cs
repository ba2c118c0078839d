// Engine stand-in: Animator playing clip data read from a prefab (state names, lengths and events).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal,
        AnimatePhysics,
        UnscaledTime
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public object argument;
    }

    public class AnimationClip
    {
        public string name;
        public float length;
        public bool isLooping;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public AnimatorUpdateMode updateMode;
        internal string defaultState;
        internal Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        internal Dictionary<string, string> triggers = new Dictionary<string, string>();
        [NonSerialized] AnimationClip current;
        [NonSerialized] string currentState;
        [NonSerialized] float time;
        [NonSerialized] int nextEvent;

        internal void PlayDefault()
        {
            if (defaultState != null) Play(defaultState, 0, 0);
        }

        public void Play(string stateName)
        {
            if (stateName == currentState && current != null) return;
            Play(stateName, 0, 0);
        }

        /// <summary>"Empty" or an unknown state plays nothing.</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentState = stateName;
            clips.TryGetValue(stateName, out current);
            time = current != null ? normalizedTime * current.length : 0;
            nextEvent = 0;
            if (current != null)
            {
                while (nextEvent < current.events.Count && current.events[nextEvent].time < time) nextEvent++;
            }
        }

        /// <summary>Past 1 once the clip has played (or when nothing plays).</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = current != null && current.length > 0 ? time / current.length : 1 };
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return current != null ? new[] { new AnimatorClipInfo { clip = current } } : new AnimatorClipInfo[0];
        }

        public void SetTrigger(string name)
        {
            string state;
            // Jumps to the mapped state at once, with no transition. An unknown trigger is
            // silently ignored. Unity instead sets a parameter for a transition to consume, and
            // warns on an unknown name.
            if (triggers.TryGetValue(name, out state)) Play(state, 0, 0);
        }

        internal void Advance()
        {
            if (current == null || !enabled || !gameObject.activeInHierarchy) return;
            float delta = updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            time += delta * speed;
            AnimationClip playing = current;
            while (current == playing && nextEvent < playing.events.Count && playing.events[nextEvent].time <= time)
            {
                AnimationEvent e = playing.events[nextEvent++];
                gameObject.SendMessage(e.functionName, e.argument, SendMessageOptions.DontRequireReceiver);
                if (destroyed || gameObject.destroyed) return;
            }
            if (current != playing || time < playing.length || nextEvent < playing.events.Count) return;
            if (!playing.isLooping || playing.length <= 0) current = null;
            else
            {
                // Wrapping makes normalizedTime start again from about 0 on each loop. In Unity it
                // keeps growing, and its whole part counts the completed loops.
                time -= playing.length;
                nextEvent = 0;
            }
        }
    }
}
