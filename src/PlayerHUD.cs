/*
 * Plays damage feedback on the HUD. Each call refreshes the health label from Player.playerHP and
 * shakes all cameras. It also enables an RGB-split effect whose angle spins every frame for 0.3
 * seconds before it is switched off.
 */
using UnityEngine;
using System.Collections;
using Thinksquirrel.Utilities;

public class PlayerHUD : MonoBehaviour 
{
	public UILabel playerHealthLabel;
	public CC_RGBSplit chromaticAbberation;
	public float cAbberationSpeed;
	
	private static PlayerHUD _instance;
	public static PlayerHUD Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<PlayerHUD>();
			}
			return _instance;
		}
	}
	
	public void PlayDamageFeedback()
	{
		// Both coroutines are stopped first, so a hit during an earlier sequence restarts the
		// 0.3-second window instead of leaving two spinning loops.
		StopCoroutine("QueueDamageFeedback");
		StopCoroutine("AnimateChromaticAbberation");
		StartCoroutine("QueueDamageFeedback");
	}
	
	IEnumerator QueueDamageFeedback()
	{
		playerHealthLabel.text = Player.playerHP.ToString() + "%";
		CameraShake.ShakeAll(CameraShake.ShakeType.CameraMatrix, 3, new Vector3(3f, 3f, 3f), new Vector3(3f, 3f, 3f), 0.3f, 25f, 1f, 1f, true);
		chromaticAbberation.enabled = true;
		StartCoroutine("AnimateChromaticAbberation");
		yield return new WaitForSeconds(0.3f);
		chromaticAbberation.enabled = false;
		StopCoroutine("AnimateChromaticAbberation");
	}
	
	IEnumerator AnimateChromaticAbberation()
	{
		while (true)
		{
			chromaticAbberation.angle += Time.deltaTime * cAbberationSpeed;
			yield return null;
		}
	}
}
