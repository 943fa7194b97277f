/*
 * Holding "Up" or "Down" raises or lowers the material's "_blurSizeXY" by one unit per second,
 * kept within 0 to 20. The current value is shown in an on-screen text box.
 */
using UnityEngine;

public class BlurControl : MonoBehaviour {


	float value;

	void Start () {
		value = 0;
		// Starting at 0 means the material always begins unblurred, whatever value it held before.
		transform.renderer.material.SetFloat("_blurSizeXY", value);
	}
	
	void Update () {
		if(Input.GetButton ("Up"))
		{
			value += Time.deltaTime;
			
			if(value > 20)
			{
				value = 20;
			}
			transform.renderer.material.SetFloat("_blurSizeXY", value);
		}
		else if(Input.GetButton ("Down"))
		{
			value -= Time.deltaTime;
			value = value % 20;
			
			if(value < 0)
			{
				value = 0;
			}
			transform.renderer.material.SetFloat("_blurSizeXY", value);
		}
	}
	
	void OnGUI()
	{
		GUI.TextArea(new Rect(10,10,200,50)	, "Press the 'Up' and 'Down' arrows \nto interact with the blur plane\nCurrent value: " + value );
	}
}
