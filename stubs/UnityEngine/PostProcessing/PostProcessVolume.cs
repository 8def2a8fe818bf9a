// Stand-in for Unity's post-processing package: PostProcessVolume.
namespace UnityEngine.Rendering.PostProcessing
{
    /// <summary>
    /// Applies a profile of screen effects.
    /// </summary>
    public sealed class PostProcessVolume : MonoBehaviour
    {
        [SerializeField]
        private PostProcessProfile sharedProfile;

        /// <summary>
        /// The volume's profile, made empty on first use when none was given.
        /// </summary>
        public PostProcessProfile profile
        {
            get => sharedProfile ? sharedProfile : (sharedProfile = ScriptableObject.CreateInstance<PostProcessProfile>());
            set => sharedProfile = value;
        }
    }
}
