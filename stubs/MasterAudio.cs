// Stand-in for the MasterAudio sound add-on (DarkTonic.MasterAudio): plays nothing, records each sound
// asked for, in order, for the host to read.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio {

public class MasterAudio {
	public static readonly List<string> played = new List<string>();
	public static void PlaySoundAndForget(string sType) { played.Add(sType); }
	public static void PlaySound3DAtVector3(string sType, Vector3 sourcePosition) { played.Add(sType); }
	public static void PlaySound3DAtVector3AndForget(string sType, Vector3 sourcePosition) { played.Add(sType); }
}
}
