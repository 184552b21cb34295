using UnityEngine;

/// <summary>
/// Sets the volume of the AudioSource beside it; the menu's sound slider runs 0..100.
/// </summary>
public class SoundController : MonoBehaviour
{
	void Start ()
	{
		if (FM.GetOption ("sound") != string.Empty)
		{
			UpdateSound (int.Parse (FM.GetOption ("sound")));
		}
	}

	public void UpdateSound (float value)
	{
		GetComponent<AudioSource> ().volume = value / 100;
	}
}
