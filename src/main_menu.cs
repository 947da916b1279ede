/*
 * Runs a menu drawn with Unity's immediate-mode GUI on a fixed 800x1280 canvas that is scaled to
 * the screen, with splash, main, help, mode-choice, course-choice and quit-confirm screens. Six
 * bool flags choose which screen OnGUI draws, and each transition sets them as a group so that at
 * most one is true; locked adds an overlay on the course screen. Start shows a banner and runs
 * udfstart, which may wait through a three-second splash, then starts music and opens the main
 * screen. Update maps Escape to back navigation, and the PlayerPrefs keys "music" and "sound" (0
 * meaning on) gate all audio.
 */
using UnityEngine;
using System.Collections;

public class main_menu : MonoBehaviour {
	/// <summary>
	/// Design resolution. OnGUI divides the real screen size by these values, so every Rect below
	/// is written in 800x1280 units.
	/// </summary>
	private float native_width=800;
	private float native_height=1280;

	public GUIStyle btn;
	public GUIStyle play;
	public GUIStyle sound_on;
	public GUIStyle sound_off;
	public GUIStyle music_on;
	public GUIStyle music_off;
	public GUIStyle help;
	public GUIStyle btn_practice;
	public GUIStyle btn_timeattack;
	public GUIStyle btn_golfground;
	public GUIStyle btn_greenmeadows;
	public GUIStyle btn_greenpark;
	public GUIStyle btn_mountain;
	public GUIStyle tryme;
	public GUIStyle yes;
	public GUIStyle no;
	public GUIStyle back;

	public Texture bg;
	public Texture quit_bg;
	public Texture help_bg;
	public Texture help_text;
	public Texture splash;
	public Texture dark;
	public Texture unlock_bg;
	public Texture rg;
    
    public AudioClip bg_music;
	public AudioClip click_sound;

	/// <summary>
	/// Screen selectors read by the if/else chain in OnGUI and by Update. Set them together, or two
	/// screens would compete and only the first in the chain would be drawn.
	/// </summary>
	bool ishelp=false;
	bool isplay=false;
	bool ismode=false;
	bool isobj=false;
	bool isquit=false;
	bool issplash=false;
	/// <summary>
	/// Set by the three course buttons that do not load a scene. It shows the unlock panel in place
	/// of the course buttons, and Escape or back clears only this flag.
	/// </summary>
	bool locked=false;

	/// <summary>
	/// Static, so it keeps its value across scene loads and the PlayerPrefs flag set on Play is
	/// written only once per run.
	/// </summary>
	public static bool OnLoad;
	private AdsManager manager;
	
	void Start () {	
		manager = AdsManager.SharedObject();
		manager.ShowBanner();
		// WaitForSeconds in udfstart uses scaled time, so a timeScale left at 0 would keep the
		// splash up forever.
		Time.timeScale=1;
		// The splash is shown only while gm_Controller.splash is false; this class never sets that
		// flag itself.
		if(!gm_Controller.splash){
			issplash=true;
			isplay=false;
			ishelp=false;
			ismode=false;
			isobj=false;
			isquit=false;
		}
		StartCoroutine(udfstart());
	}
	
	IEnumerator udfstart(){
		// With no wait, the coroutine finishes inside StartCoroutine, and the main screen shows
		// from the first frame.
		if(!gm_Controller.splash)	yield return new WaitForSeconds(3);
		// GetInt returns 0 for a missing key, so music is on by default.
		if(PlayerPrefs.GetInt("music")==0){
			audio.loop=true;
			audio.clip=bg_music;
			audio.Play();
		}
		issplash=false;
		isplay=true;
		ishelp=false;
		ismode=false;
		isobj=false;
		isquit=false;
	}

	void Update () {
	        // The order of checks matters. locked is tested before ismode and isobj so that Escape
	        // closes only the unlock overlay. The splash has no branch, so Escape does nothing
	        // there.
	        if (Input.GetKeyDown (KeyCode.Escape)) {
				if(PlayerPrefs.GetInt("sound")==0) audio.PlayOneShot(click_sound);
		        if(isplay){
					isplay=false;
					ishelp=false;
					ismode=false;
					isobj=false;
					isquit=true;
					
				}
            else if (locked) {
					locked=false;
					
				}
				else if(ismode){
					isplay=true;
					ishelp=false;
					ismode=false;
					isobj=false;
					isquit=false;
				}
				else if(isobj){
					isplay=false;
					ishelp=false;
					ismode=true;
					isobj=false;
					isquit=false;
				}
		        else if(isquit){
					isplay=true;
					ishelp=false;
					ismode=false;
					isobj=false;
					isquit=false;
				}
				else if(ishelp){
					isplay=true;
					ishelp=false;
					ismode=false;
					isobj=false;
					isquit=false;
				}
				
			}
			
	}
	
