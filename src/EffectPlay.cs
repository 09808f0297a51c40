/*
 * Deactivates its own GameObject once playing_duration seconds pass after each enable, so every
 * reactivation shows only briefly.
 */
using UnityEngine;

public class EffectPlay : MonoBehaviour {

	private float playing_start_time;
	public float playing_duration = 0.1f;

	void Start () {

	}

	void OnEnable()
	{
		playing_start_time = Time.time;
	}

	void Update () 
	{
		if(this.gameObject.activeSelf){
			if (Time.time - playing_start_time > playing_duration){
				this.gameObject.SetActive (false);
			}
		}
	}
}
