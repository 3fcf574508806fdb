/*
 * Tests how a MissionHandle chains and rebuilds its child MissionNode objects. The constructor
 * resets the host player and makes a new handle before each test. Node then builds each node as a
 * child of that handle. One test calls InitNodes, checks the links and the start state, then
 * presses key A across frames to finish the first node. The other saves the nodes and loads them
 * back from registered resource prefabs, then points loadPath at a folder with no prefabs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityHost;
using Xunit;

public class MissionChainTests
{
	MissionHandle handle;

	public MissionChainTests()
	{
		Host.Reset();
		Host.echo = false;
		handle = new GameObject("handle").AddComponent<MissionHandle>();
	}

	T Node<T>(string name, MissionNode.MissionNodeType type) where T : MissionNode
	{
		var go = new GameObject(name);
		go.transform.SetParent(handle.transform);
		var node = go.AddComponent<T>();
		node.nodeName = name;
		node.type = type;
		// Only click nodes get a marker object in s; the tests read its activeSelf to see whether
		// the node is shown as active.
		if (node is MClickMissionNode click) click.s = new GameObject(name + " marker");
		return node;
	}

	[Fact]
	public void SequenceParallelChainRunsOnKeyA()
	{
		var first = Node<MClickMissionNode>("first", MissionNode.MissionNodeType.Sequence);
		var p1 = Node<MissionNode>("p1", MissionNode.MissionNodeType.Parallel);
		var p2 = Node<MissionNode>("p2", MissionNode.MissionNodeType.Parallel);
		var last = Node<MClickMissionNode>("last", MissionNode.MissionNodeType.Sequence);
		// The wrong object name lets the test show that InitNodes sets the name back from
		// nodeName.
		p1.name = "stale";

		handle.InitNodes();

		// A sequence node links to the whole run of parallel nodes after it, and each of those
		// links to the next sequence node.
		Assert.Equal(new MissionNode[] { p1, p2 }, first.nextNodes);
		Assert.Equal(new MissionNode[] { last }, p1.nextNodes);
		Assert.Equal(new MissionNode[] { last }, p2.nextNodes);
		Assert.Empty(last.nextNodes);
		Assert.Equal("p1", p1.name);
		Assert.False(last.s.activeSelf);
		Assert.True(first.isActive && first.s.activeSelf);
		Assert.Same(first, handle.nowTarget);

		Host.Frame();
		Assert.True(first.isActive);
		Host.PressKey(KeyCode.A);
		Host.Frame();

		Assert.False(first.isActive);
		Assert.False(first.s.activeSelf);
		Assert.Equal("first-Finish", first.name);
		Assert.True(p1.isActive && p2.isActive);
		// Both parallel nodes turn active, and the handle's target ends on p2, the later one.
		Assert.Same(p2, handle.nowTarget);
		Assert.False(last.isActive);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SaveNodesThenLoadNodeRebuildsFromResources()
	{
		var a = Node<MissionNode>("NodeA", MissionNode.MissionNodeType.Sequence);
		var b = Node<MissionNode>("NodeB", MissionNode.MissionNodeType.Parallel);
		a.transform.position = new Vector3(1, 2, 3);
		b.transform.eulerAngles = new Vector3(0, 90, 0);
		b.cargoCount = 4;
		// Each prefab sits at loadPath plus the node name, matching the names SaveNodes recorded
		// in child order.
		foreach (string n in new[] { "NodeA", "NodeB" })
		{
			var prefab = new GameObject(n);
			prefab.AddComponent<MissionNode>().nodeName = n;
			Host.RegisterResource("Mission/" + n, prefab);
		}
		handle.loadPath = "Mission/";

		handle.SaveNodes();
		Assert.Equal(new[] { "NodeA", "NodeB" }, handle.nodesSave.Select(d => d.name));
		handle.LoadNode();
		Host.Frame();

		var nodes = handle.GetComponentsInChildren<MissionNode>();
		Assert.Equal(2, nodes.Length);
		// The loaded nodes are new instances from the prefabs, so a is gone; the saved position,
		// rotation, type, cargoCount and handle are set on them.
		Assert.DoesNotContain(a, nodes);
		Assert.Equal(new Vector3(1, 2, 3), nodes[0].transform.position);
		Assert.Equal(90f, nodes[1].transform.eulerAngles.y, 3);
		Assert.Equal(MissionNode.MissionNodeType.Parallel, nodes[1].type);
		Assert.Equal(4, nodes[1].cargoCount);
		Assert.Same(handle, nodes[1].missionHandle);

		// With no prefab at the new path, LoadNode writes a log line naming the missing path
		// instead of throwing.
		handle.loadPath = "Missing/";
		handle.LoadNode();
		Assert.Contains(Host.log, l => l.Contains("Can not find Node Prefab:Missing/NodeA"));
	}
}
