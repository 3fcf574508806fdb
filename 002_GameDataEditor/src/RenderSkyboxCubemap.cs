/*
 * Renders renderCamera into a cubemap and assigns it to each listed material property. This
 * happens every frameCountInterval frames when useRealtimeReflection is on, or once from the
 * context menu.
 */
using UnityEngine;

public class RenderSkyboxCubemap : MonoBehaviour
{

    public int frameCountInterval = 30;
    public int textureSize = 128;
    public bool alwayCreatNew = true;
    public TextureFormat targetFormat = TextureFormat.RGB24;
    public bool useRealtimeReflection;
    public Camera renderCamera;
    public Cubemap cubemap;
    public Material[] targetMaterials;
    public string[] targetProprotyNames;
    public string saveTexturesPath = "";
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (useRealtimeReflection)
        {
            // An interval of 0 or less renders every frame; 30 renders on frames 0, 30, 60 and so
            // on.
            if (frameCountInterval <= 0 || Time.frameCount % frameCountInterval == 0)
            {
                RenderCubemap();
            }
        }
    }
    [ContextMenu("RenderCubemap")]
    private Cubemap RenderCubemap()
    {
        // The cubemap is rebuilt only for a format change with alwayCreatNew set; a new
        // textureSize alone keeps the old one.
        if (cubemap != null &&
            cubemap.format != targetFormat &&
            alwayCreatNew
            )
        {
            cubemap = null;
        }

        if (cubemap == null)
        {
            cubemap = new Cubemap(textureSize, targetFormat, false);
        }
        renderCamera.RenderToCubemap(cubemap);
        for (int i = 0; i < targetMaterials.Length; i++)
        {
            if (targetMaterials[i] != null)
            {
                // Property names pair with materials by index; null materials are skipped.
                targetMaterials[i].SetTexture(targetProprotyNames[i], cubemap);
            }
        }
        return cubemap;
    }
}
