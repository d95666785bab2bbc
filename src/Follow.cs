/*
 * Copies marionet's position every frame; moveToPosition turns toward that point about the
 * vertical axis and moves the CharacterController forward at a fixed speed.
 */
using UnityEngine;

public partial class Follow : MonoBehaviour
{
    public CharacterController controller;
    public GameObject marionet;
    private float speed = 10.0f;
    Vector3 position;


    void Start()
    {

    }

    void Update()
    {

        position = marionet.gameObject.transform.position;

    }
    void moveToPosition()
    {
        Quaternion tq = Quaternion.LookRotation(position - transform.position, Vector3.forward);
        {
            tq.x = 0;
            tq.z = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, tq, Time.deltaTime * 10.0f);
            controller.SimpleMove(transform.forward * speed);
        }
    }

}
