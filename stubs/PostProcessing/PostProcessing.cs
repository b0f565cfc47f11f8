// Stand-in for Unity's post-processing stack, not its code: the profile only holds values,
// nothing is drawn.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    /// <summary>
    /// Here the profile is a plain class made with new, whose models are fields; in Unity's
    /// post-processing stack, the profile is a ScriptableObject asset.
    /// </summary>
    public class PostProcessingProfile
    {
        public ColorGradingModel colorGrading = new ColorGradingModel();
        public VignetteModel vignette = new VignetteModel();
        public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
        public GrainModel grain = new GrainModel();
    }

    public class ColorGradingModel
    {
        public struct BasicSettings
        {
            public float saturation;
        }

        public struct Settings
        {
            public BasicSettings basic;
        }

        public Settings settings;
    }

    public class VignetteModel
    {
        public struct Settings
        {
            public float intensity;
        }

        public Settings settings;
    }

    public class ChromaticAberrationModel
    {
        public struct Settings
        {
            public float intensity;
        }

        public Settings settings;
    }

    public class GrainModel
    {
        public struct Settings
        {
            public float intensity;
        }

        public Settings settings;
    }
}
