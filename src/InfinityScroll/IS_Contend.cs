/*
 * Empty component in the InfinityScroll namespace, with no fields or methods.
 */
#pragma warning disable
namespace InfinityScroll
{
    using UnityEngine;

    public class IS_Contend : MonoBehaviour
    {
  

    }
}
