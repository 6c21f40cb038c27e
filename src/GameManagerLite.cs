/*
 * Keeps its object across scene loads and restarts by unloading, then reloading, the
 * ShipwreckIsland scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManagerLite : MonoBehaviour
{
	void Awake()
    {
		DontDestroyOnLoad(gameObject);
    }

	public void RestartGame() 
	{
        SceneManager.UnloadSceneAsync("ShipwreckIsland");
		SceneManager.LoadSceneAsync("ShipwreckIsland");
	}
}
