/*
 * Spawns copies of ObjectToSpawn at random ground-snapped points every SpawnDelay seconds, up to
 * MaxObjectsInScene alive at once. Awake checks the setup and collects the points, and Start runs
 * the loop only when Awake passed every check. Each spawn's death event lowers the count, and
 * spawned Skeletons are aimed at PlayerObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject MySpawnPositionsContainer;
    [SerializeField]
    private GameObject ObjectToSpawn;
    [SerializeField]
    private GameObject PlayerObject;

    [SerializeField]
    private int MaxObjectsInScene = 20;
    [SerializeField]
    private float SpawnDelay = 1.0f;

    private int CurrentObjectInScene;


    private List<Transform> SpawnLocations = new List<Transform>();

    private Coroutine SpawnerTickLoopCoroutine;

    private bool bInitialized;

    void Awake()
    {
		if (!MySpawnPositionsContainer)
		{
			Debug.Log("SpawnPosition container not found.");
			return;
		}

		if (!PlayerObject)
        {
			Debug.Log("Player object not registered.");
			return;
		}

		// GetComponentsInChildren also returns the container's own Transform, so the container is
		// a spawn point too.
		foreach (var SpawnPoint in MySpawnPositionsContainer.GetComponentsInChildren<Transform>())
		{
			RaycastHit hit;
			// Each point is moved down onto the first surface within 100 units below it; points
			// with nothing below keep their height.
			if (Physics.Linecast(SpawnPoint.position, SpawnPoint.position + (Vector3.down * 100.0f), out hit))
			{
				SpawnPoint.position = hit.point;
			}
			Debug.DrawLine(SpawnPoint.position, SpawnPoint.position + (Vector3.down * 100.0f), Color.yellow, 1000.0f);
			SpawnLocations.Add(SpawnPoint);
		}

		if (SpawnLocations.Count == 0)
        {
			Debug.LogError("Not locations for spawning registered in container.");
			return;
		}

		if (!ObjectToSpawn)
		{
			Debug.LogError("Not object to spawn");
			return;
		}

        // The count only goes down through HealthComponent's death event, so the spawned object
        // must carry one.
        if (!ObjectToSpawn.GetComponent<HealthComponent>())
        {
			Debug.LogError("HealthComponent not found on object to spawn");
			return;
		}


        bInitialized = true;
	}

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        if (!bInitialized) 
        {
			return;
		}
        Debug.Log("<color=#995FD2> Spawner started with settings:\n" +
            string.Format("- ObjectToSpawn: ({0}) \n", ObjectToSpawn) 
            + string.Format("- SpawnDelay: ({0}) \n", SpawnDelay) 
            + string.Format("- MaxObjectsInScene: ({0}) </color> \n", MaxObjectsInScene)
            + string.Format("- Spawn locations count: ({0})",  SpawnLocations.Count) 
        );
		SpawnerTickLoopCoroutine = StartCoroutine(StartSpawnerLoop());
	}

    IEnumerator StartSpawnerLoop()
    {
        while (true)
        {
            OnSpawnerTick();
            yield return new WaitForSeconds(SpawnDelay);
        }

    }
    private void OnSpawnerTick()
    {
        // A full scene skips this tick only; the loop keeps running and retries after the next
        // delay.
        if (CurrentObjectInScene >= MaxObjectsInScene)
            return;

        // Integer Random.Range excludes the max, so with 4 points the index is 0 to 3.
        int location = Random.Range(0, SpawnLocations.Count);

        Transform LocationToSpawn = SpawnLocations[location];

        GameObject instance = GameObject.Instantiate(ObjectToSpawn, LocationToSpawn.position, LocationToSpawn.rotation);
        if (instance)
        {
            CurrentObjectInScene++;
			HealthComponent objectHealthComponent = instance.GetComponent<HealthComponent>();
			if (objectHealthComponent != null)
            {
                // The listener decrements the count when this instance dies, freeing a slot.
                objectHealthComponent.OnDeathEvent.AddListener(OnSpawnedObjectDeath);
            }

            Skeleton SkeletonComponent = instance.GetComponent<Skeleton>();
            if (SkeletonComponent != null)
            {
                SkeletonComponent.SetTarget(PlayerObject);
			}
        }
	}

    void OnSpawnedObjectDeath()
    {
        CurrentObjectInScene--;
	}
}
