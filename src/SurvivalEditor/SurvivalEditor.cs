using UnityEngine;


namespace SurvivalEditor
{
  [System.Serializable]
  public partial struct StatePositions
  {
    /// <summary>
    /// Captures the starting position so drag offsets are applied from it, not accumulated.
    /// </summary>
    public StatePositions(ElementLocation element) : this()
    {
      this.element = element;
      this.oldPosition = element.transform.position;
    }

    public void Apply(Vector3 offset)
    {
      element.ApplyPosition(oldPosition + offset);
    }
    public void Cancel()
    {
      element.ApplyPosition(oldPosition);
    }
  }
  [System.Serializable]
  public partial struct StateRotation
  {

    public StateRotation(ElementLocation element) : this()
    {
      this.element = element;
      this.oldRotation = element.transform.eulerAngles;
    }

    /// <summary>
    /// Only yaw changes; x and z stay at the captured angles.
    /// </summary>
    public void Apply(float offset)
    {
      element.ApplyRotation(new Vector3(oldRotation.x, oldRotation.y + offset, oldRotation.z));
    }
    public void Cancel()
    {
      element.ApplyRotation(oldRotation);
    }
  }

  [System.Serializable]
  public partial struct StateRotationPosition
  {
    public StateRotationPosition(ElementLocation element)
      : this()
    {
      this.element = element;
      this.oldRotation = element.transform.eulerAngles;
      this.oldPosition = element.transform.position;
      this.oldContainer = element.transform.parent;

    }
    /// <summary>
    /// Reparenting first changes world transforms, then the current world values are re-applied as
    /// the new state.
    /// </summary>
    public void Apply()
    {
      element.transform.parent = oldContainer;
      element.ApplyRotation(element.transform.eulerAngles);
      element.ApplyPosition(element.transform.position);
    }
    /// <summary>
    /// Restores the parent before position and rotation so the old world values are applied under
    /// the original container.
    /// </summary>
    public void Cancel()
    {
      element.transform.parent = oldContainer;
      element.ApplyRotation(oldRotation);
      element.ApplyPosition(oldPosition);
    }
  }

}
