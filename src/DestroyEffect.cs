/*
 * When DestroyEnergyBall runs, stops the particle effect and spawns the explosion prefab parented
 * to the effect's object; Start records the effect's position.
 */
using UnityEngine;

public partial class DestroyEffect : MonoBehaviour
{
    public ParticleSystem effect;
    public GameObject explosion;
    Vector3 invocatevector;

    void Start()
    {
        invocatevector = effect.gameObject.transform.position;
    }

    void DestroyEnergyBall()
    {
        effect.Stop();
        Instantiate(explosion, effect.gameObject.transform);
    }
}
