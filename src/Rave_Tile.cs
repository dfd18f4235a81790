/*
 * Holds one grid tile's scene references with its row, column, owner, lock, type, counter and
 * active flags as a serializable plain record.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class Rave_Tile
{
	public GameObject obj = null;
	public Transform transform = null;
	public MeshRenderer renderer = null;
	public rave_dynamic_tile dyn = null;
	public bool accessible = true;
	public int row;
	public int col;
	public int owner = 0;
	public bool locked = false;
	public int type = 0;
	public int counter = 0;
	public bool active = false;
}
