/*
 * Pairs a wave prefab with the inclusive difficulty range in which it may spawn.
 */
using UnityEngine;

[System.Serializable]
public struct WaveDepths {
	public int FirstDepth;
	public int LastDepth;
	public Transform WavePrefab;
}
