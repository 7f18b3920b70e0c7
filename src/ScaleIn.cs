/*
 * On start, tweens from StartScale back to the current scale over ScaleTime with easeOutQuad.
 */
using UnityEngine;

public class ScaleIn : MonoBehaviour {
	public Vector3 StartScale;
	public float ScaleTime;
	// Use this for initialization
	void Start () {
	 	iTween.ScaleFrom(gameObject, 
					     iTween.Hash("scale",StartScale,"time",ScaleTime,"easetype", iTween.EaseType.easeOutQuad));
	}
	
}
