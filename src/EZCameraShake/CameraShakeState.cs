using UnityEngine;

namespace EZCameraShake
{
	/// <summary>
	/// 
	/// The state of the shake.
	/// 
	/// </summary>
	public enum CameraShakeState
	{
		FadingIn,
		FadingOut,
		Sustained,
		Inactive
	}
}
