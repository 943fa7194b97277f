/*
 * Shows the saved best time as "BEST TIME | mm:ss" each time the object is enabled. It hides the
 * object when no best time has been saved yet. Nothing happens unless a GameManager instance
 * exists.
 */
using UnityEngine;

public class BestTimeDisplay : MonoBehaviour {

	public UILabel bestTimeLabel;

	private int minutes;
	private int seconds;
	
	
	void OnEnable(){
		
		if(GameManager.Instance){
			
			if(PlayerPrefs.HasKey("BestTime")){
				
				
				gameObject.SetActive(true);
				if(GameManager.Instance){
					minutes = Mathf.FloorToInt(PlayerPrefs.GetFloat("BestTime") / 60);
					seconds = Mathf.FloorToInt(PlayerPrefs.GetFloat("BestTime") - (minutes * 60));
					
					bestTimeLabel.text = "BEST TIME | " + string.Format("{0:00}:{1:00}", minutes, seconds);
				}
			}else{
				
				
				gameObject.SetActive(false);
			}
		}
	}
	
}
