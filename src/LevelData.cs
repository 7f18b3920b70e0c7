/*
 * Holds a level's number, end and victory flags, start position and an initially empty transform
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelData {

	public LevelData(int level) {
		Level = level;
		Transforms = new List<Transform>();
	}
	
	public int Level { get; set; }
	public bool Over { get; set; }
	public bool Victory { get; set; }
	public Vector2 StartPosition { get; set; }
	public List<Transform> Transforms { get; set; }
}
