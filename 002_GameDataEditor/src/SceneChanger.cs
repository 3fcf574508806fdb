/// <summary>
/// The index of the scene chosen on the scene select page (the order of the SceneData records);
/// the garage dresses its scenery for it.
/// </summary>
public static class SceneChanger
{
	public static int index;
}
