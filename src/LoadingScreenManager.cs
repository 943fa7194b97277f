/*
 * Callers set the static targetScene scene index and then call ShowLoadingScreen. LoadScene starts
 * loading that index asynchronously.
 */
using UnityEngine;

public class LoadingScreenManager : MonoBehaviour 
{
	private static LoadingScreenManager _instance;
	public static LoadingScreenManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<LoadingScreenManager>();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Because it is static, it can be set without an instance; it defaults to scene 0.
	/// </summary>
	public static int targetScene = 0;
	
	public void ShowLoadingScreen()
	{
		animation.Play("ShowLoadingScreen");
	}
	
	public void HideLoadingScreen()
	{
		animation.Play("HideLoadingScreen");
	}
	
	public void LoadScene()
	{
		Application.LoadLevelAsync(targetScene);
	}
}
