/*
 * Runs the title screen as an immediate-mode GUI. Awake restores the saved view distance and
 * window size, and Start sets up the intro sound, saved quality level and volume. OnGUI then draws
 * either the timed intro fade or, once the static Loaded flag is set, the one page chosen by
 * listid. Settings are read and written as strings through FM, where an empty string means the
 * option was never stored. The server pages use Unity's legacy MasterServer and Network APIs, and
 * a successful client connection loads the game scene through OnConnectedToServer.
 */
using UnityEngine;

[System.Serializable]
public class Sounds
{
	public string SoundName;
	public AudioClip File;
}

public class MainMenu : MonoBehaviour {

	public GUIStyle buttonstyle,boxstyle,tabstyle,RedCross;

	private string ServerIP = string.Empty;

	public Texture Background;

	/// <summary>
	/// Selects the page OnGUI draws: 0 main menu, 1 settings, 2 credits, 3 delete-world
	/// confirmation, 4 server list, 5 favourites, 6 direct connect. Any value from 4 up also shows
	/// the server tab bar.
	/// </summary>
	private int listid = 0;

	/// <summary>
	/// Display names indexed by currentLOD, and the same index is passed to
	/// QualitySettings.SetQualityLevel, so entry i labels quality level i.
	/// </summary>
	public static string[] LOD = new string[]{"Minimum","Mittel","Gut","Hervorragend"};

	private Vector2 scrollviewpos;

	private int CurrentResolutionIndex;

	[Multiline]
	public string Credits;

	private bool showRes = false;

	/// <summary>
	/// Seconds of intro shown so far; it selects the fade phase in OnGUI, and the intro ends once
	/// it reaches 10.
	/// </summary>
	private float wait = 0f;

	/// <summary>
	/// Static, so it survives scene loads and the intro plays only once per run of the application.
	/// </summary>
	private static bool Loaded = false;

	private float sliderValue;

	private void Awake()
    {
		// Asks the master server for hosts of this game type early, so the server list may already
		// hold results when that page opens.
		MasterServer.RequestHostList ("GoB-Server");
		Application.targetFrameRate = 300;	//FPS
		// -1 means the current window size is not among the listed resolutions, and it falls back
		// to index 0.
		CurrentResolutionIndex = GetResolutionIndex();
		if (CurrentResolutionIndex == -1) {
			CurrentResolutionIndex = 0;
		}

		if (FM.GetOption ("sight") != string.Empty) {
			// int.Parse throws if the stored value is not a whole number; a missing value gives
			// the default of 5 chunks.
			sliderValue = int.Parse (FM.GetOption ("sight"));
		} else {
			sliderValue = 5;
		}

		// Starts from the current screen state and overrides only the parts that were saved, so a
		// missing width keeps the current width while a saved height still applies.
		int width = Screen.width;
		int height = Screen.height;
		bool isFullscreen = Screen.fullScreen;
		if (FM.GetOption ("width") != string.Empty) {
			width = int.Parse (FM.GetOption ("width"));
		}
		if (FM.GetOption ("height") != string.Empty) {
			height = int.Parse (FM.GetOption ("height"));
		}
		// Any stored value other than the exact strings true and false leaves the current
		// fullscreen state unchanged.
		if (FM.GetOption ("Fullscreen") == "true") {
			isFullscreen = true;
		} else if (FM.GetOption ("Fullscreen") == "false") {
			isFullscreen = false;
		}
		Screen.SetResolution (width, height, isFullscreen);
	}

	public Texture2D fadeOutTexture;	// the texture that will overlay the screen. This can be a black image or a loading graphic
	public float fadeSpeed = 0.1f;		// the fading speed
	public int drawDepth = -1000;		// the texture's order in the draw hierarchy: a low number means it renders on top

	private float alpha = 1.0f; 
	private float fadeDir = -1;		// the direction to fade: in = -1 or out = 1
	public AudioClip introsound;

	private void Start()
    {
		// alpha starts at 0 and fadeIn sets fadeDir to -1, so alpha rises during the first phase
		// of the intro.
		alpha = 0;
		fadeIn ();
		GetComponent<AudioSource> ().PlayOneShot (introsound);
		if (FM.GetOption ("LOD") == string.Empty) {
			FM.SetOption ("LOD", "0");
			currentLOD = 0;
		} else {
			currentLOD = int.Parse(FM.GetOption ("LOD"));
		}

		if (FM.GetOption("sound") == string.Empty)
        {
			FM.SetOption("sound", "100");
			soundValue = 100f;
		}
		else
        {
			soundValue = int.Parse(FM.GetOption("sound"));
        }
		// oldValue mirrors the last volume pushed out, so the settings page calls
		// SoundController.UpdateSound only when the slider actually changes.
		oldValue = soundValue;
	}

