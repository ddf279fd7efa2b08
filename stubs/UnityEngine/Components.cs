// Stand-in for UnityEngine's AudioSource, Animator and ParticleSystem: each keeps
// the state the game sets and reads (clip and playing state, clip info, emitting); what a
// scene sets is held in serialized fields, so clones of a prefab keep it.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip clipValue;
        [SerializeField] float volumeValue = 1f;
        bool playing;

        public float volume { get => volumeValue; set => volumeValue = value; }

        /// <summary>Changing the clip stops what was playing.</summary>
        public AudioClip clip
        {
            get => clipValue;
            set { if (value != clipValue) playing = false; clipValue = value; }
        }

        public bool isPlaying => playing && clipValue != null && isActiveAndEnabled;

        public void Play() => playing = clipValue != null;
        public void Stop() => playing = false;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController controller;
        public RuntimeAnimatorController runtimeAnimatorController { get => controller; set => controller = value; }

        /// <summary>The controller's first clip is the default state, the one playing here.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            runtimeAnimatorController == null || runtimeAnimatorController.animationClips.Length == 0 || layerIndex != 0
                ? new AnimatorClipInfo[0]
                : new[] { new AnimatorClipInfo { clip = runtimeAnimatorController.animationClips[0], weight = 1f } };
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play(bool withChildren = true) => Set(true, withChildren);
        public void Stop(bool withChildren = true) => Set(false, withChildren);

        void Set(bool play, bool withChildren)
        {
            isPlaying = play;
            if (withChildren)
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
                    child.isPlaying = play;
        }
    }
}
