/*
 * Runs a once-per-second countdown from 60, begun by StartCount, and shows the remaining time in a
 * Text component on each tick. At zero it plays the buzzer once and stops the repeating tick, then
 * calls GameManager.Instance.GameOver one second later.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class CountDown : MonoBehaviour {


	public static CountDown Instance;

	public static float count = 0f;
	public int countDown = 0;
	
	public static bool hasPlayedBuzzer = false;
	public static float endTime = 0;

	Text textMesh;
	

	void TimeUpdate(float time) {

		count += time;
	}
	
	void Awake() {
		Instance = this;
	}
	
	void Start() {
		textMesh = GetComponent<Text> ();
		hasPlayedBuzzer = false;
	}
	
	public void StartCount() {
		count = 60f;
		InvokeRepeating("CountDownTick", 1F, 1F);
	}
	
	void CountDownTick() {
		// Decrements and tests in one step; starting from 60, this is true on the 60th tick.
		if ((count = count - 1F) == 0F) {
			if(!hasPlayedBuzzer){
				GameObject.Find("SoundGameOver").GetComponent<AudioSource>().Play();
				hasPlayedBuzzer = true;
				StartCoroutine("GameOver");
			}

			CancelInvoke("CountDownTick");
		}
		if(!hasPlayedBuzzer)
			textMesh.text = "TIME : " + count.ToString(); 

		
	}

	IEnumerator GameOver(){
		yield return new WaitForSeconds(1);
		GameManager.Instance.GameOver ();
	}

}
