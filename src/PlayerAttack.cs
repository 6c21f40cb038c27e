using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;



// ===============================================
//  PlayerAttack.cs
// Handles input and timing for melee attacks.  
// ===============================================


public class PlayerAttack : MonoBehaviour
{
	[Header("Input Action")]
	private InputAction m_attackAction;
	[Header("Attack Assets")]
	public float delay;

	[SerializeField] private Animator anim;
	private bool attacking;
	[SerializeField] private Camera cam;
	// Start is called once before the first execution of Update after the MonoBehaviour is created
	void Start()
    {
        // With the second argument false, a missing action yields null instead of throwing.
        m_attackAction = InputSystem.actions.FindAction("Attack", false);
        attacking = false;
    }

	// Update is called once per frame
	void Update()
    {

		// The animator bool is the lock. The coroutine sets it before its first yield, in this
		// same frame, so holding the button starts a new swing only after the previous one ends.
		if (m_attackAction.IsPressed() && !anim.GetBool("IsAttacking"))
            {
                StartCoroutine(SlashAttack());
            }
        
		
    }

    IEnumerator SlashAttack()
    {
        anim.SetBool("IsAttacking", true);
		// Each swing keeps the flag set for delay seconds.
		yield return new WaitForSeconds(delay);
        anim.SetBool("IsAttacking", false);
	}




	
}