	void OnGUI () {
		//Scale GUI to native resolution
		float resx = Screen.width / native_width;
		// For example, a 1080x1920 screen gives resx 1.35 and resy 1.5. The scale is not uniform,
		// so other aspect ratios stretch the layout.
		float resy = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(resx, resy, 1));
		//((GUI visibles))--------------------------
		if(issplash){
			GUI.DrawTexture (new Rect (0, 0 ,native_width, native_height), splash);
		}else if(ishelp){
			GUI.DrawTexture (new Rect (0, 0 ,native_width, native_height), bg);
            GUI.DrawTexture(new Rect(50, 100, native_width-100, native_height-100), help_bg);
			GUI.DrawTexture(new Rect(95, 280, 627, 865), help_text);

			if (GUI.Button(new Rect(native_width/2-80,native_height-120,160,86),string.Empty,back)){
				if(PlayerPrefs.GetInt("sound")==0) audio.PlayOneShot(click_sound);
                isplay = true;
                ishelp = false;
                ismode = false;
                isobj = false;
                isquit = false;
            }

		}else if(isplay){
			GUI.DrawTexture (new Rect (0, 0 ,native_width, native_height), bg);
			GUI.DrawTexture (new Rect (native_width/2-rg.width/2, 120 ,rg.width, rg.height), rg);
			// Opens an external store page in the system browser.
			if (GUI.Button (new Rect (0, native_height-256, 256, 256),string.Empty,tryme)) {
				Application.OpenURL("https://store.example/apps/dev?id=0000000000000000000");
			}
			if (GUI.Button (new Rect (native_width/2-145, native_height/2-145, 290, 290),string.Empty,play)) {
				// Only the first Play press of the process writes this PlayerPrefs key.
				if(!OnLoad){
						PlayerPrefs.SetInt("HeyZapInterstitial",1);
						OnLoad=true;
					}
				if(PlayerPrefs.GetInt("sound")==0) audio.PlayOneShot(click_sound);
                isplay = false;
                ishelp = false;
                ismode = true;
                isobj = false;
                isquit = false;
            }
			// The button shows the current music state. Pressing it flips the pref and stops or
			// restarts the looping clip at once.
			if(PlayerPrefs.GetInt("music")==0){
				if (GUI.Button (new Rect (native_width/2-276, native_height-400, 166, 166),string.Empty,music_on)) {
					if(PlayerPrefs.GetInt("sound")==0) audio.PlayOneShot(click_sound);
		            PlayerPrefs.SetInt("music",1);
		            audio.Stop();
		        }
			}else{
		        if (GUI.Button (new Rect (native_width/2-276, native_height-400, 166, 166),string.Empty,music_off)) {
					if(PlayerPrefs.GetInt("sound")==0) audio.PlayOneShot(click_sound);
		            PlayerPrefs.SetInt("music",0);
					audio.loop=true;
					audio.clip=bg_music;
					audio.Play();
		        }
			}

			if(PlayerPrefs.GetInt("sound")==0){
		        if (GUI.Button (new Rect (native_width/2-83, native_height-400, 166, 166),string.Empty,sound_on)) {
					// The click plays before the flip, so turning sound off still clicks, while
					// the branch at 190 turns it on silently because "sound" is still 1 there.
					if(PlayerPrefs.GetInt("sound")==0) audio.PlayOneShot(click_sound);
		            PlayerPrefs.SetInt("sound",1);
		        }
			}else{
		        if (GUI.Button (new Rect (native_width/2-83, native_height-400, 166, 166),string.Empty,sound_off)) {
					if(PlayerPrefs.GetInt("sound")==0) audio.PlayOneShot(click_sound);
		            PlayerPrefs.SetInt("sound",0);
		        }
			}

			if (GUI.Button (new Rect (native_width/2+110, native_height-400, 166, 166),string.Empty,help)) {
				if(PlayerPrefs.GetInt("sound")==0) audio.PlayOneShot(click_sound);
                isplay = false;
                ishelp = true;
                ismode = false;
                isobj = false;
                isquit = false;
            }

		}else if(ismode){
			GUI.DrawTexture (new Rect (0, 0 ,native_width, native_height), bg);
			GUI.DrawTexture (new Rect (native_width/2-rg.width/2, 120 ,rg.width, rg.height), rg);
			if (GUI.Button (new Rect (0, native_height-256, 256, 256),string.Empty,tryme)) {
				Application.OpenURL("https://store.example/apps/dev?id=0000000000000000000");
			}
			if (GUI.Button (new Rect (native_width/2-167, native_height/2-100, 333, 132),string.Empty,btn_practice)) {
				if(PlayerPrefs.GetInt("sound")==0) audio.PlayOneShot(click_sound);
                // Practice sets mode 1 and loads the scene straight away. Time attack sets mode 0
                // and goes on to course selection.
                Global.mode = 1;
                Application.LoadLevel("green_meadows");
            }
			if (GUI.Button (new Rect (native_width/2-195, native_height/2+75, 389, 151),string.Empty,btn_timeattack)) {
				if(PlayerPrefs.GetInt("sound")==0) audio.PlayOneShot(click_sound);
				Global.mode=0;
                isplay = false;
                ishelp = false;
                ismode = false;
                isobj = true;
                isquit = false;
            }
			if (GUI.Button(new Rect(native_width/2-80,native_height/2+300,160,86), string.Empty,back)){
				if(PlayerPrefs.GetInt("sound")==0) audio.PlayOneShot(click_sound);
                isplay = true;
                ishelp = false;
                ismode = false;
                isobj = false;
                isquit = false;
            }
		}else if(isobj){
			GUI.DrawTexture (new Rect (0, 0 ,native_width, native_height), bg);
			GUI.DrawTexture (new Rect (native_width/2-rg.width/2, 120 ,rg.width, rg.height), rg);
            // The background is drawn again and dimmed behind the unlock panel. Its back button
            // clears locked but stays on the course screen.
            if (locked)
            {
				GUI.DrawTexture (new Rect (0, 0 ,native_width, native_height), bg);
				GUI.DrawTexture (new Rect (0, 0 ,native_width, native_height), dark);
				GUI.DrawTexture (new Rect (native_width/2-385, native_height/2-177, 770, 354), unlock_bg);
				if (GUI.Button(new Rect(native_width/2-80,native_height/2+450,160,86), string.Empty,back)){
					if(PlayerPrefs.GetInt("sound")==0) audio.PlayOneShot(click_sound);
					locked=false;
				}
            }
            else
            {
                if (GUI.Button (new Rect (0, native_height-256, 256, 256),string.Empty,tryme)) {
				    Application.OpenURL("https://store.example/apps/dev?id=0000000000000000000");
			    }
			    // This is the only course button that loads a scene; it loads "green_meadows",
			    // with Global.mode still as the mode screen left it.
			    if (GUI.Button (new Rect (25, 510, 360, 230), string.Empty,btn_golfground)) {
				    if(PlayerPrefs.GetInt("sound")==0) audio.PlayOneShot(click_sound);
                    Application.LoadLevel("green_meadows");
			    }
			    // These three buttons do not load a scene; they only open the unlock overlay.
			    if (GUI.Button (new Rect (415, 510, 360, 230),string.Empty,btn_greenmeadows)) {
				    if(PlayerPrefs.GetInt("sound")==0) audio.PlayOneShot(click_sound);
					locked=true;
			    }
			    if (GUI.Button (new Rect (25, 770, 360, 230),string.Empty,btn_greenpark)) {
				    if(PlayerPrefs.GetInt("sound")==0) audio.PlayOneShot(click_sound);
					locked=true;
			    }
			    if (GUI.Button (new Rect (415, 770, 360, 230),string.Empty,btn_mountain)) {
				    if(PlayerPrefs.GetInt("sound")==0) audio.PlayOneShot(click_sound);
					locked=true;
			    }

                // Returns to mode choice without changing Global.mode.
                if (GUI.Button(new Rect(native_width/2-80,native_height/2+450,160,86), string.Empty,back)){
				    if(PlayerPrefs.GetInt("sound")==0) audio.PlayOneShot(click_sound);
                    isplay = false;
                    ishelp = false;
                    ismode = true;
                    isobj = false;
                    isquit = false;
                }
            }
		}else if(isquit){
			GUI.DrawTexture (new Rect (0, 0 ,native_width, native_height), bg);
			GUI.DrawTexture (new Rect (0, 0 ,native_width, native_height), dark);
            // The quit panel is centred from its own texture size, so a texture of another size
            // stays centred.
            GUI.DrawTexture(new Rect(native_width/2-quit_bg.width/2, native_height/2-quit_bg.height/2, quit_bg.width, quit_bg.height), quit_bg);

			if (GUI.Button (new Rect (native_width/2-188, 670, 158, 84), string.Empty,yes)) {
				// Quits without a click sound.
				Application.Quit();
			}
			if (GUI.Button (new Rect (native_width/2+30, 670, 158, 84), string.Empty,no)) {
				if(PlayerPrefs.GetInt("sound")==0) audio.PlayOneShot(click_sound);
                isplay = true;
                ishelp = false;
                ismode = false;
                isobj = false;
                isquit = false;
            }

		}
	}
}
