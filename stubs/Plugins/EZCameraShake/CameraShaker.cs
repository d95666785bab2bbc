// Stand-in for the EZ Camera Shake asset's CameraShaker (namespace EZCameraShake; the enum
// CameraShakeState stays in src/EZCameraShake/CameraShakeState.cs), with the game's
// ShakeOnce(MagnitudeType): each shake fades in, then out, and while it lasts its smooth noise is
// added to the local position of the shaker's transform, headless.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        /// <summary>The shaker that woke last (the one on the camera).</summary>
        public static CameraShaker Instance { get; private set; }

        /// <summary>The shake of each MagnitudeType, by its value: the Shake settings' defaults with
        /// the magnitude growing one step a type (Low 0.4 ... SuperUltra 2.0).</summary>
        public Shake[] shakesByMagnitude = DefaultShakes();

        readonly List<ShakeInstance> shakes = new List<ShakeInstance>();
        Vector3 appliedOffset;
        int shakeCount;

        static Shake[] DefaultShakes()
        {
            var list = new Shake[System.Enum.GetValues(typeof(MagnitudeType)).Length];
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = new Shake();
                list[i].magnitud *= i + 1;
            }
            return list;
        }

        void Awake()
        {
            Instance = this;
        }

        /// <summary>Starts one shake with the settings of that magnitude.</summary>
        public void ShakeOnce(MagnitudeType magnitude)
        {
            int i = (int)magnitude;
            var s = shakesByMagnitude != null && i >= 0 && i < shakesByMagnitude.Length && shakesByMagnitude[i] != null ? shakesByMagnitude[i] : new Shake();
            shakes.Add(new ShakeInstance(s.magnitud, s.roughness, s.fade_in, s.fade_out, shakeCount++));
        }

        void Update()
        {
            var offset = Vector3.zero;
            for (int i = shakes.Count - 1; i >= 0; i--)
            {
                var s = shakes[i];
                offset += s.Step(Time.deltaTime);
                if (s.state == CameraShakeState.Inactive)
                    shakes.RemoveAt(i);
            }
            // Only the change of the offset is applied, so the shaker keeps whatever else moves the
            // transform and leaves it where it was once every shake is over.
            transform.localPosition = transform.localPosition - appliedOffset + offset;
            appliedOffset = offset;
        }

        void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }

        class ShakeInstance
        {
            readonly float magnitude;
            readonly float roughness;
            readonly float fadeIn;
            readonly float fadeOut;
            readonly float seed;
            float amplitude;
            float tick;
            public CameraShakeState state;

            public ShakeInstance(float magnitude, float roughness, float fadeIn, float fadeOut, int index)
            {
                this.magnitude = magnitude;
                this.roughness = roughness;
                this.fadeIn = fadeIn;
                this.fadeOut = fadeOut;
                seed = 10f + index * 7.3f;
                state = fadeIn > 0f ? CameraShakeState.FadingIn : CameraShakeState.FadingOut;
                amplitude = fadeIn > 0f ? 0f : 1f;
            }

            /// <summary>Advances the shake by dt and gives its offset: noise in -1..1 on each axis,
            /// times magnitude and the fade.</summary>
            public Vector3 Step(float dt)
            {
                if (state == CameraShakeState.FadingIn)
                {
                    amplitude += dt / fadeIn;
                    if (amplitude >= 1f)
                    {
                        amplitude = 1f;
                        state = CameraShakeState.FadingOut;
                    }
                }
                else if (state == CameraShakeState.FadingOut)
                {
                    amplitude = fadeOut > 0f ? amplitude - dt / fadeOut : 0f;
                    if (amplitude <= 0f)
                    {
                        amplitude = 0f;
                        state = CameraShakeState.Inactive;
                    }
                }
                tick += dt * roughness;
                var noise = new Vector3(
                    Mathf.PerlinNoise(tick, seed) - 0.5f,
                    Mathf.PerlinNoise(tick, seed + 100f) - 0.5f,
                    Mathf.PerlinNoise(tick, seed + 200f) - 0.5f) * 2f;
                return noise * (magnitude * amplitude);
            }
        }
    }
}
