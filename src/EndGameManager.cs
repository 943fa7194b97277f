/*
 * Runs the ending as one coroutine. It stops the game clock and types the ending text one
 * character every 0.1 s. It then reveals the run time, the best time and a letter rank in turn,
 * each with a "Slam" sound. The best time in PlayerPrefs is updated before it is shown. Once the
 * instructions appear, a second coroutine waits for Space and loads scene 1 through the loading
 * screen.
 */
using UnityEngine;
using System.Collections;

using DarkTonic.MasterAudio;

public class EndGameManager : MonoBehaviour {

	private string endingString = ".. PRIZONER ZERO HAS ESCAPED.";	

	public UILabel endingLabel;

	public GameObject timeDisplay;
	public UILabel timeLabel;
	
	public GameObject bestTimeDisplay;
	public UILabel bestTimeLabel;
	
	public GameObject rankDisplay;
	public UILabel rankLabel;
	
	public GameObject instructions;

	void Start () {
		StartCoroutine("ShowEnding");
	}

	IEnumerator ShowEnding () {

		// Stopping the clock first freezes GameManager.gameTime, so every later read in this
		// sequence sees the same value.
		if(GameManager.Instance){	
			GameManager.Instance.StopTime();
		}
		
		yield return new WaitForSeconds(2);
		
		for(int i = 0; i < endingString.Length; i++){
			char character = endingString[i];
			
			endingLabel.text += character;

			MasterAudio.PlaySoundAndForget("Tick");
			
			
			yield return new WaitForSeconds(.1f);
		}


		yield return new WaitForSeconds(2);



		MasterAudio.PlaySoundAndForget("Slam");
		timeLabel.text = ConvertToTimeString(GameManager.gameTime);
		timeDisplay.SetActive(true);

		yield return new WaitForSeconds(1);

		// A new best is saved only when the run is strictly faster; the first finished run always
		// sets it.
		if(PlayerPrefs.HasKey("BestTime")){
			if(GameManager.gameTime < PlayerPrefs.GetFloat("BestTime")){
				PlayerPrefs.SetFloat("BestTime", GameManager.gameTime);
			}
			
		}else{
			PlayerPrefs.SetFloat("BestTime", GameManager.gameTime);
		}

		MasterAudio.PlaySoundAndForget("Slam");
		bestTimeLabel.text = ConvertToTimeString(PlayerPrefs.GetFloat("BestTime"));
		bestTimeDisplay.SetActive(true);


		yield return new WaitForSeconds(1);


		MasterAudio.PlaySoundAndForget("Slam");
				
		// Rank bounds in seconds: below 240 is S, below 420 A, below 540 B, below 660 C, below 780
		// D, below 900 E, otherwise F. Example: 500 seconds gives B.
		if(GameManager.gameTime < 240){
			rankLabel.text = "S";
		}else if(GameManager.gameTime < 420){
			rankLabel.text = "A";
		}else if(GameManager.gameTime < 540){
			rankLabel.text = "B";
		}else if(GameManager.gameTime < 660){
			rankLabel.text = "C";
		}else if(GameManager.gameTime < 780){
			rankLabel.text = "D";
		}else if(GameManager.gameTime < 900){
			rankLabel.text = "E";
		}else{
			rankLabel.text = "F";
		}

		rankDisplay.SetActive(true);
		
		yield return new WaitForSeconds(2);
		
		instructions.SetActive(true);

		StartCoroutine ("ListenForInputs");
	}

	string ConvertToTimeString(float time){
		// Example: 125.7 gives minutes 2 and seconds 5, formatted "02:05".
		int minutes = Mathf.FloorToInt(time / 60);
		int seconds = Mathf.FloorToInt(time - (minutes * 60));
		return string.Format("{0:00}:{1:00}", minutes, seconds);
	}

	IEnumerator ListenForInputs () {
	
		// Polls once per frame; the break ends the coroutine, so the loading screen is requested
		// only once.
		while(true){
			if(Input.GetKeyDown(KeyCode.Space)){
				MasterAudio.PlaySoundAndForget("Confirm");
				LoadingScreenManager.targetScene = 1;
				LoadingScreenManager.Instance.ShowLoadingScreen();
				break;
			}

			yield return null;
		}

	}
}
