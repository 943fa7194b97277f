// Stand-ins for the NGUI interface add-on: a label's text, a sprite's colour, and an alpha tween.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UI2DSprite : MonoBehaviour {
	public Color color;
}

/// <summary>Moves value between from and to over duration seconds, frame by frame.</summary>
public class TweenAlpha : MonoBehaviour {
	public float from, to = 1, duration = 1, value;
	int direction;

	public void ResetToBeginning() { value = from; }
	public void PlayForward() { direction = 1; }
	public void PlayReverse() { direction = -1; }

	void Update() {
		value = Math.Clamp(value + direction * (to - from) / duration * Time.deltaTime, Math.Min(from, to), Math.Max(from, to));
	}
}
