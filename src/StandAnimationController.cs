/*
 * Sets the IdleIndex animator integer to a random idle variant, then reschedules itself with
 * Invoke, as long as an Animator is cached.
 */
using UnityEngine;

public class StandAnimationController : SWBaseMononBehaviour
{
	private Animator animator;
	private void Awake()
	{	
   
    }

    public bool isIdle()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        // IdleIndex 0 to 3 counts as idle; StandBehaviour resets it to 0.
        return animator.GetInteger("IdleIndex") <= 3;
    }

    public void PlayRandomStandAnimation()
    {
    }

    void PlayRandomAnimation() {
        if (animator) {
            if (isIdle()) {
                // Picks 1, 2 or 3.
                int randomIndex = Random.Range(1, 4);
                animator.SetInteger("IdleIndex", randomIndex);
            }
            // Integer overload, so waits of whole seconds from 3 to 9.
            float nextTime = Random.Range(3, 10);
            Invoke("PlayRandomAnimation", nextTime);
        }
    }

}
