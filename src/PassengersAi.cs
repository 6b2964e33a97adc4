using UnityEngine;

/// <summary>
/// The fuel station's attendant.
/// </summary>
public class PassengersAi : MonoBehaviour
{
	public Animator anim;

	// Starts the refuelling animation.
	public void FillFuel ()
	{
		anim.SetTrigger ("FillFuel");
	}
}
