using UnityEngine;

public class SmoothLifetime : MonoBehaviour
{
    [SerializeField]
    private Renderer MyRenderer;
    [SerializeField]
	private float LifeTime = 1;

    [SerializeField]
    private string OpacityShaderParamName = "Default";

    private float DefaultOpacityValue = 1;

	private float lifeTime_Progress;

    private Material MyMaterialInstance;
	// Start is called once before the first execution of Update after the MonoBehaviour is created
	void Start()
    {
        // Reading Renderer.material gives this renderer its own material instance, so only this
        // object fades.
        MyMaterialInstance = MyRenderer?.material;

        if (!MyMaterialInstance)
        {
			Debug.LogError("Cannot create material instance, smooth life time canceled");
            enabled = false;
            return;
		}

		DefaultOpacityValue = MyMaterialInstance.GetFloat(OpacityShaderParamName);
	}

	// Update is called once per frame
	void Update()
    {
		lifeTime_Progress += Time.deltaTime;

        // With LifeTime 1 and a starting opacity of 0.8, opacity is 0.6 after 0.25 seconds.
        float progressNormalized = lifeTime_Progress / LifeTime;

		float newOpacityValue = Mathf.Lerp(DefaultOpacityValue, 0, progressNormalized);
		MyMaterialInstance.SetFloat(OpacityShaderParamName, newOpacityValue);
		if (lifeTime_Progress >= LifeTime)
        {
            Destroy(transform.gameObject);
        }
	}

	// The material copy is this object's own, so it goes with it.
	void OnDestroy()
	{
		Destroy(MyMaterialInstance);
	}
}
