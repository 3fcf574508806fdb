using UnityEngine;

public class MaterialOffsetMoving : MonoBehaviour
{
	public bool ignoreTimeScale;
	public Vector2 nowUvSpeed = Vector2.zero;
	public Vector2 oldUvOffset;
	public Vector2 nowUvOffset;
	public Material targetMaterial;

	// Start is called before the first frame update
	void Start()
	{
        
	}

	// Update is called once per frame
	void Update()
	{
		// Time.deltaTime follows the time scale whatever ignoreTimeScale says.
		nowUvOffset += nowUvSpeed * Time.deltaTime;
		// Wrapping to [0,1) keeps the offset from growing without bound.
		nowUvOffset.x = Mathf.Repeat(nowUvOffset.x, 1);
		nowUvOffset.y = Mathf.Repeat(nowUvOffset.y, 1);
		targetMaterial.mainTextureOffset = nowUvOffset;

	}
	public void OnEnable() {
		oldUvOffset = targetMaterial.mainTextureOffset;
		nowUvOffset = oldUvOffset;
	}
	/// <summary>
	/// Restores the offset on destroy, because changes to a shared material asset stay after play.
	/// </summary>
	public void OnDestroy() {
		targetMaterial.mainTextureOffset = oldUvOffset;
	}
}
