// Stand-in for the EZCameraShake package's CameraShaker, not the package: a shake is only printed.
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        void Awake()
        {
            Instance = this;
        }

        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime) =>
            Debug.Log($"Camera shake: magnitude {magnitude}, roughness {roughness}, fade in {fadeInTime} s, fade out {fadeOutTime} s");
    }
}
