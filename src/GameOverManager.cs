/*
 * Runs the game-over screen. ShowGameOverPanel pauses time through GameManager, plays a shutdown
 * sound and this object's animation. StartListeningForInputs then polls every frame for a key.
 * Space resumes time and reloads the current scene, while Escape stops time and loads scene 1.
 * Both hand the chosen scene to LoadingScreenManager.
 */
using UnityEngine;
using System.Collections;

using DarkTonic.MasterAudio;

public class GameOverManager : MonoBehaviour 
{
	public Color[] backgroundColor;
	public UI2DSprite colorSlide;
	private bool receivedInput;
	
	private static GameOverManager _instance;
	public static GameOverManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<GameOverManager>();
			}
			return _instance;
		}
	}
	
	public void ShowGameOverPanel()
	{
		if (GameManager.Instance) GameManager.Instance.PauseTime();
		MasterAudio.PlaySoundAndForget("Shutdown");
		animation.Play();
	}
	
	public void AssignRandomColor()
	{
		colorSlide.color = backgroundColor[Random.Range(0, backgroundColor.Length)];
	}
	
	public void StartListeningForInputs()
	{
		StartCoroutine("ListenForInputs");
	}
	
	private IEnumerator ListenForInputs()
	{
		while (true)
		{
			// receivedInput is never cleared, so only the first Space or Escape press acts; the
			// loop keeps running but ignores later keys.
			if (!receivedInput)
			{
				if (Input.GetKeyDown(KeyCode.Space))
				{
					receivedInput = true;
					MasterAudio.PlaySoundAndForget("Confirm");
					if (GameManager.Instance)
						GameManager.Instance.ResumeTime();
					LoadingScreenManager.targetScene = Application.loadedLevel;
					LoadingScreenManager.Instance.ShowLoadingScreen();
				}
				
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					receivedInput = true;
					MasterAudio.PlaySoundAndForget("Confirm");
					if (GameManager.Instance)
						GameManager.Instance.StopTime();
					LoadingScreenManager.targetScene = 1;
					LoadingScreenManager.Instance.ShowLoadingScreen();
				}
			}
			yield return null;
		}
	}
}
