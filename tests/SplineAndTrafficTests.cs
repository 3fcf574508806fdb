/*
 * Builds scenes in code and checks the spline mesh makers, the spline connector and segment
 * manager, the NPC and AI cars, the sat-nav and the tile road generator against exact coordinates.
 * The constructor calls Make.Fresh() and names layers 8, 9 and 12, which the car, barrier and
 * ground helpers use; Dispose copies the saved layer names back. Small builders lay out linear
 * splines and crossings at known positions, so expected vertices, uvs, spawn points and route
 * points can be worked out by hand. Time-dependent behaviour is driven through Host.Frame,
 * Host.Run and Host.Send, and several tests end by checking that Host.exceptions is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityHost;
using Xunit;

/// The spline mesh tools, traffic cars, the sat-nav and the road generator, on splines and crossings
/// built as a scene would hold them.
public class SplineAndTrafficTests : IDisposable
{
	/// <summary>
	/// Snapshot of the global layer-name table. Field initialisers run before the constructor body,
	/// so this copy is taken before the constructor overwrites entries 8, 9 and 12.
	/// </summary>
	readonly string[] layers = (string[])LayerMask.layerNames.Clone();

	/// <summary>
	/// xUnit creates a new instance for each test, so this runs before every test. The indices set
	/// here match npc.layer = 8, barrierLayer 1 &lt;&lt; 9 and groundLayer 1 &lt;&lt; 12 further
	/// down.
	/// </summary>
	public SplineAndTrafficTests()
	{
		Make.Fresh();
		LayerMask.layerNames[8] = "NpcCar";
		LayerMask.layerNames[9] = "Vehicle";
		LayerMask.layerNames[12] = "Ground";
	}

	/// <summary>
	/// Copies layers.Length entries back into the existing array in place, rather than swapping in
	/// a new array reference.
	/// </summary>
	public void Dispose() { Array.Copy(layers, LayerMask.layerNames, layers.Length); }

	static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

	/// <summary>
	/// Compares by distance, not by component: the check passes when the two points are less than
	/// tolerance apart (0.01 by default). Used for results that come from rotations or motion.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + " got " + actual);

	/// <summary>
	/// Every spline built here is linear, so points between control points lie on straight lines.
	/// For example, the midpoint of (0,0,0) and (0,0,10) is (0,0,5).
	/// </summary>
	static CurvySpline Spline(string name, params Vector3[] points)
	{
		var s = Make.Add<CurvySpline>(name);
		s.Interpolation = CurvyInterpolation.Linear;
		s.Add(points);
		return s;
	}

	/// <summary>
	/// Gives each maker its own GameObject with a MeshFilter and a MeshRenderer, then points the
	/// maker at that filter and at the given spline.
	/// </summary>
	static T Maker<T>(CurvySpline s) where T : CurvySplineMeshMaker
	{
		var go = new GameObject(typeof(T).Name, typeof(MeshFilter), typeof(MeshRenderer));
		var m = go.AddComponent<T>();
		m.targetMeshFilter = go.GetComponent<MeshFilter>();
		m.targetCurvySpline = s;
		return m;
	}

	/// <summary>
	/// Builds right away and returns the mesh in the maker's own filter, so a test can change
	/// settings and rebuild on the same maker.
	/// </summary>
	static Mesh Built(CurvySplineMeshMaker m) { m.UpdateMesh(); return m.targetMeshFilter.sharedMesh; }

	/// <summary>
	/// Three control points 10 apart along +z. Many of the expected meshes below have one vertex
	/// row per control point, at z 0, 10 and 20.
	/// </summary>
	static CurvySpline Straight20() => Spline("line", V(0, 0, 0), V(0, 0, 10), V(0, 0, 20));

	/// <summary>
	/// Road reuses this name when it names its spline: crossings A and B give a spline named "AB".
	/// </summary>
	static TrafficCross Cross(string name, float x, float z)
	{
		var c = Make.Add<TrafficCross>(name);
		c.transform.position = V(x, 0, z);
		return c;
	}

	// A one-way road from crossing a to b on its right-hand lane, starting and ending 5 from the crossings.
	static CurvySpline Road(TrafficCross a, TrafficCross b, Transform parent)
	{
		// d is the unit direction from a to b. lane is d turned to the right of travel, seen from
		// above, with length 2. From A(0,0) to B(100,0), d = (1,0,0) and lane = (0,0,-2).
		Vector3 p = a.transform.position, q = b.transform.position, d = (q - p).normalized, lane = Vector3.Cross(Vector3.up, d) * 2;
		// Control points go 5 past a, at the midpoint, and 5 short of b, all shifted into the
		// lane. A to B gives (5,0,-2), (50,0,-2), (95,0,-2); B to A gives (95,0,2), (50,0,2),
		// (5,0,2).
		var s = Spline(a.name + b.name, p + d * 5 + lane, (p + q) / 2 + lane, q - d * 5 + lane);
		s.transform.SetParent(parent);
		return s;
	}

	// Crossings A(0,0) B(100,0) C(100,100) D(0,100) joined by two-way roads round the square.
	static CurvySpline[] Square()
	{
		var c = new[] { Cross("A", 0, 0), Cross("B", 100, 0), Cross("C", 100, 100), Cross("D", 0, 100) };
		var roads = new GameObject("roads").transform;
		var list = new List<CurvySpline>();
		// Each side of the square adds the road from c[i] to the next crossing, then the reverse
		// road. So roads[0]=AB, [1]=BA, [2]=BC, [3]=CB, [4]=CD, [5]=DC, [6]=DA, [7]=AD. BC runs up
		// x 102 (points at z 5, 50, 95) and CD runs along z 102.
		for (int i = 0; i < 4; i++) { list.Add(Road(c[i], c[(i + 1) % 4], roads)); list.Add(Road(c[(i + 1) % 4], c[i], roads)); }
		return list.ToArray();
	}

	/// <summary>
	/// A bare transform, used as a car, a target or a named marker.
	/// </summary>
	static Transform Point(string name, Vector3 position)
	{
		var t = new GameObject(name).transform;
		t.position = position;
		return t;
	}

	// ---- Spline mesh tools ----

	[Fact]
	public void RoadMakerBuildsAStripOfItsWidthAtStart()
	{
		var road = Maker<CurvySplineRoadMaker>(Straight20());
		road.roadWidth = 4;
		road.pointDirectionType = PointDirectionType.CaculateDirection;

		// A single frame builds the mesh here; the test never calls UpdateMesh itself.
		Host.Frame();

		var mesh = road.targetMeshFilter.sharedMesh;
		// Each control point gives a left/right vertex pair, half of roadWidth (2) either side of
		// the spline. The pairs sit at z 0, 10 and 20.
		Assert.Equal(new[] { V(-2, 0, 0), V(2, 0, 0), V(-2, 0, 10), V(2, 0, 10), V(-2, 0, 20), V(2, 0, 20) }, mesh.vertices);
		// Two triangles per gap between pairs: 0,3,1 and 0,2,3 for the first gap, then the same
		// pattern shifted by 2.
		Assert.Equal(new[] { 0, 3, 1, 0, 2, 3, 2, 5, 3, 2, 4, 5 }, mesh.triangles);
		// u runs along the road, the same for both sides of a pair; v spans the width around 0.5
		Assert.Equal(new[] { 0f, 0, 10, 10, 20, 20 }, mesh.uv.Select(u => u.x));
		// With width 4, v runs from 0.5 - 2 = -1.5 to 0.5 + 2 = 2.5.
		Assert.Equal(new[] { -1.5f, 2.5f }, mesh.uv.Take(2).Select(u => u.y));
		// The built mesh is also set on a MeshCollider on the maker, and the source spline ends up
		// disabled.
		Assert.Same(mesh, road.GetComponent<MeshCollider>().sharedMesh);
		Assert.False(road.targetCurvySpline.enabled);
		// The offset is added to u (0 becomes 0.5, 10 becomes 10.5) and shows up on the next
		// build.
		road.textureUVOffset = new Vector2(0.5f, 0);
		Assert.Equal(new[] { 0.5f, 0.5f, 10.5f, 10.5f, 20.5f, 20.5f }, Built(road).uv.Select(u => u.x));

		// By default the strip spreads along each control point's right, also where the road turns.
		var bend = Spline("bend", V(0, 0, 0), V(0, 0, 10), V(10, 0, 10));
		// Turning the last two points to face +x makes their right point to -z.
		bend.ControlPoints[1].transform.eulerAngles = bend.ControlPoints[2].transform.eulerAngles = V(0, 90, 0);
		var turn = Maker<CurvySplineRoadMaker>(bend);
		turn.roadWidth = 4;
		var strip = Built(turn).vertices;
		// With width 4, the last pair sits at (10,0,10): the left vertex at z 12 and the right
		// vertex at z 8.
		Near(V(10, 0, 12), strip[strip.Length - 2]);
		Near(V(10, 0, 8), strip[strip.Length - 1]);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void FenceStandsOnTheSplineAndPlaneIsAFanOverItsPoints()
	{
		var fence = Maker<CurvySplineFenceMaker>(Straight20());
		fence.fenceHeight = 2;
		var wall = Built(fence);
		// Each control point gives a ground vertex and a vertex fenceHeight (2) above it.
		Assert.Equal(new[] { V(0, 0, 0), V(0, 2, 0), V(0, 0, 10), V(0, 2, 10), V(0, 0, 20), V(0, 2, 20) }, wall.vertices);
		// uv x is the distance along the spline and uv y is the height, so each uv equals its
		// vertex with z moved into x.
		Assert.Equal(new[] { V(0, 0, 0), V(0, 2, 0), V(10, 0, 0), V(10, 2, 0), V(20, 0, 0), V(20, 2, 0) }, wall.uv.Select(u => (Vector3)u));
		// Three pairs make two quads, which is four triangles.
		Assert.Equal(4, wall.triangles.Length / 3);

		// The plane uses the four control points as its vertices, one each.
		var plane = Maker<CurvySplinePlaneMaker>(Spline("square", V(0, 0, 0), V(10, 0, 0), V(10, 0, 10), V(0, 0, 10)));
		plane.normalDirection = NormalDirection.Both;
		var fan = Built(plane);
		Assert.Equal(4, fan.vertexCount);
		// With Both, the fan 0,1,2 / 0,2,3 is emitted, then the same triangles with reversed
		// winding (2,1,0 / 3,2,0) for the other face.
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3, 2, 1, 0, 3, 2, 0 }, fan.triangles);
		// Plane uvs are the vertex's x and z: the third point (10,0,10) maps to (10,10).
		Assert.Equal(V(10, 10, 0), (Vector3)fan.uv[2]);
	}

	[Fact]
	public void RectangleMakerBuildsATubeWithAHollowAndCaps()
	{
		var line = Straight20();
		var solid = Maker<CurvySplineRectangleMaker>(line);
		solid.rectangeSize = new Vector2(4, 2);
		solid.hollowShapeCapFlag = true;
		var box = Built(solid);
		// 18 vertices over 3 control points means a ring of 6 outline vertices per point.
		Assert.Equal(18, box.vertexCount);
		// For a 4 by 2 size, the outline starts at the top left (-2,1), crosses the top through
		// (0,1) to (2,1), then returns along the bottom.
		Assert.Equal(new[] { V(-2, 1, 0), V(0, 1, 0), V(2, 1, 0), V(2, -1, 0), V(0, -1, 0), V(-2, -1, 0) }, box.vertices.Take(6));
		// Closed rings of 6 with 2 gaps between them give 6 x 2 x 2 = 24 side triangles. Each
		// 6-sided cap adds 4 more.
		Assert.Equal(24 + 4 + 4, box.triangles.Length / 3);

		var tube = Maker<CurvySplineRectangleMaker>(line);
		tube.rectangeSize = new Vector2(4, 2);
		tube.hollowShapePercent = new Vector2(0.5f, 0.5f);
		tube.hollowShapeCapFlag = true;
		var hollow = Built(tube);
		// The hollow adds an inner ring of 6 per control point, so each point has 12 and the mesh
		// has 36.
		Assert.Equal(36, hollow.vertexCount);
		// hollowShapePercent 0.5 halves the inner outline. Vertex 30 is the inner top-left of the
		// last ring: (-2 x 0.5, 1 x 0.5) at z 20.
		Assert.Equal(V(-1, 0.5f, 20), hollow.vertices[30]);
		// The outer and inner walls take 24 triangles each. Each cap is a band of 6 quads between
		// the rings, which is 12 triangles.
		Assert.Equal(24 + 24 + 12 + 12, hollow.triangles.Length / 3);
	}

	[Fact]
	public void SectionAssetMakerExtrudesItsOutlineWithTheOutlineUvs()
	{
		var maker = Maker<CurvySplineSectionAssetMaker>(Spline("section", V(0, 0, 0), V(2, 0, 0), V(4, 0, 0)));
		// A non-zero preViewDistance copies the outline that far along +z as a preview strip.
		maker.preViewDistance = 3;
		var preview = Built(maker);
		// The outline row sits at z 0 and its copy at z 3. The uvs checked next take x 0, 2, 4,
		// subtract the middle value 2 and add 0.5, giving -1.5, 0.5, 2.5.
		Assert.Equal(new[] { V(0, 0, 0), V(2, 0, 0), V(4, 0, 0), V(0, 0, 3), V(2, 0, 3), V(4, 0, 3) }, preview.vertices);
		// the outline's u (centred on the middle for a 1 m unit) on both rows, v 0 at the front and 1 at the back
		Assert.Equal(new[] { V(-1.5f, 0, 0), V(0.5f, 0, 0), V(2.5f, 0, 0), V(-1.5f, 1, 0), V(0.5f, 1, 0), V(2.5f, 1, 0) }, preview.uv.Select(u => (Vector3)u));
		// Three outline points and their copies make two quads.
		Assert.Equal(4, preview.triangles.Length / 3);

		// With no preview, a 0.5 hollow on x and the cap flag, the build returns the maker's
		// sectionMesh.
		maker.preViewDistance = 0;
		maker.hollowShapePercent = V(0.5f, 1, 1);
		maker.hollowShapeCapFlag = true;
		var ring = Built(maker);
		Assert.Same(maker.sectionMesh, ring);
		// The outline is followed by the inner outline at half x in reverse order (4, 2, 0 scaled
		// to 2, 1, 0), then one more vertex at the origin.
		Assert.Equal(new[] { V(0, 0, 0), V(2, 0, 0), V(4, 0, 0), V(2, 0, 0), V(1, 0, 0), V(0, 0, 0), V(0, 0, 0) }, ring.vertices);
		// The triangles bridge the outer and inner points: 0,1,5 and 5,1,4 join outer 0-1 to inner
		// indices 5-4, and 1,2,4 and 4,2,3 do the same for the next pair.
		Assert.Equal(new[] { 0, 1, 5, 5, 1, 4, 1, 2, 4, 4, 2, 3 }, ring.triangles);
	}

	[Fact]
	public void SamplingFollowsTheExtrusionModeAndFailsToAnEmptyMesh()
	{
		var road = Maker<CurvySplineRoadMaker>(Straight20());
		road.Extrusion = MeshSegmentExtrusion.FixedDistance;
		road.ExtrusionParameter = 5;
		Assert.Equal(10, Built(road).vertexCount);
		Assert.Equal(new[] { 0f, 0.25f, 0.5f, 0.75f, 1 }, road.meshSegmentPointTfs);
		// Control points at 0, 5 and 20 are unevenly spaced, yet the samples still land every 5
		// along the spline.
		var uneven = Maker<CurvySplineRoadMaker>(Spline("uneven", V(0, 0, 0), V(0, 0, 5), V(0, 0, 20)));
		uneven.Extrusion = MeshSegmentExtrusion.FixedDistance;
		uneven.ExtrusionParameter = 5;
		Assert.Equal(new[] { 0f, 5, 10, 15, 20 }, Built(uneven).vertices.Where((v, i) => i % 2 == 0).Select(v => v.z));
		// FixedF steps tf directly from FromTF: 0.5, then 0.8, and the last sample is 1 rather
		// than 1.1.
		road.Extrusion = MeshSegmentExtrusion.FixedF;
		road.ExtrusionParameter = 0.3f;
		road.FromTF = 0.5f;
		Built(road);
		Assert.Equal(new[] { 0.5f, 0.8f, 1 }, road.meshSegmentPointTfs);

		// FromTF 1 leaves no range to sample. The build returns an empty mesh and writes a log
		// message, and no exception is raised.
		road.FromTF = 1;
		Assert.Equal(0, Built(road).vertexCount);
		Assert.Contains(Host.log, l => l.Contains("Error Tf Range Or ExtrusionParameter"));
		// A one-point spline also gives an empty mesh, with its own log message.
		var lone = Maker<CurvySplinePlaneMaker>(Spline("dot", V(0, 0, 0)));
		Assert.Equal(0, Built(lone).vertexCount);
		Assert.Contains(Host.log, l => l.Contains("Point Count Limit Large Than 1"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MakerWorksInSplineOrWorldSpaceAndCombinesMeshes()
	{
		var line = Straight20();
		// The spline is moved to x 5 and turned 90 degrees, so its local +z runs along world +x.
		line.transform.position = V(5, 0, 0);
		line.transform.eulerAngles = V(0, 90, 0);
		var fence = Maker<CurvySplineFenceMaker>(line);
		// By default the vertices stay in the spline's local space, so the second ground vertex is
		// still at local z 10.
		Near(V(0, 0, 10), Built(fence).vertices[2]);
		fence.useWorldPosition = true;
		// With useWorldPosition the same vertex is at world (5 + 10, 0, 0).
		Near(V(15, 0, 0), Built(fence).vertices[2]);
		// The direction helpers convert through the spline's turn: world right is local forward,
		// and local forward is world right.
		Near(V(0, 0, 1), fence.GetLocalDirection(line, Vector3.right));
		Near(Vector3.right, fence.GetWorldDirection(line, V(0, 0, 1)));

		// Tri builds a mesh with the given number of vertices and a single triangle 0,1,2.
		Mesh Tri(int vertices) => new Mesh { vertices = new Vector3[vertices], triangles = new[] { 0, 1, 2 } };
		// CombineMesh shifts each mesh's indices by the vertex count of the meshes before it: 0,
		// then 4, then 4 + 6 = 10.
		Assert.Equal(new[] { 0, 1, 2, 4, 5, 6, 10, 11, 12 }, CurvySplineMeshMaker.CombineMesh(new List<Mesh> { Tri(4), Tri(6), Tri(3) }).triangles);
		// A null entry adds no offset, so the third mesh's triangle starts at 4.
		Assert.Equal(new[] { 0, 1, 2, 4, 5, 6 }, CurvySplineMeshMaker.CombineMesh(new List<Mesh> { Tri(4), null, Tri(3) }).triangles);
		// An empty list gives null, not an empty mesh.
		Assert.Null(CurvySplineMeshMaker.CombineMesh(new List<Mesh>()));
	}

	/// <summary>
	/// Points are compared as formatted strings, so they match at the precision ToString prints
	/// rather than bit for bit.
	/// </summary>
	static string[] Points(CurvySpline s) => s.ControlPoints.Select(c => c.position.ToString()).ToArray();
	static string[] Points(params Vector3[] p) => p.Select(v => v.ToString()).ToArray();

	[Fact]
	public void ConnectorJoinsSplinesWhoseEndsLieUnderHalfApart()
	{
		var root = new GameObject("roads");
		var a = Spline("a", V(0, 0, 0), V(0, 0, 10));
		// b starts about 0.42 from a's end (0.3 off on x and z) but 3 higher. far starts about
		// 0.57 off (0.4 on x and z).
		var b = Spline("b", V(0.3f, 3, 10.3f), V(0, 0, 20), V(0, 0, 30));
		var far = Spline("far", V(0.4f, 0, 10.4f), V(9, 0, 9));
		foreach (var s in new[] { a, b, far }) s.transform.SetParent(root.transform);
		var connector = root.AddComponent<CurvySplineConnector>();
		connector.Reset();

		connector.ConnectCurvySplines();

		// After connecting, the list keeps a and far. b has been merged into a and destroyed,
		// which is why it compares equal to null in Unity.
		Assert.Equal(new[] { a, far }, connector.sourceSplineList);
		Assert.True(b == null);
		// a gains b's points after its own end; b's first point, which sat at the joint, is
		// dropped.
		Assert.Equal(Points(V(0, 0, 0), V(0, 0, 10), V(0, 0, 20), V(0, 0, 30)), Points(a));

		// Once height counts, a spline 3 above c's end is no longer found.
		connector.ignoreHeighOffset = false;
		var c = Spline("c", V(0, 0, 0), V(0, 0, 10));
		Assert.Null(connector.SearchConnectableSpline(c, new List<CurvySpline> { Spline("high", V(0, 3, 10), V(0, 3, 20)) }));
		// tail ends 0.2 from c's end, so LastConnectLast matches it.
		var tail = Spline("tail", V(5, 0, 0), V(0, 0, 10.2f));
		Assert.Same(tail, connector.SearchConnectableSpline(c, new List<CurvySpline> { tail }, CurvySplineConnectorType.LastConnectLast));
		// Last-to-last appends tail reversed and without its joint point, so only (5,0,0) is
		// added.
		connector.AddConnectSpline(ref c, ref tail, true, CurvySplineConnectorType.LastConnectLast);
		Assert.Equal(Points(V(0, 0, 0), V(0, 0, 10), V(5, 0, 0)), Points(c));
		// head starts at c's start. FirstConnectFirst prepends head reversed and without the
		// joint: (-10,0,0) and then (-5,0,0).
		var head = Spline("head", V(0, 0, 0), V(-5, 0, 0), V(-10, 0, 0));
		connector.AddConnectSpline(ref c, ref head, true, CurvySplineConnectorType.FirstConnectFirst);
		Assert.Equal(Points(V(-10, 0, 0), V(-5, 0, 0), V(0, 0, 0), V(0, 0, 10), V(5, 0, 0)), Points(c));
	}

	[Fact]
	public void SegmentManagerAddsAndRemovesControlPointsByDistance()
	{
		// The gaps are 16 and 34.
		var s = Spline("long", V(0, 0, 0), V(0, 0, 16), V(0, 0, 50));
		var manager = s.gameObject.AddComponent<CurvySplineSegmentManager>();
		manager.Reset();
		// left at its default maxDistance of 0, no gap gets a point
		Assert.True(System.Threading.Tasks.Task.Run(manager.IncreaseSegmentCount).Wait(5000));
		Assert.Equal(3, s.ControlPointCount);
		manager.maxDistance = 10;
		// The 0-16 gap is between 15 and 20, so its middle, 8, is added. The 16-50 gap gets points
		// at 26 and 36, leaving 14 to 50, which is under 15.
		manager.IncreaseSegmentCount();
		// a gap of 15 to 20 gets its middle, a longer one a point maxDistance on, until the rest is under 15
		Assert.Equal(Points(V(0, 0, 0), V(0, 0, 8), V(0, 0, 16), V(0, 0, 26), V(0, 0, 36), V(0, 0, 50)), Points(s));

		// Gaps along bent: 5, 15, the turn to (10,0,25), then 15, 5 and 3.
		var bent = Spline("bent", V(0, 0, 0), V(0, 0, 5), V(0, 0, 20), V(10, 0, 25), V(10, 0, 40), V(10, 0, 45), V(10, 0, 48));
		// DecreaseSegmentCount is given the spline to thin through results.
		manager.results = new List<CurvySpline> { bent };
		manager.DecreaseSegmentCount();
		// straight points close to the one before go, the turn at (10,25) stays, and so does a last inner point near the end
		Assert.Equal(Points(V(0, 0, 0), V(0, 0, 20), V(10, 0, 25), V(10, 0, 40), V(10, 0, 48)), Points(bent));
	}

	// ---- Traffic ----

	static EasyTrafficSystem TrafficOnTwoWayRoad(out CurvySpline ab, out CurvySpline ba)
	{
		var A = Cross("A", 0, 0);
		var B = Cross("B", 100, 0);
		var system = Make.Add<EasyTrafficSystem>("traffic");
		ab = Road(A, B, system.transform);
		ba = Road(B, A, system.transform);
		// Marks the last visible point of each road with a TrafficCrossPointInfo. The first
		// traffic test shows a car that reaches the end of ab continues onto ba.
		foreach (var r in new[] { ab, ba }) r.LastVisibleControlPoint.gameObject.AddComponent<TrafficCrossPointInfo>();
		TrafficNavigation.GetInstance().Init();
		// The spawn point and the car are registered as resources named "CarTriggerPoint" and
		// "npc".
		var point = new GameObject("CarTriggerPoint", typeof(BoxCollider), typeof(CreatCarTrigger));
		point.GetComponent<BoxCollider>().isTrigger = true;
		Host.RegisterResource("CarTriggerPoint", point);
		// The car sits on layer 8 and treats layer 9 as barriers. Its ray origin is 2 ahead and
		// 0.5 up.
		var npc = new GameObject("npc", typeof(BoxCollider), typeof(Rigidbody)) { layer = 8 };
		var ray = Point("ray", V(0, 0.5f, 2));
		ray.SetParent(npc.transform, false);
		var car = npc.AddComponent<NpcCar>();
		car.ray = ray;
		car.barrierLayer = 1 << 9;
		Host.RegisterResource("npc", npc);
		system.npcPrefabLists.Add(car);
		// With createProbality 1 and spacing 30, each 90-long road gets points at 5, 35 and 65
		// from its start: three per road, six in all.
		system.createProbality = 1;
		system.creatPointDistance = 30;
		system.CreatPoints();
		return system;
	}

	/// <summary>
	/// Sending this collider to a spawn point can make it spawn; a car's OnTriggerExit with it
	/// removes the car.
	/// </summary>
	static BoxCollider MainTrigger()
	{
		var main = new GameObject("CarMainTrigger").AddComponent<BoxCollider>();
		main.isTrigger = true;
		return main;
	}

	[Fact]
	public void TrafficSpawnsAtItsTriggerPointsAndTheCarTakesTheNextRoad()
	{
		var system = TrafficOnTwoWayRoad(out var ab, out var ba);
		var points = system.GetComponentsInChildren<CreatCarTrigger>();
		// The points follow each road from its start, 30 apart: ab at x 5, 35, 65 on z -2, then ba
		// at 95, 65, 35 on z 2.
		Assert.Equal(Points(V(5, 0, -2), V(35, 0, -2), V(65, 0, -2), V(95, 0, 2), V(65, 0, 2), V(35, 0, 2)), Points(points.Select(p => p.transform.position).ToArray()));
		// The first three points target ab's control points, in order.
		Assert.Equal(ab.ControlPoints, points.Take(3).Select(p => p.target));
		// A trigger sent right after setup spawns nothing (see the next test), so 1.1 seconds pass
		// first.
		Host.Run(1.1f);

		Host.Send(points[0].gameObject, "OnTriggerEnter", MainTrigger());

		var car = Assert.Single(system.npcInstanceList);
		// The car appears at its trigger point.
		Assert.Equal(V(5, 0, -2), car.transform.position);
		Host.Run(10);
		// After 10 seconds it has gone from x 5 to 55, an average of 5 per second, and is heading
		// for ab's last point.
		Assert.Equal(55, car.transform.position.x, 0);
		Assert.Same(ab.ControlPoints[2], car.target);
		Host.Run(10);
		// Ten seconds later it has passed B and is on the return road.
		Assert.Same(ba, car.target.Spline);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TriggerPointSpawnsOnlyWhenEmptyAndTheSystemAllowsIt()
	{
		var system = TrafficOnTwoWayRoad(out _, out _);
		var points = system.GetComponentsInChildren<CreatCarTrigger>();
		var main = MainTrigger();
		// maxNpc caps the number of live cars at 2.
		system.maxNpc = 2;
		// Sent right after setup, the trigger spawns nothing.
		Host.Send(points[0].gameObject, "OnTriggerEnter", main);
		Assert.Empty(system.npcInstanceList);
		Host.Run(1.1f);
		Host.Send(points[0].gameObject, "OnTriggerEnter", main);
		var first = Assert.Single(system.npcInstanceList);
		// A second point triggered straight after the first spawn also spawns nothing.
		Host.Send(points[1].gameObject, "OnTriggerEnter", main);
		Assert.Single(system.npcInstanceList);

		Host.Run(1.1f);
		var occupant = first.GetComponent<Collider>();
		// While a car's collider is inside the point, the point does not spawn; after that
		// collider exits, it does.
		Host.Send(points[1].gameObject, "OnTriggerEnter", occupant);
		Host.Send(points[1].gameObject, "OnTriggerEnter", main);
		Assert.Single(system.npcInstanceList);
		Host.Send(points[1].gameObject, "OnTriggerExit", occupant);
		Host.Send(points[1].gameObject, "OnTriggerEnter", main);
		Assert.Equal(2, system.npcInstanceList.Count);

		Host.Run(1.1f);
		// At the cap of 2, nothing more spawns.
		Host.Send(points[2].gameObject, "OnTriggerEnter", main);
		Assert.Equal(2, system.npcInstanceList.Count);
		// Destroying one car frees a slot. Its entry leaves the list and a new car takes its
		// place, so the count stays at 2 with no null entries.
		UnityEngine.Object.Destroy(first.gameObject);
		Host.Run(1.1f);
		Host.Send(points[2].gameObject, "OnTriggerEnter", main);
		Assert.Equal(2, system.npcInstanceList.Count);
		Assert.DoesNotContain(system.npcInstanceList, c => c == null);
	}

	[Fact]
	public void NpcCarStopsWhenBlockedOrBumpedAndLeavesWithThePlayer()
	{
		var system = TrafficOnTwoWayRoad(out _, out _);
		Host.Run(1.1f);
		var main = MainTrigger();
		Host.Send(system.GetComponentsInChildren<CreatCarTrigger>()[0].gameObject, "OnTriggerEnter", main);
		var car = system.npcInstanceList[0];
		// A layer-9 box on the lane at x 30, at the ray's height of 0.5.
		var barrier = new GameObject("truck", typeof(BoxCollider)) { layer = 9 };
		barrier.transform.position = V(30, 0.5f, -2);

		Host.Run(6);

		// The car stops short of the barrier, between x 26.5 and 28.
		Assert.Equal(0, car.nowSpeed);
		Assert.InRange(car.transform.position.x, 26.5f, 28);
		UnityEngine.Object.Destroy(barrier);
		// One second after the barrier is gone, the car is back up to about 3.
		Host.Run(1);
		Assert.InRange(car.nowSpeed, 2.9f, 3);

		// A collider without a Rigidbody leaves the car running; one with a Rigidbody puts it into
		// hit.
		Host.Send(car.gameObject, "OnCollisionEnter", new Collision(new GameObject("wall", typeof(BoxCollider)).GetComponent<Collider>()));
		Assert.Equal(NpcCar.NpcCarState.run, car.state);
		Host.Send(car.gameObject, "OnCollisionEnter", new Collision(new GameObject("bus", typeof(BoxCollider), typeof(Rigidbody)).GetComponent<Collider>()));
		Assert.Equal(NpcCar.NpcCarState.hit, car.state);
		// In hit the car stays put for 4.9 seconds and is running again by 5.4.
		float x = car.transform.position.x;
		Host.Run(4.9f);
		Assert.Equal(x, car.transform.position.x);
		Host.Run(0.5f);
		Assert.Equal(NpcCar.NpcCarState.run, car.state);
		Assert.True(car.transform.position.x > x);

		// Leaving the main trigger removes the car by the next frame; once destroyed it compares
		// equal to null.
		Host.Send(car.gameObject, "OnTriggerExit", main);
		Host.Frame();
		Assert.True(car == null);
	}

	static AICar AICarOnSquare(out CurvySpline[] roads)
	{
		roads = Square();
		// roads[0] (A to B) ends with a TrafficPointInfo whose next segment is the start of
		// roads[2] (B to C).
		roads[0].LastVisibleControlPoint.gameObject.AddComponent<TrafficPointInfo>().nextSegments.Add(roads[2].FirstVisibleControlPoint);
		// A 1000 by 1000 box on layer 12 with its top at y 0, matching groundLayer.
		var ground = new GameObject("ground", typeof(BoxCollider)) { layer = 12 };
		ground.GetComponent<BoxCollider>().size = V(1000, 1, 1000);
		ground.GetComponent<BoxCollider>().center = V(0, -0.5f, 0);
		var go = new GameObject("ai", typeof(BoxCollider), typeof(Rigidbody));
		var ai = go.AddComponent<AICar>();
		ai.path = roads[0];
		// No wheels and an empty model object.
		ai.wheels = new Transform[0];
		ai.groundLayer = 1 << 12;
		ai.carModel = new GameObject("model");
		return ai;
	}

	[Fact]
	public void AICarDrivesAlongItsSplineAndOnToTheNextPath()
	{
		var ai = AICarOnSquare(out var roads);
		Host.Run(10);
		// After 10 seconds the car is 30 along AB from (5,0,-2), which is 3 per second.
		Near(V(35, 0, -2), ai.transform.position, 0.05f);
		Host.Run(25);
		// By 35 seconds it has switched to roads[2] and is on BC's lane past x 100.
		Assert.Same(roads[2], ai.path);
		Assert.True(ai.transform.position.x > 100 && ai.transform.position.z > 5);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AICarStopsWhenBlockedOrBumpedAndResumesOnTheGround()
	{
		var ai = AICarOnSquare(out _);
		Host.Run(1);
		var sign = new GameObject("sign", typeof(BoxCollider)).GetComponent<Collider>();
		sign.isTrigger = true;
		// A trigger collider entering leaves the car running; a solid collider stops it.
		Host.Send(ai.gameObject, "OnTriggerEnter", sign);
		Assert.True(ai.isRun);
		var person = new GameObject("person", typeof(BoxCollider)).GetComponent<Collider>();
		Host.Send(ai.gameObject, "OnTriggerEnter", person);
		Assert.False(ai.isRun);
		float x = ai.transform.position.x;
		// While stopped, the car does not move.
		Host.Run(5);
		Assert.Equal(x, ai.transform.position.x);
		Host.Send(ai.gameObject, "OnTriggerExit", person);
		// After the person leaves, the car restarts within 4.1 seconds.
		Host.Run(4.1f);
		Assert.True(ai.isRun);

		var truck = new GameObject("truck", typeof(BoxCollider)) { layer = 9 };
		// A collision on layer 9 stops the car and sets its velocity to forward times speed.
		Host.Send(ai.gameObject, "OnCollisionEnter", new Collision(truck.GetComponent<Collider>()));
		Assert.False(ai.isRun);
		Assert.Equal(ai.transform.forward * ai.speed, ai.aiRigidbody.velocity);
		// Lifted 5 off the ground, the car stays stopped. Back on the ground and bumped again, it
		// resumes after 4.1 seconds.
		ai.transform.position += V(0, 5, 0);
		Host.Run(4.1f);
		Assert.False(ai.isRun);
		ai.transform.position -= V(0, 5, 0);
		Host.Send(ai.gameObject, "OnCollisionEnter", new Collision(truck.GetComponent<Collider>()));
		Host.Run(4.1f);
		Assert.True(ai.isRun);
	}

	[Fact]
	public void SimpleMoverWalksControlPointsAndFixPositionSnapsWithoutMovingOn()
	{
		var roads = Square();
		// In this test, the crossing info at AB's end lists roads[2] in nextPoints.
		roads[0].LastVisibleControlPoint.gameObject.AddComponent<TrafficCrossPointInfo>().nextPoints.Add(roads[2].FirstVisibleControlPoint);
		var mover = Make.Add<SimpleMoveDemo>("mover");
		mover.transform.position = V(48, 0, -1);

		// From (48,0,-1) the nearest road point is AB's middle point (50,0,-2). The mover snaps
		// onto it and targets that point.
		mover.SetNearstPointToTarget();
		Assert.Equal(V(50, 0, -2), mover.transform.position);
		Assert.Same(roads[0].ControlPoints[1], mover.targetPoint);
		// FixPosition leaves the target unchanged.
		mover.FixPosition();
		Assert.Same(roads[0].ControlPoints[1], mover.targetPoint);

		mover.speed = 20;
		// At speed 20 for 3 seconds the mover covers 60 from x 50, passing AB's end at 95 and
		// moving onto B to C.
		Host.Run(3);
		Assert.Same(roads[2], mover.targetPoint.Spline);
	}

	// ---- Sat-nav ----

	[Fact]
	public void NavigationDrawsTheRouteOverTheCrossingsInTheWorldAndOnTheMiniMap()
	{
		Square();
		var map = new GameObject("map", typeof(RectTransform)).AddComponent<MiniMap>();
		// Scale 0.5 maps world x and z onto the mini-map: (40,-2) becomes (20,-1).
		map.scale = 0.5f;
		var demo = Make.Add<TrafficNavigationDemo>("demo");
		demo.source = Point("car", V(40, 0, -2));
		demo.target = Point("target", V(50, 0, 102));
		demo.option = NavigationOption.Both;

		// The demo builds and draws its route during this run; the test makes no explicit call.
		Host.Run(5.1f);

		var route = demo.navigationPath;
		// The route passes B and then C, printed as indices 1 and 2.
		Assert.Equal("1 -->2 -->", route.crossPath.GetCrossPathString());
		// The route starts at the car, goes to the nearest AB point (50,0,-2) and AB's end, then
		// BC's three points, then CD's first point (95,0,102), and ends at (50,0,102), where the
		// target stands.
		Assert.Equal(new[] { V(40, 0, -2), V(50, 0, -2), V(95, 0, -2), V(102, 0, 5), V(102, 0, 50), V(102, 0, 95), V(95, 0, 102), V(50, 0, 102) }, route.crossPath.worldPathPoints);
		var world = route.worldNavigation;
		// Each leg is split into pieces at most 10 long. Legs of 10, 45, 9.9, 45, 45, 9.9 and 45
		// give 1 + 5 + 1 + 5 + 5 + 1 + 5 = 23 pieces.
		Assert.Equal(23, world.straightItems.Count(i => i.activeSelf));
		Assert.Equal(21, world.dotItems.Count);
		Assert.All(world.straightItems, i => Assert.True(i.transform.localScale.z <= 10.001f));
		Assert.Equal(V(40, 0, -2), world.dotItems[0].transform.position);
		var dots = route.mapNavigation.dotItems;
		Assert.Equal(21, dots.Count);
		// The first map dot is the car's (40,-2) times 0.5.
		Assert.Equal(new Vector2(20, -1), dots[0].rectTransform.anchoredPosition);
		Assert.Same(map.Content, dots[0].transform.parent);

		// ClearNavigations empties the list; one frame later the world pieces and the map content
		// are gone.
		TrafficNavigation.GetInstance().ClearNavigations();
		Host.Frame();
		Assert.Empty(TrafficNavigation.GetInstance().targetNavigationList);
		Assert.Equal(0, world.itemParent.childCount);
		Assert.Equal(0, map.transform.childCount);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void NavigationFollowsAMovedCarAndDrawsOnlyWhereItsOptionSays()
	{
		Square();
		new GameObject("map", typeof(RectTransform)).AddComponent<MiniMap>();
		var nav = TrafficNavigation.GetInstance();
		var car = Point("car", V(40, 0, -2));
		var target = Point("target", V(50, 0, 102));
		// Map draws only on the mini-map, and World only in the scene.
		var onMap = nav.AddNavigation(car, target, NavigationOption.Map);
		Assert.Empty(onMap.worldNavigation.straightItems);
		Assert.NotEmpty(onMap.mapNavigation.straightItems);
		var inWorld = nav.AddNavigation(car, target, NavigationOption.World);
		Assert.Empty(inWorld.mapNavigation.straightItems);

		// Moving the car onto BC and running a frame re-plans from there. The legs are then 10,
		// 45, 9.9 and 45.
		car.position = V(102, 0, 40);
		Host.Frame();
		Assert.Equal("2 -->", inWorld.crossPath.GetCrossPathString());
		Assert.Equal(new[] { V(102, 0, 40), V(102, 0, 50), V(102, 0, 95), V(95, 0, 102), V(50, 0, 102) }, inWorld.crossPath.worldPathPoints);
		Assert.Equal(1 + 5 + 1 + 5, inWorld.worldNavigation.straightItems.Count(i => i.activeSelf));

		// Destroying the target removes its navigation and its drawn pieces within two frames.
		UnityEngine.Object.Destroy(target.gameObject);
		Host.Frame(2);
		Assert.Empty(nav.targetNavigationList);
		Assert.Empty(inWorld.worldNavigation.straightItems);
	}

	[Fact]
	public void RouteBetweenCrossingsJoinedTwiceKeepsTheRoadBetweenThem()
	{
		var S = Cross("S", -100, 0); var A = Cross("A", 0, 0); var B = Cross("B", 100, 0); var E = Cross("E", 200, 0);
		var roads = new GameObject("roads").transform;
		// Four crossings in a row joined by eastward roads, plus a detour spline from near A to
		// near B by way of (50,0,60).
		Road(S, A, roads); Road(A, B, roads); Road(B, E, roads);
		Spline("detour", V(5, 0, 2), V(50, 0, 60), V(95, 0, 2)).transform.SetParent(roads);

		var route = TrafficNavigation.GetInstance().AddNavigation(Point("car", V(-86, 0, -2)), Point("target", V(150, 0, -2)), NavigationOption.World);

		// Only A and B count as crossings on the route, and the path follows AB rather than the
		// detour.
		Assert.Equal(new[] { A, B }, route.crossPath.availableCrossList);
		Assert.Equal(new[] { V(-86, 0, -2), V(-50, 0, -2), V(-5, 0, -2), V(5, 0, -2), V(50, 0, -2), V(95, 0, -2), V(105, 0, -2), V(150, 0, -2) }, route.crossPath.worldPathPoints);
	}

	[Fact]
	public void SpecialAreasLeadFromTheirNavigationPointAndOntoTheirOwnRoads()
	{
		var roads = Square();
		var special = Make.Add<TrafficNavigationSpecialRoads>("eastRoads");
		// The east area is a 20 by 100 box centred on (100,0,50), covering the B-C side.
		special.transform.position = V(100, 0, 50);
		special.areaRangeList.Add(special.gameObject.AddComponent<BoxCollider>());
		special.areaRangeList[0].size = V(20, 10, 100);
		// Its two marker points lie near B and C; the area resolves them to those crossings, and
		// its second cross point ends up at C's position (100,0,100).
		Point("CrossPoint1", V(97, 0, 3)).SetParent(special.transform);
		Point("crosspoint2", V(103, 0, 96)).SetParent(special.transform);
		var park = Make.Add<TrafficNavigationSpecialArea>("park");
		park.transform.position = V(50, 0, 50);
		park.areaRangeList.Add(park.gameObject.AddComponent<BoxCollider>());
		park.areaRangeList[0].size = V(20, 10, 20);
		// The park's navigation point (50,0,-2) lies on AB.
		var gate = Point("NavigationPoint", V(50, 0, -2));
		gate.SetParent(park.transform);

		// the target is nearer the north road but inside the east area, the car is parked inside the park
		var route = TrafficNavigation.GetInstance().AddNavigation(Point("car", V(52, 0, 55)), Point("target", V(92, 0, 97)), NavigationOption.World);

		Assert.Equal(new[] { "B", "C" }, special.connectCrossList.Select(c => c.name));
		Assert.Equal(V(100, 0, 100), special.crossPointList[1].position);
		Assert.Equal(new[] { roads[2], roads[3] }, special.connectRoads);
		Assert.Same(gate, park.navigationPoint);
		// The car inside the park starts from the gate, so its road is AB. The target inside the
		// east area resolves to CB.
		Assert.Same(roads[0], route.sourcePoint.nearstRoad);
		Assert.Same(roads[3], route.targetPoint.nearstRoad);
		Assert.Equal(V(50, 0, -2), route.crossPath.worldPathPoints[0]);
		Assert.Equal(V(92, 0, 97), route.crossPath.worldPathPoints.Last());
	}

	// ---- Road generator ----

	static GameObject Tile(string name, bool easy, bool medium, bool is90)
	{
		// Tile prefabs are registered as "Tiles/" plus their name, with flags marking them easy,
		// medium or 90-degree.
		var go = new GameObject(name);
		var map = go.AddComponent<Map>();
		map.easy = easy;
		map.medium = medium;
		map.is90 = is90;
		Host.RegisterResource("Tiles/" + name, go);
		return go;
	}

	static void Turns(string path, params MapData[] data)
	{
		// Turn tables are registered under the given path and hold the MapData entries.
		var go = new GameObject(path);
		go.AddComponent<Map>().mapDatas = data;
		Host.RegisterResource(path, go);
	}

	/// <summary>
	/// One entry: the heading a tile is entered on, each possible exit heading, and the rotation
	/// that goes with each exit (matched by index).
	/// </summary>
	static MapData Turn(Vector2 inMap, float[] rotations, params Vector2[] outMap) => new MapData { inMap = inMap, outRotate = rotations, outMap = outMap };

	[Fact]
	public void RoadMapCreatorLaysMatchingTilesAndRebuildsTheSavedRoad()
	{
		// Grid headings: N is +y on the grid, which is +z in the world.
		Vector2 N = new Vector2(0, 1), E = new Vector2(1, 0), W = new Vector2(-1, 0);
		// Straight tiles keep the heading: N to N at 0 degrees, E to E at 90, W to W at 270.
		var straight = new[] { Turn(N, new[] { 0f }, N), Turn(E, new[] { 90f }, E), Turn(W, new[] { 270f }, W) };
		// A curve entered going N turns E (90) or W (270). Entered going E it turns N at 0, and
		// entered going W it turns N at 180.
		var curve = new[] { Turn(N, new[] { 90f, 270f }, E, W), Turn(E, new[] { 0f }, N), Turn(W, new[] { 180f }, N) };
		Turns("RoadMapData/0Road", straight);
		Turns("RoadMapData/90Road", curve);
		// Each call builds a fresh level with a MissionHandle, one MissionNode child, and tile
		// resources registered again under the same names.
		RoadMapCreator Creator()
		{
			var go = new GameObject("level", typeof(MissionHandle));
			Make.Add<MissionNode>("node", go.transform);
			var c = go.AddComponent<RoadMapCreator>();
			c.maps = new[] { Tile("straight", true, false, false), Tile("curve", false, true, true) };
			c.startMap = Tile("start", false, false, false);
			c.startMap.GetComponent<Map>().outMapVec = N;
			c.endMap = Tile("end", false, false, false);
			c.createChunks = true;
			return c;
		}
		var creator = Creator();
		// Three easy (straight) tiles and two medium (curve) tiles, five in all.
		creator.easyCount = 3;
		creator.mediumCount = 2;

		// The generation method is invoked by name.
		creator.SendMessage("CrearWorld");

		Assert.Equal(3, creator.mapsName.Count(n => n == "straight"));
		Assert.Equal(2, creator.mapsName.Count(n => n == "curve"));
		// loadmap holds the start, the five tiles and the end.
		Assert.Equal(7, creator.loadmap.Count);
		// Replays the walk. cell starts one step north of the start tile, entry is the heading
		// into each tile, and after each tile the cell moves by that tile's exit.
		Vector2 cell = N, entry = N;
		for (int i = 0; i < 5; i++)
		{
			var tile = creator.loadmap[i + 1];
			// Looks up the turn entry for the tile's type and entry heading, then checks that the
			// stored yaw is the rotation listed for the tile's exit.
			var data = (tile.is90 ? curve : straight).First(d => d.inMap == entry);
			int k = Array.IndexOf(data.outMap, tile.outMapVec);
			Assert.Equal(data.outRotate[k], creator.mapsAnlge[i].y);
			Assert.Equal(cell, creator.mapIndex[i]);
			// Cells are 130 apart in the world.
			Assert.Equal(V(cell.x * 130, 0, cell.y * 130), creator.mapsPosition[i]);
			entry = tile.outMapVec;
			cell += entry;
		}
		// The end tile sits in the cell after the last exit and faces back: 180 after N, 270 after
		// E, 90 after W.
		Assert.Equal(V(cell.x * 130, 0, cell.y * 130), creator.endMapPosition);
		Assert.Equal(entry == N ? 180 : entry == E ? 270 : 90, creator.endMapAngle.y);
		Assert.Equal(65, creator.BestTime);

		// A second level given the saved names, positions and angles, with autoCreat set, lays out
		// the same road on its first frame.
		var rebuilt = Creator();
		rebuilt.autoCreat = true;
		rebuilt.mapsName = creator.mapsName;
		rebuilt.mapsPosition = creator.mapsPosition;
		rebuilt.mapsAnlge = creator.mapsAnlge;
		rebuilt.endMapPosition = creator.endMapPosition;
		Host.Frame();
		var tiles = rebuilt.GetComponentsInChildren<Map>();
		// Children appear in saved order, then start and end. Clone names are cut back to the
		// saved names before comparing.
		Assert.Equal(creator.mapsName.Concat(new[] { "start(Clone)", "end(Clone)" }), tiles.Select(t => t.name.Replace("straight(Clone)", "straight").Replace("curve(Clone)", "curve")));
		// The start tile sits at the origin and the end tile at the saved end position.
		Assert.Equal(creator.mapsPosition.Concat(new[] { Vector3.zero, creator.endMapPosition }), tiles.Select(t => t.transform.position));
		Assert.Equal(creator.mapsAnlge, tiles.Take(5).Select(t => t.transform.eulerAngles));
		Assert.Empty(Host.exceptions);
	}
}
