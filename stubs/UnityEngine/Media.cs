// Stand-in for the Unity engine's camera, animation, sound and projector (not the engine
// itself): nothing is drawn; Animation keeps which clip plays and AudioSource prints what it plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        // The host reads the clip that plays: the last one crossfaded to.
        public string playing { get; private set; }

        public AnimationState this[string clip]
        {
            get
            {
                if (!states.TryGetValue(clip, out var state))
                {
                    states[clip] = state = new AnimationState();
                }
                return state;
            }
        }

        public void CrossFade(string clip)
        {
            playing = clip;
        }

        public void Blend(string clip)
        {
            this[clip].weight = 1;
        }
    }

    public class AnimationState
    {
        public float weight;
        public int layer;
        public Transform mixingTransform;

        public void AddMixingTransform(Transform mix)
        {
            mixingTransform = mix;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        // The stand-in's speaker.
        public void Play()
        {
            Console.WriteLine("plays " + clip.name);
        }
    }

    public class Projector : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
}
