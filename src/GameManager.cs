/*
 * Persistent singleton holding shared static game state: the player transform, kills and run time.
 * gameTime grows every frame while the clock runs. Start keeps the object across scene loads and
 * loads scene 1 after 0.1 s. StartTime zeroes the clock, while ResumeTime, PauseTime and StopTime
 * only switch it on or off.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public static Transform playerTransform;
	public static bool shiftEnabled;
	public static bool fireEnabled;



#region TIME VARIABLESS
	public static int kills;
	public static float gameTime;
	private bool gameTimeInProgress;
#endregion



#region DEBUGING VARIABLES
public static bool debugOn = false;
#endregion

	private static GameManager _instance;
	/// <summary>
	/// On first access it finds the scene's GameManager. It returns null if there is none, which
	/// callers such as BestTimeDisplay and EndGameManager test before use.
	/// </summary>
	public static GameManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<GameManager>();
			}
			return _instance;
		}
	}

	void Start () {
		DontDestroyOnLoad(gameObject);
		Application.targetFrameRate = 60;

		Invoke (	"LoadTitleScene", .1f);
	}




	#region GLOBAL GAME FUNCTIONS
	void LoadTitleScene(){
		Application.LoadLevel(1);
	}
	#endregion



#region GAMETIME CONTROLS
	public void StartTime(){
		gameTime = 0;
		gameTimeInProgress = true;
	}
	public void ResumeTime(){
		gameTimeInProgress = true;
	}
	public void PauseTime(){
		gameTimeInProgress = false;
	}
	public void StopTime(){
		gameTimeInProgress = false;
	}
	
	
	void Update () {
		if(gameTimeInProgress){
			gameTime += Time.deltaTime;
		}
	}
	
	
#endregion
	
}