	private int currentLOD;

	float oldValue;

	float soundValue;

	private void OnGUI(){

		if (Loaded)
        {
			// Shift+S jumps to the server list from any page, because this check runs before the
			// page is drawn.
			if((Input.GetKey(KeyCode.S)) && (Input.GetKey(KeyCode.LeftShift))){

				listid = 4;

			}


			GUI.DrawTexture (new Rect(0, 0, Screen.width,Screen.height),Background);//Hauptmenü Hintergrund

			if(listid == 0){
				// With a saved seed, the wide button continues the world and a narrow X beside it
				// opens the delete confirmation; 3.5 plus 0.5 sixths of the width equals the 4
				// sixths the other buttons use.
				if (FM.HasSeedFile ()) {
					if (GUI.Button (new Rect (Screen.width / 6, (Screen.height / 6) * 3, (Screen.width / 6) * 3.5f, (Screen.height / 10)), "Fortsetzen", buttonstyle)) {
						Application.LoadLevel ("game");
					}
					if (GUI.Button (new Rect ((Screen.width / 6) + ((Screen.width / 6) * 3.5f), (Screen.height / 6) * 3, (Screen.width / 6) * 0.5f, (Screen.height / 10)), "X", buttonstyle)) {
						listid = 3;
					}
				} else {
					if (GUI.Button (new Rect (Screen.width / 6, (Screen.height / 6) * 3, (Screen.width / 6) * 4, Screen.height / 10), "Spiel starten", buttonstyle)) {
						Application.LoadLevel ("game");
					}
				}
				if (GUI.Button (new Rect (Screen.width / 6, (Screen.height / 6) * 4, (Screen.width / 6) * 4, Screen.height / 10), "Einstellungen", buttonstyle)) {
					listid = 1;
				}
				if (GUI.Button (new Rect (Screen.width / 6, (Screen.height / 6) * 5, (Screen.width / 6) * 4, Screen.height / 10), "Credits", buttonstyle)) {
					listid = 2;
				}
				if (GUI.Button (new Rect ((Screen.width / 15) * 14, 0, (Screen.width / 15), (Screen.width / 15)), string.Empty, RedCross)) {
					Application.Quit();
				}
			}else if (listid == 1) {
				scrollviewpos = GUILayout.BeginScrollView (scrollviewpos, GUILayout.Width (Screen.width), GUILayout.Height (Screen.height));
				GUILayout.Box ("Einstellungen", boxstyle);

				GUILayout.Label ("\n");

				if (GUILayout.Button ("Grafikqualität: " + LOD[currentLOD], buttonstyle))
                {
					// Cycles through the levels and wraps: pressing at index 3 gives 4, which
					// equals LOD.Length, so it becomes 0.
					currentLOD++;
					if(currentLOD == LOD.Length)
                    {
						currentLOD = 0;
					}
					QualitySettings.SetQualityLevel (currentLOD);
				}
				GUILayout.Label ("\n");
				GUILayout.Box ("Sichtweite: " + sliderValue + " Chunks", boxstyle);
				sliderValue = GUILayout.HorizontalSlider (sliderValue, 3f, 20f);
				// Rounding keeps the view distance a whole number of chunks from 3 to 20, which
				// World multiplies by its chunk width.
				sliderValue = Mathf.Round (sliderValue);
				GUILayout.Label ("\n");
				// Window mode and resolution are saved as soon as they change, while view
				// distance, quality and volume are saved only when Zurück is pressed.
				if (Screen.fullScreen == true) {
					if (GUILayout.Button ("Fenstermodus", buttonstyle)) {
						Screen.fullScreen = false;
						FM.SetOption ("Fullscreen", "false");
					}
				} else {
					if (GUILayout.Button ("Vollbild", buttonstyle)) {
						Screen.fullScreen = true;
						FM.SetOption ("Fullscreen", "true");
					}
				}
				GUILayout.Label ("\n");
				if (GUILayout.Button ("Auflösung", buttonstyle)) {
					if (showRes == false) {
						showRes = true;
					} else {
						showRes = false;
					}
				}
				if (showRes == true) {
					Resolution[] resos = Screen.resolutions;
					foreach (Resolution reso in resos) {
						if (GUILayout.Button (reso.width + "x" + reso.height, buttonstyle)) {
							// Keeps the current fullscreen state and stores width and height as
							// strings, which Awake reads back on the next start.
							Screen.SetResolution (reso.width, reso.height, Screen.fullScreen);
							FM.SetOption ("width", reso.width + string.Empty);
							FM.SetOption ("height", reso.height + string.Empty);
						}
					} 
				}	

				GUILayout.Label ("\n");
				GUILayout.Box ("Sound: " + soundValue + "%", boxstyle);
				soundValue = GUILayout.HorizontalSlider (soundValue, 0f, 100f);
				soundValue = Mathf.Round (soundValue);
				// Comparing with oldValue stops the volume being pushed to every SoundController
				// on each of the several OnGUI calls per frame.
				if (oldValue != soundValue) {
					foreach(SoundController sound in FindObjectsOfType<SoundController>()){
						sound.UpdateSound(soundValue);
					}
					oldValue = soundValue;
				}

				GUILayout.Label ("\n");
				if (GUILayout.Button ("Zurück", buttonstyle, GUILayout.Height (Screen.height / 10))) {
					listid = 0;
					showRes = false;
					FM.SetOption ("sight", sliderValue + string.Empty);
					FM.SetOption ("LOD", currentLOD + string.Empty);
					FM.SetOption ("sound", soundValue + string.Empty);
					scrollviewpos = new Vector2 (0, 0);
				}

				GUILayout.EndScrollView ();

			} else if (listid == 2) {
				scrollviewpos = GUILayout.BeginScrollView (scrollviewpos, GUILayout.Width (Screen.width), GUILayout.Height (Screen.height));
				GUILayout.Box (Credits, boxstyle);

				if (GUILayout.Button ("Zurück", buttonstyle, GUILayout.Height (Screen.height / 10))) {
					listid = 0;
					scrollviewpos = new Vector2 (0, 0);
				}

				GUILayout.EndScrollView ();

			} else if (listid == 3) {
				// Ja calls FM.ResetWorld and returns to the main page, where FM.HasSeedFile
				// decides whether Fortsetzen or Spiel starten is shown.
				GUI.Box (new Rect (Screen.width / 8, (Screen.height / 5) * 2, (Screen.width / 8) * 6, Screen.height / 10), "Möchtest du die Welt wirklich löschen?", boxstyle);
				if (GUI.Button (new Rect (Screen.width / 8, (Screen.height / 5) * 3, (Screen.width / 8) * 2, Screen.height / 10), "Ja", buttonstyle)) {
					FM.ResetWorld ();
					listid = 0;
				}
				if (GUI.Button (new Rect ((Screen.width / 8) * 5, (Screen.height / 5) * 3, (Screen.width / 8) * 2, Screen.height / 10), "Nein", buttonstyle)) {
					listid = 0;
				}

			} else if (listid >= 4) { // öffne ServerListe
				if (GUI.Button(new Rect(0, 0, ((Screen.width / 5)*1), ((Screen.height / 15)*1)),"Serverliste", tabstyle))
				{
					listid = 4;

				}

				if (GUI.Button(new Rect((Screen.width / 5), 0, ((Screen.width / 5)*1), ((Screen.height / 15)*1)),"Favoriten", tabstyle))
				{
					listid = 5;

				}

				//directconnect
				if (GUI.Button(new Rect((Screen.width / 5)*2, 0, ((Screen.width / 5)*1), ((Screen.height / 15)*1)),"Direkt verbinden", tabstyle))
				{
					listid = 6;

				}

				if(listid == 4 || listid == 5)
				{
					if (GUI.Button(new Rect((Screen.width / 5)*4, 0, ((Screen.width / 5)*1), ((Screen.height / 15)*1)),"Aktualisieren", tabstyle))
					{
						MasterServer.RequestHostList ("GoB-Server");
					}


				}

				// Leaving the server pages drops any client connection before returning to the
				// main page.
				if(GUI.Button (new Rect(Screen.width-50, Screen.height-50,50,50), string.Empty, RedCross)){
					if (Network.isClient) {
						Network.Disconnect ();
					}
					listid = 0;
				}

				GUILayout.BeginArea (new Rect (0, Screen.height / 15, Screen.width, Screen.height-(Screen.height / 15)));
				if (listid == 4) {
					// PollHostList returns the hosts received so far for the last request;
					// Aktualisieren sends a new request.
					HostData[] liste = MasterServer.PollHostList ();

					foreach (HostData hd in liste) {
						GUILayout.BeginHorizontal (GUILayout.Width (Screen.width));
						// Both the player count and the limit are shown one lower than the host
						// reports, e.g. 3 connected of 8 reads as [2 / 7].
						string status = hd.gameName + " [" + (hd.connectedPlayers - 1) + " / " + (hd.playerLimit - 1) + "] \n" + hd.comment;
						if (GUILayout.Button (status, tabstyle)) {
							Network.Connect (hd);
						}
						GUILayout.EndHorizontal ();
					}
				} else if (listid == 5) { // Favoriten
				} else if (listid == 6) { // Direkt Verbinden
					GUILayout.BeginVertical (GUILayout.Width (Screen.width));
						ServerIP = GUILayout.TextField (ServerIP, boxstyle);
					if (GUILayout.Button ("Connect", buttonstyle)) {
						// Only the part before the first colon is compared, so an entry written as
						// host:port is matched by host alone and the port is ignored.
						string ip = ServerIP.Split(':') [0];
						// A loopback entry is swapped for this machine's own address so it can
						// match a host on this machine as the master server lists it.
						if (ip == "localhost" || ip == "127.0.0.1") {
							ip = Network.player.ipAddress;
						}

						bool serverFounded = false;
						// The request completes asynchronously, so the poll right after it
						// searches the list already received, and every host with a matching
						// address is connected to.
						MasterServer.RequestHostList ("GoB-Server");
						HostData[] liste = MasterServer.PollHostList ();
						foreach (HostData hd in liste) {
							foreach (string s in hd.ip) {
								if (s == ip) {
									serverFounded = true;
									Network.Connect (hd);
								}
							}
						}
						if (serverFounded) {
							print ("Founded Server!");
						}
					}
					GUILayout.EndVertical ();
				}
				GUILayout.EndArea ();
			}
		}
        else
        {
			// Any key skips the intro and restarts the audio from the beginning.
			if (Input.anyKeyDown) {
				Loaded = true;
				GetComponent<AudioSource> ().Stop ();
				GetComponent<AudioSource> ().Play ();
			} else {
				GetComponent<AudioSource> ().Pause ();
				// OnGUI runs for several events a frame; the timeline advances on the repaint alone.
				float step = Event.current.type == EventType.Repaint ? Time.deltaTime : 0;
				// With fadeSpeed 0.1 and fadeDir -1, alpha rises 0.1 per second to 0.45 at 4.5 s,
				// falls 0.2 per second to 0.15 at 6 s, rises to 0.45 at 7.5 s, then falls and
				// clamps at 0 before the menu opens at 10 s.
				if (wait >= 4.5f) {
					if (wait >= 6f && wait <= 7.5f) {
						alpha -= fadeDir * fadeSpeed * (step*2);
						alpha = Mathf.Clamp01 (alpha);
					} else {
						alpha += fadeDir * fadeSpeed * (step*2);
						alpha = Mathf.Clamp01 (alpha);
					}
				} else {
					alpha -= fadeDir * fadeSpeed * step;
					alpha = Mathf.Clamp01 (alpha);
				}
				GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, alpha);		
				GUI.depth = drawDepth;					
				GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), fadeOutTexture);
				//Wait
				if (wait >= 10) {
					Loaded = true;
					GetComponent<AudioSource> ().Play ();
					return;
				}
				wait += step;
			}
		}
	}

	/// <summary>
	/// Returns the index in Screen.resolutions of the first entry matching the current width and
	/// height, or -1 when none matches.
	/// </summary>
	public int GetResolutionIndex() {
		for (int i = 0; i < Screen.resolutions.Length; i++) {
			if (Screen.width == Screen.resolutions[i].width
				&& Screen.height == Screen.resolutions[i].height)
				return i;
		}
		return -1;
	}


	/// <summary>
	/// fadeDir -1 makes the intro's first phase raise alpha; fadeOut sets it to 1, which reverses
	/// the direction of every phase.
	/// </summary>
	public void fadeIn() {
		fadeDir = -1;	
	}

	public void fadeOut() {
		fadeDir	= 1;
	}

	/// <summary>
	/// Unity calls this on the client once Network.Connect succeeds, so both the server list and
	/// direct connect lead into the game scene.
	/// </summary>
	private void OnConnectedToServer()
    {
		Application.LoadLevel ("game");
	}
}
