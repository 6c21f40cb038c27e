using UnityEngine;
using UnityEngine.Rendering.Universal;

public class DecalSmoothLifetime : MonoBehaviour
{
	[SerializeField]
	private DecalProjector MyDecalProjector;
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
        // The projector's material is copied so the fade changes only this decal, not the shared
        // asset.
        MyMaterialInstance = new Material(MyDecalProjector?.material);

		if (!MyMaterialInstance)
		{
			Debug.LogError("Cannot create material instance, smooth life time canceled");
            enabled = false;
		}
        MyDecalProjector.material = MyMaterialInstance;
        DefaultOpacityValue = MyMaterialInstance.GetFloat(OpacityShaderParamName);
		
	}

	// Update is called once per frame
	void Update()
    {
        lifeTime_Progress += Time.deltaTime;

		// With LifeTime 2, after 1 second the opacity is half the starting value; Lerp clamps t,
		// so it never drops below zero.
		float progressNormalized = lifeTime_Progress / LifeTime;

        float newOpacityValue = Mathf.Lerp(DefaultOpacityValue, 0, progressNormalized);
		MyMaterialInstance.SetFloat(OpacityShaderParamName, newOpacityValue);
		// The object is destroyed on the first frame the elapsed time reaches LifeTime.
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
