/*
 * Drives a white overlay's alpha tween. FadeToWhite replays it from its beginning, while
 * FlashWhite sets alpha to 1 and plays it backwards.
 */
using UnityEngine;

public class WhiteFlashManager : MonoBehaviour 
{
	public TweenAlpha tweenAlpha;
	
	private static WhiteFlashManager _instance;
	public static WhiteFlashManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<WhiteFlashManager>();
			}
			return _instance;
		}
	}
	
	public void FadeToWhite()
	{
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();
	}
	
	public void FlashWhite()
	{
		tweenAlpha.value = 1f;
		tweenAlpha.PlayReverse();
	}
}
