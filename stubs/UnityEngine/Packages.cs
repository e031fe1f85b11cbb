// Stand-in for the Unity packages that the game uses (Cinemachine, Standard Assets image effects,
// TextMeshPro): each component holds the values that the scripts set; nothing is drawn.
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public struct CinemachineBlendDefinition
    {
        public float m_Time;
    }

    public class CinemachineComponentBase { }

    public class CinemachineFramingTransposer : CinemachineComponentBase
    {
        public float m_XDamping = 1, m_YDamping = 1, m_ZDamping = 1;
        public float m_DeadZoneWidth, m_DeadZoneHeight;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens = new LensSettings { OrthographicSize = 5 };
        public int Priority = 10;
        CinemachineComponentBase pipeline;

        public T AddCinemachineComponent<T>() where T : CinemachineComponentBase, new()
        {
            // A second AddCinemachineComponent replaces the first whatever its stage, while
            // Cinemachine keeps one component per pipeline stage.
            pipeline = new T();
            return (T)pipeline;
        }

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase { return pipeline as T; }
    }

    public class CinemachineBrain : MonoBehaviour
    {
        public CinemachineBlendDefinition m_DefaultBlend = new CinemachineBlendDefinition { m_Time = 2 };
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionCurves : MonoBehaviour { }
    public class NoiseAndGrain : MonoBehaviour { }
}

namespace TMPro
{
    public enum TextAlignmentOptions { Center }

    public class TextMeshPro : MonoBehaviour
    {
        public string text { get; set; }
        public float fontSize { get; set; } = 36;
        public TextAlignmentOptions alignment { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
