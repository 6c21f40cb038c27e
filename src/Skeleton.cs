using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;



// ===============================================
// Skeleton.cs
// Enemy AI that pathfinds toward a target and attacks when in range.  
// Uses a randomized mesh, navigates with NavMeshAgent, and dissolves on death.  
// ===============================================
public class Skeleton : MonoBehaviour
{
	[SerializeField]
	SerializedDictionary<Mesh, float> MeshProbabilities = new SerializedDictionary<Mesh, float>();

	[SerializeField]
	GameObject TargetObject;
	[SerializeField]
	SkinnedMeshRenderer MyMeshRenderer;
	[SerializeField]
	UnityEngine.AI.NavMeshAgent MyNavMeshAgent;
	[SerializeField]
	HealthComponent MyHealthComponent;
	[SerializeField]
	float AcceptanceRadius = 0.5f;

	[SerializeField]
	int Damage = 1;

	float DitheringProgress = 0;
	HealthComponent PlayerInBox;
	Coroutine AttackLoop;

	private void Awake()
	{
		if (MeshProbabilities.Count == 0)
		{
			Debug.LogError("Cannot get mesh from array; it is empty.");
		}
		// Set random mesh based on the number of available meshes
		if (MeshProbabilities.Count == 1) 
		{
			foreach (var Item in MeshProbabilities) 
			{
				MyMeshRenderer.sharedMesh = Item.Key;
				break;
			}
		}

		// Set random mesh based on probability
		float RandomValue = Random.Range(0.0f, 1.0f);
		float CumulativeProbability = 0;
		int index = 0;
		foreach (var Item in MeshProbabilities)
		{
			index++;
			CumulativeProbability += Item.Value;
			// Once the last entry is reached it is always chosen, so some mesh is set when none
			// matches.
			if (RandomValue <= CumulativeProbability || index == MeshProbabilities.Count) 
			{
				MyMeshRenderer.sharedMesh = Item.Key;
				break;
			}
		}

		// The agent halts AcceptanceRadius short of the target.
		MyNavMeshAgent.stoppingDistance = AcceptanceRadius;
	}

	void Start()
	{
		MyHealthComponent.OnDeathEvent.AddListener(OnDeath);
	}
	public void SetTarget(GameObject Target) 
	{
		TargetObject = Target;
	}
	private void FixedUpdate()
	{
		
		// The path is only recomputed when the target has moved since the last physics step.
		if (TargetObject.transform.position != lastKnownTargetPos) 
		{
			lastKnownTargetPos = TargetObject.transform.position;
			MyNavMeshAgent.SetDestination(lastKnownTargetPos);
		}
	}

	private void Update()
	{
		if (MyHealthComponent.IsDead())
		{
			// Working dissolve
			DitheringProgress += Time.deltaTime;
			// Dithering is inverted, that is why we add 1 units up
			MyMeshRenderer.material.SetFloat("_Dither", 1 + DitheringProgress);

			if (DitheringProgress >= 1)
			{
				EndDeath();
			}
		}
	}

	void OnDeath() 
	{
		// Only movement stops; the body stays in place while it dissolves.
		MyNavMeshAgent.isStopped = true;

	}

	void EndDeath()
	{
		Destroy(gameObject);
	}

	void OnCollisionEnter(Collision other) 
	{
		
		if (other.gameObject && other.gameObject.CompareTag("Player"))
		{
			
			HealthComponent playerHealth = other.gameObject.GetComponent<HealthComponent>();
			if (playerHealth != null)
			{
				// The first hit lands on contact, then the loop repeats it every 2 seconds. Each
				// collision entry restarts the one loop.
				playerHealth.TakeDamage(Damage);
				PlayerInBox = playerHealth;

				if (AttackLoop != null) StopCoroutine(AttackLoop);
				AttackLoop = StartCoroutine(AttackDelayed());
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other && other.CompareTag("Player"))
		{
			PlayerInBox = null;
		}
	}

	IEnumerator AttackDelayed()
	{
		while (true) 
		{
			yield return new WaitForSeconds(2);
			// Unity's null check is also false for a destroyed player, which ends the loop.
			if (PlayerInBox)
			{
				PlayerInBox.TakeDamage(Damage);
			}
			else
			{
				break;
			}
		}
		
	}


	private Vector3 lastKnownTargetPos = Vector3.zero;
}
