/*
 * Snapshots of survival editor elements. Each struct records an element's transform when it is
 * built; Apply commits a change measured from that record, and Cancel restores the recorded
 * values.
 */
using UnityEngine;
using System;

namespace SurvivalEditor{
	#region Estructs
	[System.Serializable]
	public partial struct StatePositions{
		/// <summary>
		/// Assigning a default value first gives every field of the struct a value before the
		/// constructor sets the ones it needs.
		/// </summary>
		public StatePositions(ElementLocation element){
			this = new StatePositions();
			this.element = element;
			this.oldPosition = element.transform.position;
		}
		/// <summary>
		/// The offset is added to the saved position, not the current one. Calling Apply with
		/// offset 1 and then 3 leaves the element at old+3, not old+4.
		/// </summary>
		public void Apply(Vector3 offset){
			this.element.ApplyPosition(oldPosition+offset);
		}
		public void Cancel(){
			this.element.ApplyPosition(oldPosition);
		}
	}
	[System.Serializable]
	public partial struct StateRotation{
		public StateRotation(ElementLocation element){
			this = new StateRotation();
			this.element = element;
			this.oldRotation = element.transform.eulerAngles;
		}
		/// <summary>
		/// Only the Y Euler angle changes; X and Z keep their recorded values.
		/// </summary>
		public void Apply(float offset){
			this.element.ApplyRotation(new Vector3(oldRotation.x, oldRotation.y + offset, oldRotation.z));
		}
		public void Cancel(){
			this.element.ApplyRotation(oldRotation);
		}
	}
	[System.Serializable]
	public partial struct StateRotationPosition{
		public StateRotationPosition(ElementLocation element){
			this = new StateRotationPosition();
			this.element = element;
			this.oldRotation = element.transform.eulerAngles;
			this.oldPosition = element.transform.position;
			this.oldContainer = element.transform.parent;
		}
		/// <summary>
		/// Restores the original parent, then reapplies the element's current world rotation and
		/// position, so the edited pose is kept.
		/// </summary>
		public void Apply(){
			this.element.transform.parent = oldContainer;
			this.element.ApplyRotation(this.element.transform.eulerAngles);
			this.element.ApplyPosition(this.element.transform.position);
		}
		public void Cancel(){
			this.element.transform.parent = oldContainer;
			this.element.ApplyRotation(oldRotation);
			this.element.ApplyPosition(oldPosition);
		}
	}
	#endregion
}
