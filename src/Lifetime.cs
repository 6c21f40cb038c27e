/*
 * Destroys its game object once accumulated physics-step time reaches LifeTime seconds, counted in
 * FixedUpdate.
 */
using UnityEngine;

public class Lifetime : MonoBehaviour
{
	[SerializeField]
	private float LifeTime = 1;

	private float lifeTime_Progress;

	private void FixedUpdate()
	{
		lifeTime_Progress += Time.fixedDeltaTime;
		if (lifeTime_Progress >= LifeTime)
		{
			Destroy(transform.gameObject);
		}
	}
}
