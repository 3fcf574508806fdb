/*
 * Serializable lookup entry that pairs an input map vector with matching arrays of output yaw
 * angles and output vectors.
 */
using System;
using UnityEngine;

[Serializable]
public class MapData
{
	public Vector2 inMap;

	public float[] outRotate;

	public Vector2[] outMap;
}
