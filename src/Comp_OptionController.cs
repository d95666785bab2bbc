/*
 * An empty MonoBehaviour that can be attached to an option object.
 */
using UnityEngine;

public class Comp_OptionController : MonoBehaviour
{
}
