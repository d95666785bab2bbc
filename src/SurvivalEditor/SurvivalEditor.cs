/*
 * Value types pairing an ElementLocation with its earlier position, its earlier rotation, or both
 * together with its former parent Transform.
 */
using UnityEngine;


namespace SurvivalEditor
{
  public partial struct StatePositions
  {
    public ElementLocation element;
    public Vector3 oldPosition;
  }

  public partial struct StateRotation
  {
    public ElementLocation element;
    public Vector3 oldRotation;
  }

  public partial struct StateRotationPosition
  {
    public ElementLocation element;
    public Vector3 oldRotation;
    public Vector3 oldPosition;
    public Transform oldContainer;
  }

}
