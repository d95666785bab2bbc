/*
 * Serializable shake settings for intensity, roughness and fade-in and fade-out times in seconds.
 * The Inspector edits them with slider ranges. The class holds data only.
 */
using System;
using UnityEngine;

[Serializable]
public class Shake {
    [Header("Shake for this spell.")]
    [Tooltip ("The intensity of the shake.")]
    [Range(0f, 10f)] public float magnitud = .4f;
    [Range(0f, 20f)] [Tooltip ("Roughness of the shake.")]
    public float roughness = 1.1f;
    [Range (0f, 10f)] [Tooltip ("Starts a fade in over the given number of seconds.")]
    public float fade_in = 0.1f;
    [Range (0f, 10f)] [Tooltip ("Starts a fade out over the given number of seconds.")]
    public float fade_out = 1.14f;
}
