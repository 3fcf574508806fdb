/*
 * Drives scene-editing components, demo screens, ambient effects and small utility scripts inside
 * a simulated engine host, with xUnit checking the results. Each test builds game objects and sets
 * fields. It then triggers the component in one of three ways: invoking its context-menu method
 * through reflection, stepping frames or simulated seconds on Host, or sending messages, clicks
 * and key presses. It then asserts on transforms, names, colours and lists, and on the host's log,
 * exception list, quit flag and opened URLs. Build adds a component to an inactive object so its
 * fields are set before it wakes, and Eq compares vectors and colours within a tolerance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PromotSystem;
using Ultimate_BuilderEditor.Grid_Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using UnityHost;
using Xunit;

/// Scene editing tools (their context menu commands, as the editor calls them), demos and debug
/// screens, ambient effects and the last small scripts.
public class ToolsDemosAmbientTests
{
	/// <summary>
	/// xUnit constructs a new instance for every fact, so Make.Fresh runs before each test and each
	/// test starts from the state it sets up, not the one the previous test left behind.
	/// </summary>
	public ToolsDemosAmbientTests() { Make.Fresh(); }

	/// The editor's context menu: the method that carries [ContextMenu(item)], whatever its access.
	static void Menu(Component c, string item)
	{
		// Private methods are searched too, because menu commands need not be public; private
		// methods declared on a base class are not returned by GetMethods. First throws when no
		// method carries the exact item text, so a misspelt menu name fails the test right here.
		var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.First(x => x.GetCustomAttributes<ContextMenu>().Any(a => a.menuItem == item));
		// Arguments are null, so only parameterless menu methods can be invoked; anything the
		// method throws arrives wrapped in a TargetInvocationException.
		m.Invoke(c, null);
	}
	/// <summary>
	/// Matches a substring against a snapshot of the host log, skipping null entries, so the phrase
	/// may sit anywhere inside a longer message.
	/// </summary>
	static bool Logged(string part) { return Host.log.ToArray().Any(l => l != null && l.Contains(part)); }
	static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }
	/// <summary>
	/// Compares by the length of the difference vector, so the default 0.001 bounds the combined
	/// error of all three axes, not each axis on its own.
	/// </summary>
	static void Eq(Vector3 e, Vector3 a, float tol = 1e-3f) { Assert.True((e - a).magnitude < tol, e + " != " + a); }
	/// <summary>
	/// Only red, green and blue are compared, within 0.05; alpha is ignored.
	/// </summary>
	static void Eq(Color e, Color a) { Eq(V(e.r, e.g, e.b), V(a.r, a.g, a.b), 0.05f); }
	static GameObject Go(string name, Transform parent = null, Vector3 pos = default)
	{
		// Parenting with worldPositionStays false and then setting localPosition makes pos
		// relative to the parent, or a world position when there is no parent.
		var go = new GameObject(name); go.transform.SetParent(parent, false); go.transform.localPosition = pos;
		return go;
	}
	/// <summary>
	/// Four vertices span x 0 to 1 and y y0 to y1 at z 0, and six indices make two triangles, so a
	/// counter sees 2 triangles per quad and Quad(-1, 2) has its lowest vertex at y -1.
	/// </summary>
	static Mesh Quad(float y0, float y1, string name = "quad") { return new Mesh { name = name, vertices = new[] { V(0, y0, 0), V(1, y0, 0), V(0, y1, 0), V(1, y1, 0) }, triangles = new[] { 0, 2, 1, 2, 3, 1 } }; }

	// scene editing tools

	[Fact]
	public void Tools_TransformAdjustAndRandom()
	{
		// The parent sits at x 10, so local and world results differ by 10 on x, which tells the
		// two spaces apart.
		var parent = Go("p", null, V(10, 0, 0)); var t = Make.Add<TransformAdjust>("t", parent.transform);
		t.transform.localPosition = V(1, 2, 3); t.adjustValue = Vector3.one;
		// Local add: (1,2,3) + (1,1,1) = (2,3,4). The next adjust works in world space.
		Menu(t, "Adjust"); Eq(V(2, 3, 4), t.transform.localPosition); t.targetSpace = TransformAdjustSpace.World;
		// World position before this adjust is parent 10 plus local 2 on x, so (12,3,4) + (1,1,1)
		// = (13,4,5).
		Menu(t, "Adjust"); Eq(V(13, 4, 5), t.transform.position);
		// Undo reverts only the most recent adjust, landing on (12,3,4) rather than the starting
		// point.
		Menu(t, "UndoLastAdjust"); Eq(V(12, 3, 4), t.transform.position);

		// Scale starts at one, so multiplying by (2,3,4) yields (2,3,4) exactly.
		t.targetProperties = TransformProperties.Scale; t.targetCaculation = TransformAdjustCalculation.multiply; t.adjustValue = V(2, 3, 4);
		Menu(t, "Adjust"); Eq(V(2, 3, 4), t.transform.localScale);
		t.targetCaculation = TransformAdjustCalculation.Divide; t.adjustValue = V(2, 0, 4); // a zero divisor keeps the axis
		// (2,3,4) divided by (2,0,4) gives (1,3,1); y stays 3 because its divisor is zero.
		Menu(t, "Adjust"); Eq(V(1, 3, 1), t.transform.localScale);
		t.targetProperties = TransformProperties.Rotaition; t.targetCaculation = TransformAdjustCalculation.SetValue; t.adjustValue = V(0, 90, 0);
		Menu(t, "Adjust"); Eq(V(0, 90, 0), t.transform.eulerAngles);

		// Start and end of the random range are equal, so the random pick is fixed and one frame
		// shows it is applied to localPosition.
		var r = Make.Add<TransformAdjustRandom>("r"); r.randomStartValue = r.randomEndValue = V(0, 5, 0);
		Host.Frame(); Eq(V(0, 5, 0), r.transform.localPosition);
	}

	[Fact]
	public void Tools_PivotGroundsAndSnapRoundsHalfAwayFromZero()
	{
		// The mesh spans y -1 to 2 and its object stands at y 5.
		var go = Go("rock", null, V(0, 5, 0)); go.AddComponent<MeshFilter>().sharedMesh = Quad(-1, 2);
		// lowest is read in mesh space, so it is -1 regardless of the object's height.
		var p = go.AddComponent<PivotBottomOffset>(); Menu(p, "CaculateOffset"); Assert.Equal(-1f, p.lowest);
		// Offset 6 is position 5 minus lowest -1. Grounding puts the pivot at y 1, so the bottom
		// vertex (1 + -1) sits at 0.
		Assert.Equal(6f, p.offset); Menu(p, "SetGroudPosition"); Eq(V(0, 1, 0), go.transform.position);

		var s = Make.Add<SnapTransformValue>();
		s.localPositionSnapUnit = V(0.1f, 0.1f, 1f); s.localRotationSnapUnit = Vector3.one;
		s.localScaleSnapUnit = V(0, 0.5f, 0.5f); // a unit of 0 leaves the axis
		s.transform.localPosition = V(0.26f, -0.26f, 1.5f); s.transform.localEulerAngles = V(0, -30.4f, 0);
		s.transform.localScale = V(1.23f, 0.75f, -0.25f);
		// Half away from zero: 0.26 becomes 0.3 and -0.26 becomes -0.3 at unit 0.1, and 1.5
		// becomes 2 at unit 1.
		Menu(s, "SnapValue"); Eq(V(0.3f, -0.3f, 2f), s.transform.localPosition);
		// Rotation -30.4 snaps to -30, which is read back as 330 because euler angles come back in
		// the 0 to 360 range. Scale x 1.23 is untouched (unit 0), 0.75 is 1.5 halves and becomes
		// 1, and -0.25 is -0.5 halves and becomes -0.5.
		Eq(V(0, 330, 0), s.transform.localEulerAngles); Eq(V(1.23f, 1f, -0.5f), s.transform.localScale);
	}

	[Fact]
	public void Tools_AnchorKeepsChildrenAndGridLaysActiveOnes()
	{
		var a = Make.Add<AnchorLocalPosition>(); a.transform.localPosition = V(2, 4, 0);
		var child = Go("c", a.transform, V(1, 0, 0)); a.anchorValue = V(0.5f, 1, 1);
		// The anchor multiplies per axis: (2,4,0) times (0.5,1,1) = (1,4,0).
		Menu(a, "SetToAnchorPositionWithoutChangeChildren"); Eq(V(1, 4, 0), a.transform.localPosition);
		// The child's world position (2+1, 4, 0) is kept, so its local position is shifted to make
		// up for the parent's move.
		Eq(V(3, 4, 0), child.transform.position);

		var g = Make.Add<GridSetPosition>(); g.targetRoot = g.transform;
		g.columnCount = 2; g.rowCount = 2; g.offset = V(10, 5, 10);
		var kids = Enumerable.Range(0, 6).Select(i => Go("k" + i, g.transform, V(0, 7, 0))).ToArray();
		// The inactive kid is skipped and keeps its y of 7. The five active kids take slots 0 to
		// 4: x steps by 10 per column, z by 10 per row, and y by 5 once both rows of a 2 by 2
		// layer are full.
		kids[1].SetActive(false); Menu(g, "SortPosition"); Eq(V(0, 0, 0), kids[0].transform.localPosition);
		// kids[4] is the fourth active kid, slot 3, which is column 1 and row 1, so it lands at
		// (10,0,10).
		Eq(V(0, 7, 0), kids[1].transform.localPosition); Eq(V(10, 0, 10), kids[4].transform.localPosition);
		// kids[5] takes slot 4, the first cell of the second layer, so it lands at (0,5,0).
		Eq(V(0, 5, 0), kids[5].transform.localPosition);
	}

	[Fact]
	public void Tools_Renamers()
	{
		var r = Make.Add<MultipleRename>("Wheel (3)");
		// The duplicate trail " (3)" is trimmed, leaving the base name "Wheel".
		Menu(r, "RenameWithTrimDuplicationTrail"); Assert.Equal("Wheel", r.name); r.targetName = "_L"; r.addTailMark = true;
		// Renaming twice with the tail mark still gives a single "_L", so the mark is not appended
		// when the name already ends with it.
		Menu(r, "RenameGameObject"); Menu(r, "RenameGameObject"); Assert.Equal("Wheel_L", r.name);
		r.addTailMark = false; r.oldName = "_L"; r.targetName = "Front";
		// With the tail mark off, oldName "_L" is replaced by targetName, giving "WheelFront".
		Menu(r, "RenameGameObject"); Assert.Equal("WheelFront", r.name);
		r.gameObject.AddComponent<MeshFilter>().sharedMesh = Quad(0, 1, "tyre"); Menu(r, "RenameWithMeshName");
		Assert.Equal("tyre Instance", r.name); // in play mode the filter's own mesh copy

		var byMesh = Make.Add<ReNameByMeshFilter>();
		var a = Go("a"); a.AddComponent<MeshFilter>().sharedMesh = Quad(0, 1, "door");
		var b = Go("b"); b.AddComponent<MeshFilter>().sharedMesh = Quad(0, 1, "WheelBack");
		byMesh.gameobjects = new List<GameObject> { a, b }; byMesh.exceptname = new List<string> { "Wheel" };
		// b's mesh name "WheelBack" matches the excepted part "Wheel", so b keeps its own name
		// while a takes its mesh's instance name.
		Menu(byMesh, "Rename"); Assert.Equal(new[] { "door Instance", "b" }, new[] { a.name, b.name });

		var counter = Make.Add<TriangleCounter>("car:99");
		counter.gameObject.AddComponent<MeshFilter>().sharedMesh = Quad(0, 1);
		var skin = Go("skin", counter.transform).AddComponent<SkinnedMeshRenderer>(); skin.sharedMesh = Quad(0, 1);
		// The text after the colon is replaced by the triangle count: 2 from the object's own quad
		// plus 2 from the skinned child's quad, giving 4.
		counter.includeChildrend = true; Menu(counter, "CountTriangle"); Assert.Equal("car:4", counter.name);
	}

	[Fact]
	public void Tools_SearchLocalRefinds()
	{
		var car = Make.Add<SearchLocalTransform>("Car"); var body = Go("Body", car.transform);
		var door = Go("Door", body.transform, V(1, 2, 3)); car.targetList = new[] { door.transform };
		// Paths are relative to the component's object, so the door two levels down is stored as
		// "Body/Door".
		Menu(car, "FreshPathList"); Assert.Equal(new[] { "Body/Door" }, car.childPathList);

		// Detaching the door (world position kept) means the stored path no longer finds it, so
		// the search below must rely on the rewrite rule.
		door.transform.SetParent(null, true); var newBody = Go("Body2", car.transform);
		var newDoor = Go("Door", newBody.transform); car.oldStrings.Add("Body"); car.newStrings.Add("Body2");
		// The rewrite of "Body" to "Body2" turns the stored path into "Body2/Door", which resolves
		// to the new door.
		Menu(car, "SearchLocal"); Assert.Same(newDoor.transform, car.targetList[0]);
		// newDoor was made at its parent's origin, so the (1,2,3) it now has was carried over from
		// the previous target.
		Assert.Equal("Body2/Door", car.childPathList[0]); Eq(V(1, 2, 3), newDoor.transform.localPosition);
	}

	[Fact]
	public void Tools_SelectorConditionsCull()
	{
		// Reset is called by hand to give the condition its starting state.
		var root = Go("root"); var cond = root.AddComponent<SelectorTextCondition>(); cond.Reset();
		var arial = new Font(); var other = new Font();
		Text T(string n, Font f, FontStyle s, float x) { var t = Go(n, root.transform, V(x, 0, 0)).AddComponent<Text>(); t.font = f; t.fontStyle = s; return t; }
		var t1 = T("a", arial, FontStyle.Bold, 1); var t2 = T("b", other, FontStyle.Bold, -1);
		var t3 = T("c", arial, FontStyle.Normal, 2); T("d", arial, FontStyle.Italic, 3); cond.expectFonts.Add(arial);
		// The test expects the condition to bring a ComponentSelector onto root. Only arial texts
		// pass the font filter, and italic texts are then excluded.
		cond.exceptFontsStyle.Add(FontStyle.Italic); var sel = root.GetComponent<ComponentSelector>(); sel.Select();
		// a (arial, bold) and c (arial, normal) remain. b fails the font filter and d is italic.
		Assert.Equal(new Component[] { t1, t3 }, sel.results);

		var tc = root.AddComponent<SelectorTransformCondition>(); tc.targetSelector = sel; tc.targetValue = 1; tc.flag = 1;
		// With flag 1 and target 1, t1 at x 1 is culled and t3 at x 2 stays, so this flag keeps
		// only local x strictly above the target.
		Menu(tc, "CullTranformLocalPositionX"); Assert.Equal(new Component[] { t3 }, sel.results);
	}

	[Fact]
	public void Tools_PrefabListSortsAndFinds()
	{
		var l = Make.Add<SceneObjectPrefabList>("list"); GameObject b = Go("b"), a = Go("a"), a2 = Go("a");
		l.prefabs = new List<GameObject> { b, null, a, a2 };
		// The null slot is dropped and names are sorted with duplicates kept, so three entries
		// remain.
		Menu(l, "SortPrefabList"); Assert.Equal(new[] { "a", "a", "b" }, l.prefabs.Select(p => p.name));
		// The two same-named entries at sorted indexes 0 and 1 are reported in the log, and
		// GetPrefab looks up an entry by name.
		Assert.True(Logged("index 0 and 1")); Assert.Same(b, l.GetPrefab("b"));
	}

	[Fact]
	public void Tools_ColourAndFraction()
	{
		var show = Make.Add<ColorShow>(); show.targetText = show.gameObject.AddComponent<Text>();
		show.targetText.color = Color.red; Host.Frame(); show.AddColorValueStringToText();
		show.targetText.color = Color.blue; Host.Frame(); show.AddColorValueStringToText();
		// Each call appends one line of 0 to 255 channel values, in RGBA order, separated by a
		// newline.
		Assert.Equal("255, 0, 0, 255\n0, 0, 255, 255", show.targetText.text);

		var data = Build<GetColorData>(d => d.nowColor = new Color(0.5f, 1, 0, 0.2f));
		// Red 0.5 becomes 127 because 0.5 × 255 = 127.5 is truncated, not rounded.
		Menu(data, "获取颜色"); Assert.Equal("127,255,0,255", data.colordata);

		var mod = Make.Add<ModNumbers>(); mod.numerator = 360; mod.denominator = 840;
		// 360/840 is reduced by their greatest common divisor 120 to 3/7.
		Host.Frame(); Assert.Equal((3, 7), (mod.resultNumerator, mod.resultDenominator));
	}

	[Fact]
	public void Tools_RendererAndLayerInit()
	{
		// The object stays inactive while its components are added and configured, so both act
		// only once it is activated.
		var go = Go("lamp"); go.SetActive(false); var r = go.AddComponent<MeshRenderer>();
		var init = go.AddComponent<MeshRendererInit>(); init.Reset(); init.initInAwake = false;
		var layer = go.AddComponent<SetGameObjectLayer>(); layer.targetlayerName = "Water";
		// Layer 4 is the engine's built-in Water layer. The child added before activation takes it
		// too, while the renderer is still on.
		var child = Go("c", go.transform); go.SetActive(true); Assert.Equal(4, child.layer); Assert.True(r.enabled);
		// With initInAwake off, the renderer is switched off only after a frame has run.
		Host.Frame(); Assert.False(r.enabled);
	}

	static BoxCollider Box(string name, Vector3 pos, Vector3 size) { var b = Go(name, null, pos).AddComponent<BoxCollider>(); b.size = size; return b; }

	[Fact]
	public void Tools_SetGroundStacks()
	{
		Box("ground", Vector3.zero, V(10, 1, 10));
		// The trigger sits between the boxes, and the expected heights below show it is not
		// treated as ground.
		Box("cloud", V(0, 1.8f, 0), Vector3.one).isTrigger = true; // triggers are no ground
		// The component is reached only by name from TransformAdjust's assembly; GetType returns
		// null when no such type exists.
		var type = typeof(TransformAdjust).Assembly.GetType("SetGroundPosition");
		var a = (MonoBehaviour)Box("a", V(0, 1.2f, 0), Vector3.one).gameObject.AddComponent(type);
		var b = (MonoBehaviour)Box("b", V(0, 1.5f, 0), Vector3.one).gameObject.AddComponent(type);
		type.GetField("groundLayer").SetValue(a, (LayerMask)1); type.GetField("groundLayer").SetValue(b, (LayerMask)1);
		type.GetField("checkGroudObject").SetValue(b, true);
		// Only b's menu runs, yet a is expected to move as well. a settles at 0.55 just above the
		// ground top at 0.5, and b at 1.1, above a.
		Menu(b, "SetTOGround"); Eq(V(0, 0.55f, 0), a.transform.position); Eq(V(0, 1.1f, 0), b.transform.position);
	}

	[Fact]
	public void Tools_Terrain()
	{
		var terrain = Make.Add<Terrain>(); var data = terrain.terrainData = new TerrainData();
		GameObject pine = Go("pine"), oak = Go("oak"), grass = Go("grass");
		data.treePrototypes = new[] { new TreePrototype { prefab = pine }, new TreePrototype { prefab = oak } };
		data.treeInstances = new[] { new TreeInstance { prototypeIndex = 1 }, new TreeInstance { prototypeIndex = 1 }, new TreeInstance { prototypeIndex = 0 } };
		data.detailPrototypes = new[] { new DetailPrototype { prototype = grass }, new DetailPrototype { prototype = grass } };
		var viewer = terrain.gameObject.AddComponent<TerrainDataViewer>(); viewer.Reset();
		// Prototype prefabs are listed in order.
		Menu(viewer, "FreshData"); Assert.Equal(new[] { pine, oak }, viewer.prefabs);
		// Instances use indexes 1, 1 and 0, and treeId holds each index once in ascending order.
		// Two detail prototypes sharing one object collapse to one entry.
		Assert.Equal(new[] { 0, 1 }, viewer.treeId); Assert.Equal(new[] { grass }, viewer.detailObject);

		var setter = Make.Add<TerrainPlaneSetter>(); setter.targetTerrain = terrain;
		setter.testTransform = Go("probe", null, V(1000, 300, 1000)).transform;
		Menu(setter, "FreshUnit"); Menu(setter, "SetToTestHeight");
		// The probe at world (1000,300,1000) writes 0.5 into height sample (512,512), so this
		// terrain maps 1000 world units to sample 512 and height 300 to 0.5.
		Assert.Equal(0.5f, data.GetHeights(512, 512, 1, 1)[0, 0]); setter.testTransform.position = V(500, 150, 500);
		setter.setterMode = TerrainPlaneSetter.TerrainSetterMode.OnlyDecreaseHeigh; Menu(setter, "SetToTestHeight");
		// The probe at (500,150,500) would write 0.25 at sample 256. The existing height there is
		// 0, so the decrease-only mode leaves it unchanged.
		Assert.Equal(0f, data.GetHeights(256, 256, 1, 1)[0, 0]); // 0.25 is no decrease
		setter.testXIndex = setter.testYIndex = 512;
		// Reading sample (512,512) back puts the probe at the same world point and height that
		// wrote it.
		Menu(setter, "SetToTestPosition"); Eq(V(1000, 300, 1000), setter.testTransform.position);
	}

	[Fact]
	public void Tools_CubemapBatchLevelCreator()
	{
		var mat = new Material(Shader.Find("Skybox"));
		var sky = Build<RenderSkyboxCubemap>(k => { k.renderCamera = k.gameObject.AddComponent<Camera>(); k.targetMaterials = new[] { mat, null }; k.targetProprotyNames = new[] { "_Cube" };
			k.cubemap = new Cubemap(64, TextureFormat.ARGB32, false); k.useRealtimeReflection = true; k.frameCountInterval = 0; });
		Host.Frame();
		// The 64 texel ARGB32 cubemap does not match the wanted format, so it is replaced by a new
		// 128 texel RGB24 one.
		Assert.Equal((TextureFormat.RGB24, 128), (sky.cubemap.format, sky.cubemap.width)); // another format is made anew
		// The null entry in targetMaterials sits beside the real one while the cube property is
		// expected on the real material.
		Assert.True(mat.HasProperty("_Cube"));

		Host.SetScenes("A", "B"); Host.LoadScene("A"); var batch = Make.Add<BatchScene>(); batch.dontDestoy = true;
		Go("tile", batch.transform).AddComponent<PrefabEvolution.EvolvePrefab>(); Host.Frame(); Menu(batch, "clear");
		// clear removes the EvolvePrefab components from the batch's children, and dontDestoy
		// keeps the batch alive through loading scene B.
		Assert.Null(batch.GetComponentInChildren<PrefabEvolution.EvolvePrefab>()); SceneManager.LoadScene("B");
		Host.Frame(); Assert.True(batch != null);

		var lc = Make.Add<LevelCreator>(); lc.startpoint = Go("start").transform;
		var missions = Enumerable.Range(0, 5).Select(i => Go("m" + i, null, V(i * 10, 0, 0))).ToList();
		var finals = Enumerable.Range(0, 3).Select(i => Go("f" + i)).ToList();
		lc.missionlist = missions.ToList(); lc.finallist = finals.ToList(); Menu(lc, "CreatLevel");
		// Exactly one mission is expected to be destroyed; Single throws otherwise. The start
		// point moves to that mission's x, raised to y 2.5.
		var gone = missions.Single(m => m == null); Eq(V(missions.IndexOf(gone) * 10, 2.5f, 0), lc.startpoint.position);
		// Of the three finals exactly one survives, and no exception was raised while building the
		// level.
		Assert.Single(finals, f => f != null); Assert.Empty(Host.exceptions);
	}

	// demos and debug screens

	static T Build<T>(Action<T> set, string name = null) where T : Component
	{
		// Components added to an inactive object wait until activation before they wake, so set
		// can fill their fields beforehand and the component starts with them.
		var go = new GameObject(name ?? typeof(T).Name); go.SetActive(false); var c = go.AddComponent<T>(); set(c);
		go.SetActive(true);
		return c;
	}

	/// The ad service prefabs the game ships in Resources, and a first run's service state.
	static void SdkPrefabs()
	{
		const BindingFlags S = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
		// The static first-run flags are set back by reflection, since they would otherwise carry
		// one test's service state into the next.
		typeof(SDKManager).GetField("firstInit", S).SetValue(null, true);
		typeof(IronSourceAdsManagers).GetField("firstInit", S).SetValue(null, true);
		typeof(SDKBannerAdComponent).GetField("hasInitAdmob", S).SetValue(null, false);
		// Each object is registered under its own name as a resource path, so code that loads
		// these prefabs by path finds them.
		GameObject P(string path) { var g = new GameObject(path); Host.RegisterResource(path, g); return g; }
		var ads = P("IronSourceAdsManagers").AddComponent<IronSourceAdsManagers>();
		ads.ironSourceEventsPrefab = P("IronSourceEventsPrefab").AddComponent<IronSourceEvents>();
		var sdk = P("SDKManager").AddComponent<SDKManager>();
		sdk.publisherInfos = sdk.gameObject.AddComponent<PublisherInfos>();
		sdk.appInfos = sdk.gameObject.AddComponent<AppInfos>();
	}

	[Fact]
	public void Demos_SDKDemoScene()
	{
		SdkPrefabs(); Host.SetScenes("Cover", "Game"); Host.LoadScene("Game"); SDKDemoScene.count = 1;
		var field = Make.Add<InputField>(); var scale = Make.Add<Text>();
		var demo = Build<SDKDemoScene>(d => { d.gameScenName = "Game"; d.coverSceneName = "Cover"; d.levelIndexInputField = field; d.timeScaleText = scale; });
		// The ad log line appears as soon as the demo is activated, before any frame. After one
		// frame the field shows the static count of 1.
		Assert.True(Logged("ad type :InterstitialAd,")); Host.Frame(); Assert.Equal("1", field.text);
		// Text that is not a number sets the count to 0.
		field.text = "x"; demo.LevelIndexChange(); Assert.Equal(0, SDKDemoScene.count);
		demo.ShowAd(); Assert.True(Logged("ad type :FullScreenInterstitialHouseAd"));
		// The freeze sets time scale 0, which the text shows after a frame.
		demo.SetTimeScaleFreeze(); Host.Frame(); Assert.Equal("0", scale.text); demo.LoadCoverScene();
		Host.Frame(); Assert.Equal("Cover", SceneManager.GetActiveScene().name); demo.QuitGame(); Assert.True(Host.quit);
	}

	static RectTransform Rect(string name, Transform parent) { var r = (RectTransform)new GameObject(name, typeof(RectTransform)).transform; r.SetParent(parent, false); return r; }

	static DropDownItem DropDown()
	{
		DropDownItemElement Row(string n, Transform p)
		{
			var e = Rect(n, p).gameObject.AddComponent<DropDownItemElement>();
			// elementText is private, so the label is put in by reflection.
			typeof(DropDownItemElement).GetField("elementText", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(e, Make.Add<Text>(n + " label", e.transform));
			return e;
		}
		// Each drop-down gets a selected-value row, a mask, a menu root holding a row prefab, and
		// a fold arrow.
		var dd = Rect("dd", null).gameObject.AddComponent<DropDownItem>(); dd.selectValue = Row("select", dd.transform);
		dd.menuBgMask = Rect("mask", dd.transform); dd.itemButtonRoot = Rect("menu", dd.transform);
		dd.itemPrefab = Row("row", dd.itemButtonRoot); dd.foldArrowFlag = Rect("arrow", dd.transform);
		return dd;
	}

	[Fact]
	public void Demos_SDKBannarTest()
	{
		SdkPrefabs(); var banner = Make.Add<SDKBannerAdComponent>();
		DropDownItem size = DropDown(), pos = DropDown(), opt = DropDown();
		Build<SDKBannarTest>(t => { t.admobBannerLoader = banner; t.bannerSizeTypeItemList = new[] { size }; t.positionTypeItemList = new[] { pos }; t.bannerPromotOptionTypeItemList = new[] { opt }; });
		// After a frame the size list holds both banner sizes, in the order shown.
		Host.Frame(); Assert.Equal(new[] { "Banner", "BigBanner" }, size.itemList);
		size.Value = "BigBanner"; pos.Value = "TOP"; opt.Value = "ForcePromotBanner";
		Assert.Equal(PromotBannerType.BigBanner, banner.ShowOption.Size);
		Assert.Equal(IronSourceBannerPosition.TOP, banner.ShowOption.Position);
		// Setting each drop-down's Value is expected to reach the banner's show option and
		// promotion setting straight away, with no frame in between.
		Assert.Equal(SDKBannerAdComponent.PromotBannerOption.ForcePromotBanner, banner.promotBannerOption);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Demos_MediaPlayer()
	{
		var dir = LogApplicationPath.CachesDir;
		// The caches directory is cleared first so only the one clip exists. Its upper-case .MP4
		// extension is part of the case.
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
		Directory.CreateDirectory(dir); File.WriteAllText(dir + "/clip.MP4", "");
		var buttons = Enumerable.Range(0, 2).Select(i => Make.Add<Button>("b" + i)).ToList();
		foreach (var b in buttons) Make.Add<Text>("label", b.transform);
		var media = Make.Add<VideoPlayer>(); var player = Make.Add<PromotVideoPlayer>(); player.videoPlayer = media;
		Text info = Make.Add<Text>(); Toggle mute = Make.Add<Toggle>();
		var demo = Build<MedaiPlayerTestDemo>(d => { d.buttons = buttons; d.scrMedia = media; d.videoPlayer = player; d.folderInputField = Make.Add<InputField>(); d.videoFileInputField = Make.Add<InputField>(); d.infoText = info; d.videoSoundMute = mute; });
		Host.Frame();
		// One file and two buttons: the first shows the file name and the spare button shows
		// "Null".
		Assert.Equal(new[] { "clip.MP4", "Null" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
		// Clicking "Null" first and then the file leaves the player's url on the file's full path.
		Make.Click(buttons[1]); Make.Click(buttons[0]); Assert.Equal(dir + "/clip.MP4", media.url);
		Make.Click(mute); Assert.Equal(" -> mute :True", info.text); demo.NextSpeed(); demo.NextSpeed(); demo.NextSpeed();
		// Three NextSpeed calls are expected to end at playback speed 0.5.
		Assert.Equal(0.5f, media.playbackSpeed); Directory.Delete(dir, true);
	}

	[Fact]
	public void Demos_RuntimeBuilder()
	{
		var go = Go("builder"); var b = go.AddComponent<uteRuntimeBuilder>();
		b.categories.Add(new uteRuntimeBuilder.Category { name = "Street" });
		b.categories[0].allTiles.Add(new uteRuntimeBuilder.Tile { name = "road", mainObject = Go("road") });
		// The mouse position is set before the first frame so the builder has a screen point to
		// use.
		go.AddComponent<BuildingRuntimeExample>(); Input.mousePosition = V(500, 300, 0); Host.Frame();
		GUI.pressedButton = "ITEMS"; Host.Frame(); GUI.pressedButton = "BUY"; Host.Frame();
		// Key presses one key, runs a frame, releases it and runs another, so each key counts as a
		// single press.
		void Key(KeyCode k) { Host.PressKey(k); Host.Frame(); Host.ReleaseKey(k); Host.Frame(); }
		Key(KeyCode.P); Key(KeyCode.F); Assert.Equal(1, go.transform.childCount);
		// The placed tile is rotated 90 degrees about y, and H is expected to add 100 more
		// children.
		Eq(V(0, 90, 0), go.transform.GetChild(0).eulerAngles); Key(KeyCode.H); Assert.Equal(101, go.transform.childCount);
		Key(KeyCode.Alpha3); Assert.Equal(uteRuntimeBuilder.BuildMode.Mass, b.buildMode);
		GUI.pressedButton = "Normal Build"; Host.Frame(); Assert.Equal(uteRuntimeBuilder.BuildMode.Normal, b.buildMode);
		Host.PressKey(KeyCode.LeftAlt); Host.Frame(); // camera action: no building
		// Holding LeftAlt is treated as a camera action, so mouse input for building is switched
		// off.
		Assert.False(b.mouseInputForBuild); Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Demos_SplineMoveKeys()
	{
		// Each path has two waypoints 10 apart on x.
		Transform Path(string n) { var p = Go(n).transform; Go("w0", p); Go("w1", p, V(10, 0, 0)); return p; }
		var cam = Go("cam"); var move = cam.AddComponent<SWS.splineMove>(); move.pathContainer = Path("camPath");
		// Half a second without input leaves the camera at the first waypoint.
		cam.AddComponent<CameraInputDemo>(); Host.Run(0.5f); Eq(Vector3.zero, cam.transform.position);
		// One second of UpArrow brings the camera halfway along the 10 unit path, to within 0.2.
		Host.PressKey(KeyCode.UpArrow); Host.Run(1f); Eq(V(5, 0, 0), cam.transform.position, 0.2f);

		var car = Go("car"); car.AddComponent<Animator>();
		car.AddComponent<SWS.splineMove>().pathContainer = Path("carPath"); var p = car.AddComponent<PathInputDemo>();
		// Progress is compared to one decimal place.
		Host.Frame(); Host.PressKey(KeyCode.RightArrow); Host.Run(1f); Assert.Equal(1f, p.progress, 1);
		Eq(V(5, 0, 0), car.transform.position, 0.2f); Host.ReleaseKey(KeyCode.RightArrow); Host.PressKey(KeyCode.LeftArrow);
		// Two seconds of LeftArrow bring progress back to 0 and hold the car at the path start.
		Host.Run(2f); Assert.Equal(0f, p.progress); Eq(Vector3.zero, car.transform.position);
	}

	[Fact]
	public void Demos_EasyTouch()
	{
		var ui = Make.Add<MultiCameraUI>(); ui.cam2 = Make.Add<Camera>("cam2");
		ui.AddCamera2(true); Assert.Contains(ui.cam2, EasyTouch.touchCameras);
		ui.AddCamera2(false); Assert.DoesNotContain(ui.cam2, EasyTouch.touchCameras);
		var layers = Make.Add<MultiLayerUI>(); EasyTouch.Set3DPickableLayer(1);
		// Enabling layer 8 adds bit 256 to the existing mask 1, giving 257.
		layers.Layer1(true); Assert.Equal(1 | 1 << 8, EasyTouch.Get3DPickableLayer().value);
		// Disabling it clears only bit 8 and leaves the starting bit 1.
		layers.Layer1(false); Assert.Equal(1, EasyTouch.Get3DPickableLayer().value);

		var select = Make.Add<CubeSelect>();
		Renderer Cube() { var r = Go("Cube").AddComponent<MeshRenderer>(); r.sharedMaterial = new Material(Shader.Find("Standard")); return r; }
		Renderer c1 = Cube(), c2 = Cube(); Host.Frame();
		EasyTouch.RaiseSimpleTap(new Gesture { pickedObject = c1.gameObject }); Assert.Equal(Color.red, c1.material.color);
		EasyTouch.RaiseSimpleTap(new Gesture { pickedObject = c2.gameObject }); Assert.Equal(Color.red, c2.material.color);
		// Tapping c2 turns c2 red and puts c1 back to the (60,143,201) colour, so only one cube is
		// red at a time.
		Assert.Equal(new Color(60 / 255f, 143 / 255f, 201 / 255f, 1), c1.material.color); Object.DestroyImmediate(select);
	}

	[Fact]
	public void Demos_TrafficNavigation()
	{
		var demo = Build<TrafficNavigationDemo>(d => { d.source = Go("car").transform; d.target = Go("target", null, V(50, 0, 0)).transform; d.option = NavigationOption.World; });
		// The navigation path is still null at 4.9 s and exists at 5.1 s, so the first route is
		// built between those times.
		Host.Run(4.9f); Assert.Null(demo.navigationPath); Host.Run(0.2f); Assert.NotNull(demo.navigationPath);
		Assert.Contains(demo.navigationPath, TrafficNavigation.GetInstance().targetNavigationList);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Demos_SmallScreens()
	{
		Host.SetScenes("Menu", "Example"); Host.LoadScene("Menu");
		// The camera is pitched 60 degrees down, so the move must use its flattened forward.
		var cam = Make.Add<Camera>("cam"); cam.tag = "MainCamera"; cam.transform.eulerAngles = V(60, 0, 0);
		var person = Make.Add<ThidPersonExampleController>();
		// The virtual Vertical axis is held at 1 for one second.
		CnControls.CnInputManager.RegisterVirtualAxis(new CnControls.VirtualAxis("Vertical") { Value = 1 }); Host.Run(1f);
		Assert.Equal(10f, person.transform.position.z, 1); // stick up: away from the camera, MovementSpeed units a second
		Eq(Vector3.forward, person.transform.forward);

		var snow = Build<Snow>(x => { x.Blizzard = Go("b"); x.FastSnow = Go("f"); x.FluffySnow = Go("s"); }); Host.Frame();
		GUI.pressedButton = "FastSnow"; Host.Frame();
		// The FastSnow button activates only the fast snow and deactivates the other two.
		Assert.True(snow.FastSnow.activeSelf && !snow.Blizzard.activeSelf && !snow.FluffySnow.activeSelf);
		GUI.pressedButton = "Close"; Host.Frame(); Assert.False(snow.FastSnow.activeSelf);

		var rb = Make.Add<Rigidbody>("car"); rb.gameObject.AddComponent<RCCCarControllerV2>().speed = 42;
		var infos = rb.gameObject.AddComponent<RigidbodyInfos>(); infos.Reset(); rb.velocity = V(0, 0, 10); Host.Frame();
		// tempSpeed 36 is the 10 units a second velocity times 3.6. The controller's speed 42 and
		// its max 220 are read as they are.
		Assert.Equal((42f, 220f, 36f), (infos.controlv2Speed, infos.controlv2MaxSpeed, infos.tempSpeed));

		var fps = Build<ShowTestInfo>(f => f.info = Make.Add<Text>());
		// After 0.6 s the text holds the host's frame rate, between 60 and 64.
		Host.Run(0.6f); Assert.Matches("^6[0-4] FPS$", fps.info.text);

		Make.Add<MobileScreenshot.MobileScreenshotDemo>();
		// Escape pressed and released before the frame still counts, and the demo quits.
		Host.PressKey(KeyCode.Escape); Host.ReleaseKey(KeyCode.Escape); Host.Frame(); Assert.True(Host.quit);

		Make.Add<LoadExamples>().LoadExample("Example");
		Host.Frame(); Assert.Equal("Example", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void Demos_LogApplicationPath()
	{
		var log = Build<LogApplicationPath>(l => { l.infoText = Make.Add<InputField>(); }); log.LogApplicationPathInfo();
		// The info text holds a padded "Caculate CachesDir:" line with the caches path.
		Assert.Contains(" Caculate CachesDir:             " + LogApplicationPath.CachesDir, log.infoText.text);
		// Opening the cache folder passes the caches path straight to the URL opener.
		log.OpenCacheFolder(); Assert.Equal(new[] { LogApplicationPath.CachesDir }, Host.openedURLs);
		Directory.CreateDirectory(Application.streamingAssetsPath);
		File.WriteAllText(Application.streamingAssetsPath + "/promo.json", "{}");
		log.ItemPaths = new List<string> { "missing.json", "promo.json" }; log.TryToCacheItem();
		// Six frames give the load time to finish. The missing file reports an open error in the
		// info text.
		Host.Frame(6); Assert.Contains("www.error:     Cannot open file", log.infoText.text);
		// The existing file is copied into the caches directory unchanged.
		Assert.Equal("{}", File.ReadAllText(LogApplicationPath.CachesDir + "/promo.json"));
		Directory.Delete(Application.streamingAssetsPath, true); Directory.Delete(LogApplicationPath.CachesDir, true);
	}

	[Fact]
	public void Demos_ScrollableText()
	{
		var text = Make.Add<Text>(); text.fontSize = 10; text.rectTransform.sizeDelta = new Vector2(100, 40);
		var scroll = Build<ScrollableText>(s => { s.textCompoment = text; s.pageCount = 2; });
		// A 100 wide box at font size 10 fits 10 characters a line. The test expects a line limit
		// of 2 with pageCount 2.
		Host.Frame(); Assert.Equal((10, 2), (scroll.widthCharLimit, scroll.heightLineCountLimit));
		scroll.Append("abcdefghijklmno  \n\nxyz", Color.red);
		// Lines wrap at 10 characters, the rest "klmno" is shown with four leading spaces, the
		// empty line is dropped, and each line starts with a newline and is wrapped in a colour
		// tag.
		Assert.Equal("\n<color=#FF0000FF>abcdefghij</color>\n<color=#FF0000FF>    klmno</color>\n<color=#FF0000FF>xyz</color>", text.text);
		// Three lines of size 10 make the text 30 high.
		Assert.Equal(30, text.rectTransform.rect.height); scroll.ClearMessage();
		// Clearing empties the text and sets the height to 20.
		Assert.Equal(("", 20f), (text.text, text.rectTransform.rect.height));
	}

	// ambient effects

	[Fact]
	public void Ambient_WeatherAndLights()
	{
		var weather = Build<WeatherCtrl>(w => { w.sky = new Material(Shader.Find("Skybox")); w.snow1 = Go("s1"); w.snow2 = Go("s2"); w.snow1.SetActive(false); w.snow2.SetActive(false); });
		// Small snow shows the first effect only.
		weather.SetSmallSnow(); Assert.True(weather.snow1.activeSelf && !weather.snow2.activeSelf);
		weather.SetBigSnow(); Assert.True(weather.snow2.activeSelf);
		// Going back from big to small snow also hides the second effect.
		weather.SetSmallSnow(); Assert.True(weather.snow1.activeSelf && !weather.snow2.activeSelf);
		// The normal setting hides both.
		weather.SetNormal(); Assert.True(!weather.snow1.activeSelf && !weather.snow2.activeSelf);

		var root = Go("lights");
		var lamps = Enumerable.Range(0, 4).Select(i => { var l = Go("l" + i, root.transform).AddComponent<FlashLight>(); l.onItem = Go("on", l.transform); l.offItem = Go("off", l.transform); return l; }).ToArray();
		var flash = Build<FlashLightControl>(f => f.lightsParent = root.transform); Menu(flash, "GetItems"); Host.Frame();
		// After GetItems and one frame the lamps alternate, starting off.
		Assert.Equal(new[] { false, true, false, true }, lamps.Select(l => l.isOn));
		// After 2.05 s the pattern has flipped once.
		Host.Run(2.05f); Assert.Equal(new[] { true, false, true, false }, lamps.Select(l => l.isOn));
		flash.lightState = FlashLightControl.LightState.RuningHorseLamp; flash.horseLampCount = 2;
		flash.ChangeState(); // index 3: the run wraps to the first
		// Starting at index 3 with a run of 2 lights lamps 3 and 0.
		Assert.Equal(new[] { true, false, false, true }, lamps.Select(l => l.isOn));

		// The projector is switched off after the first frame until the object becomes visible.
		var cull = Build<LampCull>(c => c.light = Make.Add<Projector>()); Host.Frame(); Assert.False(cull.light.enabled);
		Host.Send(cull.gameObject, "OnBecameVisible"); Assert.True(cull.light.enabled);
	}

	[Fact]
	public void Ambient_NpcsNearTheCamera()
	{
		var cam = Make.Add<Camera>("cam"); cam.tag = "MainCamera"; var manager = Make.Add<EnvirenmentNpcManager>();
		EnvirenmentNpcItems Npc(string n, float x) { var i = Go(n, null, V(x, 50, 0)).AddComponent<EnvirenmentNpcItems>(); i.items.Add(Go("body", i.transform)); return i; }
		EnvirenmentNpcItems near = Npc("near", 50), far = Npc("far", 150);
		// Two frames register both NPCs in creation order.
		Host.Frame(2); Assert.Equal(new[] { near, far }, manager.npcItemsList);
		// With the camera at the origin, near is about 70.7 away and active, and far about 158
		// away and inactive, so the cutoff lies between these distances.
		Assert.True(near.items[0].activeSelf && !far.items[0].activeSelf);
		cam.transform.position = V(120, 0, 0);
		// With the camera at x 120, far is about 58.3 away and turns active.
		Object.Destroy(near.gameObject); Host.Frame(2); Assert.True(far.items[0].activeSelf);
		// The destroyed near NPC is dropped from the list.
		Assert.Equal(new[] { far }, manager.npcItemsList);
	}

	[Fact]
	public void Ambient_Dancer()
	{
		var dancer = Build<DancePeople>(d => d.gameObject.AddComponent<Animator>(), "dancer");
		var animator = dancer.GetComponent<Animator>();
		// The dance state starts after the first frame.
		Host.Frame(); Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("dance"));
		Box("floor", V(0, -0.5f, 0), V(10, 1, 10)); dancer.transform.position = V(-3, 2, -5);
		dancer.WalkToTarget(new[] { Go("p0").transform, Go("p1", null, V(0, 0, 2)).transform });
		// WalkToTarget places the dancer on the first point straight away, at the floor top of y
		// 0.
		Eq(Vector3.zero, dancer.transform.position); // onto the first point, dropped to the floor
		Host.Run(1f); Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("UphillWalk"));
		Assert.True(dancer.transform.position.y > 0.3f);
		// By 2.5 s the walk has ended: the flag is cleared and the dancer is deactivated.
		Host.Run(1.5f); Assert.False(dancer.gameObject.activeSelf || dancer.walkToTarget);
	}

	[Fact]
	public void Ambient_RandomPicks()
	{
		Host.SetScenes("Garage"); Host.LoadScene("Garage");
		var skin = Go("Tree").AddComponent<ItemSkin>();
		skin.skinList = new[] { new ItemSkinMember { density = 1, skinList = new[] { Go("pine") } }, new ItemSkinMember { density = 1, skinList = new[] { Go("palm") } } };
		// The skin prefab is registered under "Skin/" plus the object's name, which is where the
		// spot is expected to look it up.
		Host.RegisterResource("Skin/Tree", skin.gameObject); var parent = Go("street");
		var spot = Go("spot", parent.transform, V(4, 0, 0)).AddComponent<ItemSkin>(); SceneChanger.index = 1;
		// After two frames the spot is destroyed and replaced under its parent by a clone of the
		// palm entry, with SceneChanger.index at 1.
		Host.Frame(2); Assert.True(spot == null); Assert.Equal("palm(Clone)", parent.transform.GetChild(0).name);

		Material[] mats = { new Material(Shader.Find("a")), new Material(Shader.Find("b")), new Material(Shader.Find("c")) };
		var extra = Make.Add<MeshRenderer>();
		var rm = Build<RandomMaterial>(r => { r.colorfulMaterial = mats; r.meshRenderer = r.gameObject.AddComponent<MeshRenderer>(); r.additionRenderer.Add(extra); });
		// The extra renderer gets the material at the component's current id.
		Host.Frame(); Assert.Same(mats[rm.id], extra.sharedMaterial); rm.id = 2;
		// NextColorMaterial from id 2, the last of three, wraps to material 0.
		Menu(rm, "NextColorMaterial"); Assert.Same(mats[0], extra.sharedMaterial);

		var hand = Make.Add<RandomObjectInHand>(); hand.inHandObjects = new[] { Go("cup"), Go("phone") }; hand.pesent = 100;
		// With pesent 100 exactly one of the objects is active after the change.
		Menu(hand, "ChangeObject"); Assert.Equal(1, hand.inHandObjects.Count(o => o.activeSelf));
		hand.inHandObjects = new GameObject[] { null }; // an empty slot is skipped
		Menu(hand, "ChangeObject"); Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Ambient_Wind()
	{
		var ship = Make.Add<DW_BoatController>("ship"); var body = ship.gameObject.AddComponent<Rigidbody>();
		var rule = Go("rule"); rule.SetActive(false);
		// The rule object stays inactive, so its components are added without waking, and its
		// camera list gives the current vehicle view 1.
		var cams = rule.AddComponent<CarParkGameRule>().cameraList = rule.AddComponent<VehicleTypeCameraList>();
		cams.dataList.Add(new VehicleTypeCameraData { isCurrentVehicle = true, currentViewIndex = 1 });
		var trail = Make.Add<TrailRenderer>(); var wind = Build<WindControl>(w => { w.ship = ship; w.targetRigidBody = body; w.speedRange = new Vector2(2, 10); w.rateRangeLimit = new Vector2(5, 45); w.windParticleSystem = new[] { Make.Add<ParticleSystem>() }; w.trailRenders.Add(trail); w.targetPositions = new List<Vector3> { Vector3.zero, Vector3.up }; });
		ship.canControl = false; Host.Frame();
		wind.gameRule = rule.GetComponent<CarParkGameRule>(); // the scene's rule (not woken here)
		ship.canControl = true; body.velocity = V(6, 0, 0);
		// Speed 6 is halfway through the (2,10) range, so the rate is 5 + 0.5 × (45 − 5) = 25. The
		// trail is also on.
		Host.Frame(); Assert.True(wind.windParticleSystem[0].emissionRate == 25f && trail.enabled);
		// The particle system sits at targetPositions[1], the entry for current view index 1.
		// Speed √3 ≈ 1.73 is then set below the range start of 2.
		Eq(Vector3.up, wind.windParticleSystem[0].transform.localPosition); body.velocity = Vector3.one;
		// Below the speed range, emission drops to 0 and the trail turns off.
		Host.Frame(); Assert.False(wind.windParticleSystem[0].emissionRate > 0 || trail.enabled);
		cams.dataList[0].isCurrentVehicle = false; // no current vehicle: index -1
		Host.Frame(); Assert.Empty(Host.exceptions);

		// The 1000 s intervals keep the timed toggles from firing, so only the refresh menu picks
		// trails here.
		var lines = Build<WindLineControl>(l => { l.ship = ship; l.speedRange = new Vector2(1, 0); l.minEnableCount = 1; l.enableInterval = l.disableInterval = l.enableIntervalLeft = l.disableIntervalLeft = 1000; });
		var trails = new[] { Go("a", lines.transform), Go("b", lines.transform) }.Select(g => g.AddComponent<TrailRenderer>()).ToArray();
		ship.MovementSpeed = 5; var picked = new HashSet<TrailRenderer>();
		for (int i = 0; i < 30; i++)
		{
			foreach (var t in trails) t.enabled = false;
			Menu(lines, "FreshTrailRenderDisableList");
			Host.Frame();
			picked.UnionWith(lines.enableTrailRenders);
		}
		// Over 30 refreshes each trail was picked at least once.
		Assert.Equal(2, picked.Count);
		// At speed 0 every trail is off after a frame.
		ship.MovementSpeed = 0; Host.Frame(); Assert.False(trails.Any(t => t.enabled));
	}

	[Fact]
	public void Ambient_Tweens()
	{
		var door = Build<ColorDoor>(d => d.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("s")));
		var light = Build<LightChange>(l => l.gameObject.AddComponent<Light>()); var mat = new Material(Shader.Find("uv"));
		var uv = Build<MaterialOffsetMoving>(m => { m.targetMaterial = mat; m.nowUvSpeed = new Vector2(0.5f, 0); });
		// At 0.6 s the door colour is half green.
		Host.Run(0.6f); Eq(Color.green * 0.5f, door.GetComponent<Renderer>().material.color);
		// At 0.9 s it is half yellow.
		Host.Run(0.3f); Eq(Color.yellow * 0.5f, door.GetComponent<Renderer>().material.color);
		Host.Run(0.1f); Eq(Color.green, light.GetComponent<Light>().color);
		// The light is green at 1.0 s and blue at 1.5 s.
		Host.Run(0.5f); Eq(Color.blue, light.GetComponent<Light>().color);
		Assert.Equal(0.75f, mat.mainTextureOffset.x, 2); // 1.5 s at 0.5, wrapped
		Object.Destroy(uv);
		Host.Frame(); Assert.Equal(Vector2.zero, mat.mainTextureOffset); // the shared material is put back

		var rot = Build<UIRotateAnimation>(r => { r.rotateList = new List<Vector3> { V(0, 0, 90), Vector3.zero }; r.timeList = new List<float> { 0.5f, 0.5f }; r.loopTimes = 1; r.duraTime = 1; });
		// At 0.52 s the first 90 degree step is done, within 4. After a further 1.2 s the single
		// loop is back at zero.
		Host.Run(0.52f); Eq(V(0, 0, 90), rot.transform.eulerAngles, 4); Host.Run(1.2f);
		Eq(Vector3.zero, rot.transform.eulerAngles);

		var unlock = Build<UnlockAnimate>(u => u.list = new[] { Go("a").transform, Go("b").transform });
		Host.Frame(); unlock.shake(); Host.Frame();
		// The second item starts shrinking on the frame after the shake while the first is still
		// at scale 1.
		Assert.True(unlock.list[1].localScale.x < 1 && unlock.list[0].localScale.x == 1); // the second first
		// By 0.7 s the first item is back at scale 1.
		Host.Run(0.7f); Eq(Vector3.one, unlock.list[0].localScale);

		var radio = Make.Add<CarInsideRadio>(); radio.bars = new[] { Make.Add<Image>("bar").rectTransform };
		Menu(radio, "Play"); Host.Run(2f); Menu(radio, "Stop"); Host.Run(0.6f);
		// 0.6 s after stopping, the bar rests at width 15 and height 0.
		Assert.Equal(new Vector2(15, 0), radio.bars[0].sizeDelta);

		var text = Build<ChangeText>(c => { c.strs = new[] { "a", "b" }; c.changetime = 1; c.gameObject.AddComponent<Text>(); });
		Host.Frame(); var first = text.GetComponent<Text>().text;
		// With a change time of 1 s, the text differs after 1.1 s.
		Host.Run(1.1f); Assert.NotEqual(first, text.GetComponent<Text>().text);

		var mover = Build<PlayTargetAnim>(m => m.targetTransform = Go("to", null, V(4, 0, 0)).transform); bool done = false;
		// The mover reaches the target's exact position and calls the callback within 2.1 s.
		mover.PlayAnim(() => done = true); Host.Run(2.1f); Assert.True(done && mover.transform.position == V(4, 0, 0));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Ambient_Lifetime()
	{
		Host.SetScenes("A", "B"); Host.LoadScene("A"); Go("CityForRobin"); CityScene.hasLoadCity = false;
		var city = Build<CityScene>(c => c.dontDestoy = true); var keep = Make.Add<DontDestroyOnLoad>();
		var keep2 = Make.Add<Dontde>(); KeepGoogleAnalyticsSingle.count = 0;
		KeepGoogleAnalyticsSingle ga1 = Make.Add<KeepGoogleAnalyticsSingle>("GA"), ga2 = Make.Add<KeepGoogleAnalyticsSingle>("GA");
		// The first same-named keeper is destroyed and the second, counted from 0, is renamed
		// "GA_2".
		Host.Frame(); Assert.True(CityScene.hasLoadCity); Assert.True(ga1 == null); Assert.Equal("GA_2", ga2.name);
		// Loading scene B keeps the city and both persistence components.
		SceneManager.LoadScene("B"); Host.Frame(); Assert.True(city != null && keep != null && keep2 != null);
		// The "fgfgd" menu removes every object named Tree.
		Go("Tree"); Go("Tree"); Menu(keep2, "fgfgd"); Assert.Null(GameObject.Find("Tree"));

		var parent = Go("parent"); var prefab = Go("lamp"); Host.RegisterResource("lamp", prefab);
		var spot = Go("spot", parent.transform, V(1, 2, 3)); spot.SetActive(false);
		// The spot is replaced by the prefab once it is activated and a frame runs.
		spot.AddComponent<Replace>().replaceObj = prefab; spot.SetActive(true); Host.Frame(); Assert.True(spot == null);
		// The replacement takes the spot's place under the same parent at (1,2,3).
		Eq(V(1, 2, 3), parent.transform.GetChild(0).position);

		bool started = false;
		var set = Build<GameObjectSet>(g => { g.startEvents = new UnityEngine.Events.UnityEvent(); g.startEvents.AddListener(() => started = true); });
		// The start events fire after the first frame, and Destroy(0.5) removes the object by 0.6
		// s.
		Host.Frame(); Assert.True(started); set.Destroy(0.5f); Host.Run(0.6f);
		Assert.True(set == null); TimeManager.scale = 0.5f; Make.Add<GameObjectSet>().DestroyRecovyTime();
		// DestroyRecovyTime puts TimeManager.scale back to 1 from 0.5.
		Assert.Equal(1f, TimeManager.scale);

		var toggle = Make.Add<ToggleBehaviourByTrigger>(); toggle.UIElement = Make.Add<Text>();
		Host.Send(toggle.gameObject, "OnTriggerEnter"); Assert.False(toggle.UIElement.enabled);
		// Each trigger enter flips the element's enabled flag.
		Host.Send(toggle.gameObject, "OnTriggerEnter"); Assert.True(toggle.UIElement.enabled);

		int runs = 0;
		AppVersionAction.VersionAction A(string code, Action a) => new AppVersionAction.VersionAction("1.0", code, a);
		var actions = new List<AppVersionAction.VersionAction> { A("1", () => runs++), A("2", () => throw new Exception("x")) };
		// The thrown exception does not leave CheckAndInvoke, and the second call runs nothing
		// again.
		AppVersionAction.VersionAction.CheckAndInvoke(actions); AppVersionAction.VersionAction.CheckAndInvoke(actions);
		Assert.Equal(1, runs);
		// Each action is stored under its version and code, and the failed one is still marked as
		// done with 1.
		Assert.Equal(1, PlayerPrefs.GetInt("VersionAction (1.0:2)")); // a failed one is not retried
	}

	// the last small scripts

	[Fact]
	public void Last_LerpAndLoggers()
	{
		var lerp = Make.Add<TestMathlerp>(); lerp.targetValue = 10; lerp.changeTime = 1;
		// After one second the value is within 0.1 of 10, and reset puts it back to 0.
		Host.Run(1f); Assert.InRange(lerp.value, 9.9f, 10f); Menu(lerp, "reset"); Assert.Equal(0f, lerp.value);

		var trigger = Make.Add<TriggerEnterLogger>(); Host.Send(trigger.gameObject, "OnTriggerEnter", Make.Add<BoxCollider>());
		Assert.True(Logged("hhhhhh"));
		var drag = Make.Add<OnDraged>();
		ExecuteEvents.Execute(drag.gameObject, new PointerEventData(EventSystem.current) { dragging = true }, ExecuteEvents.dragHandler);
		// A drag event with dragging true logs its flag.
		Assert.True(Logged("Error: True"));
	}
}
