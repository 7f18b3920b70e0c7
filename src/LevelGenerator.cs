/*
 * Builds LevelData for a level number, always starting the player at (1, 1).
 */
using UnityEngine;

public class LevelGenerator {
	public LevelGenerator(GameController g) {
		gc = g;
	}

	private GameController gc;

	public LevelData GenerateLevel(int level) {
		LevelData result = new LevelData(level);
		result.StartPosition = new Vector2(1, 1);
		
		return result;
	}
}
