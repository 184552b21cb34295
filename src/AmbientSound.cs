/*
 * Plays BirdSounds in order, one every 6.5 seconds of locked-cursor time once the player has
 * loaded, and wraps to the first clip after the last.
 */
using UnityEngine;
public class AmbientSound : MonoBehaviour
{
	public AudioClip[] BirdSounds;
	private float TimeCounter;
	private float TimeToSound = 6.5f;
	private int birdsound;
	void Update ()
	{
		if (Screen.lockCursor)
		{
			if (!PlayerIO.currentPlayerIO.Loaded)
			{
				// The timer pauses until loading finishes.
				return;
			}
			if (TimeCounter >= TimeToSound)
			{
				audio.PlayOneShot (BirdSounds [birdsound]);
				if (birdsound == BirdSounds.Length - 1)
				{
					birdsound = 0;
				}
				else
				{
					birdsound ++;
				}
				TimeCounter = 0;
			}
			else
			{
				TimeCounter += Time.deltaTime;
			}
		}
	}
}
