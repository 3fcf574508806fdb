using UnityEngine;

/// <summary>
/// Makes this object's camera leave out the objects of layer layerName beyond cullDistance (0:
/// no limit). Applied at Start and by ApplyConfugration; a copy on an object without a camera
/// only holds settings.
/// </summary>
public class CameraCullByDistanceWithLayer : MonoBehaviour
{
	public string layerName = "Default";
	public float cullDistance;

	void Start()
	{
		ApplyConfugration();
	}

	public void ApplyConfugration()
	{
		Camera targetCamera = GetComponent<Camera>();
		int layer = LayerMask.NameToLayer(layerName);
		if (targetCamera != null && layer >= 0)
		{
			float[] distances = new float[32];
			distances[layer] = cullDistance;
			targetCamera.layerCullDistances = distances;
		}
	}
}
