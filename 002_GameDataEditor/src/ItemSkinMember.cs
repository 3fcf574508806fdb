/*
 * Serializable skin entry whose GetNewItem picks one prefab at random; ItemSkin uses density as
 * the spawn chance.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemSkinMember
{
	public string skinName;

	public float density = 1f;

	public GameObject[] skinList;

	public GameObject GetNewItem()
	{
		return skinList[UnityEngine.Random.Range(0, skinList.Length)];
	}
}
