using UnityEngine;


// ===============================================
// Hitbox.cs
// Handles collision detection with enemies.  
// Detects overlaps with enemies  
// Destroys enemies that enter the trigger  
// ===============================================
public class Hitbox : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
    {
		// The enemy is removed at once and no damage goes through HealthComponent, so its death
		// events are not raised.
		if (other.gameObject.tag == "Enemy")
		{
			Destroy(other.gameObject);
		}
	}
}
