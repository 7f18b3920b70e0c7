 /*
  * Places the game controller's Player transform at the level's start position.
  */
 using UnityEngine;

public class LevelInstantiator {
	public LevelInstantiator(GameController g) {
		gc = g;
	}

	GameController gc;

	public void InstantiateLevel(LevelData level) {
		gc.Player.position = level.StartPosition;
	}
}
