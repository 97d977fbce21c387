/*
 * Forwards calls to the DeathAndRating two levels up the hierarchy, and plays the idle end-level
 * clip on its own Animation.
 */
using UnityEngine;

public class FunctionCallRedirect : MonoBehaviour
{
	public void SingleCallRating()
	{
		transform.parent.parent.GetComponent<DeathAndRating>().RatingSingleAssingValues();
	}

	public void PlaySingleIdle()
	{
		GetComponent<Animation>().Play("endlevel_idle");
	}

	public void ActivatePresent()
	{
		transform.parent.parent.GetComponent<DeathAndRating>().ActivatePresent();
	}
}
