/*
 * Runs a shot-based round. Each round puts the samaan object and a ball at one of six preset
 * spots, lets the player turn the view around the ball by dragging, and launches the ball when a
 * held on-screen button is let go, with strength taken from a swinging power meter. The action
 * coroutine fires the shot and gives the ball to the camera scripts. When Ball.regenerate is
 * raised, Update starts regen, which resets the rig and spawns a new ball. OnGUI scales all
 * drawing from an 800 by 1280 layout and shows the pause or game-over screens, the timer or shot
 * count, and the wind readout.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class gm_Controller : MonoBehaviour
{	
	private Vector3 dir;
	private Vector2 startPos;
	private Vector2 endPos;
	private Vector2 force;
	
	private Vector3 acc;
	
	/// <summary>
	/// These are parallel tables indexed by randi: entry i holds the samaan position, its rotation
	/// and the ball spawn point for the same layout, so all three must keep the same length and
	/// order.
	/// </summary>
	private Vector3[] samaan_pos= new Vector3[6];
	private Vector3[] samaan_rot= new Vector3[6];
	private Vector3[] ball_pos = new Vector3[6];
	
	public GameObject ball_pre;
	private GameObject ball;
	
	public GameObject danda;
	public GameObject banda;
	public GameObject samaan;
	
	/// <summary>
	/// This is the design resolution OnGUI lays out against; every Rect there is in these units and
	/// is scaled to the real screen.
	/// </summary>
	private float native_width=800;
	private float native_height =1280;
	
	/// <summary>
	/// meter_time drives one sweep of the power meter and inc_dec counts sweeps; power, between 0
	/// and 5, is the shot strength read by action.
	/// </summary>
	private float meter_time;
	private float power;
	
	/// <summary>
	/// stime and svalue are shared by the club tilt while the hit button is held and by the
	/// follow-through in Update; releasing the button resets stime to 0 between the two.
	/// </summary>
	private float stime;
	private float svalue;
	
	/// <summary>
	/// distance is the ball's start distance from the fixed point, and wind applies only once the
	/// ball is within half of it. swingFactor, from -2.51 to 2.51, is both that sideways force and
	/// the number shown on screen.
	/// </summary>
	private float distance;
	private float swingFactor;
	
	public static float rem_time;
	
	
	private int inc_dec;
	private int danda_shot;
	private int randi;
	private int high;
	private int shots;
	
	/// <summary>
	/// These gate the banner and the PlayerPrefs flag so each is issued once per pause or game
	/// over; the Invoke callbacks set them true again.
	/// </summary>
	private bool isLevelFailAd;
	private bool isPauseAd;
	
	/// <summary>
	/// released tracks the hit button across OnGUI passes so one release is acted on once; flik
	/// blocks aiming and new shots while a ball is in flight; daction runs the club follow-through
	/// in Update.
	/// </summary>
	private bool released;
	private bool shot;
	private bool flik;
	private bool daction;
	public static bool tilt;
	private bool isGameOver;
	public static bool isGamePaused;
	/// <summary>
	/// lleft and rrite allow turning left and right; Update sets them each frame from this object's
	/// yaw.
	/// </summary>
	private bool lleft;
	private bool rrite;
	
	
	public static bool splash;
	
	public GUIStyle hit_btn;
	public GUIStyle pause;
	public GUIStyle resume;
	public GUIStyle restart;
	
	
	public GUIStyle mainmenu;
	
	
	public Texture pb_bg;
	public Texture pb;
	
	public Texture score_bg;
	public Texture time_bg;
	
	public Texture distance_bg;
	
	public Texture left;
	public Texture rite;
	
	
	public Texture normal;
	public Texture dark;
	public Texture gameover;
	public Texture gamepaused;
	
	public Material mat;
	
	public GUIStyle labelStyle;
	public GUIStyle dis;
	
	public AudioClip normal_bg;
	
	public AudioClip danda_sound;
	public AudioClip hit_sound;
	public AudioClip hole_sound;
	
	AdsManager manager;
	
	void Start()
	{
		manager=AdsManager.SharedObject();
		Time.timeScale=1;
		rem_time=90;
		isGameOver=false;
		isGamePaused=false;
		
		// A stored value of 0 for music or sound is treated as on throughout this class.
		if(PlayerPrefs.GetInt("music")==0)
		{
			audio.loop=true;
			audio.clip=normal_bg;
			audio.Play();
		}
		
		high=PlayerPrefs.GetInt("gm_high");
		
		Global.score=0;
		
		released=true;
		lleft=true;
		rrite=true;
		
		splash=true;
		
		shots=0;
		
		mat.mainTexture=normal;
		
		
		samaan_pos[0]= new Vector3(1218.385f,4.193941f,1661.297f);            
		samaan_rot[0]= new Vector3(0, 347.5f, 0);                             
		ball_pos[0]  = new Vector3(1219.193f, 0.4715443f, 1665.546f);        
																				
		samaan_pos[1]= new Vector3(1807.726f, 4.193941f, 1127.273f);         
		samaan_rot[1]= new Vector3(0, 50, 0);                                
		ball_pos[1]  = new Vector3(1811.868f,0.4715869f,1128.519f);          
																			  
		samaan_pos[2]= new Vector3(1578.87f, 4.193941f, 252.28f);            
		samaan_rot[2]= new Vector3(0, 111, 0);                               
		ball_pos[2]  = new Vector3(1581.971f,0.471426f, 249.2628f);          
																				
		samaan_pos[3]= new Vector3(306.1493f,4.193941f,250.4234f);            
		samaan_rot[3]= new Vector3(0,192,0);                                
		ball_pos[3]  = new Vector3(303.6524f,0.4715404f,246.8917f);                       
																				
		samaan_pos[4]= new Vector3(444.5785f,4.193941f,973.0706f);           
		samaan_rot[4]= new Vector3(0,236,0);                                
		ball_pos[4]  = new Vector3(440.329f,0.4715443f,972.2646f);                     
																				
		samaan_pos[5]= new Vector3(400.4227f,4.193941f,1471.314f);           
		samaan_rot[5]= new Vector3(0,277,0);                                
		ball_pos[5]  = new Vector3(396.6868f,0.4715397f,1473.494f);                    
		
		
		// Random.Range with integer bounds excludes the upper one, so randi is 0 to 5, a valid
		// index into the three tables.
		randi=Random.Range(0,6);
		
		samaan.transform.position=samaan_pos[randi];
		samaan.transform.eulerAngles=samaan_rot[randi];
		
		
		ball = (GameObject)Instantiate(ball_pre,ball_pos[randi],Quaternion.identity);
		
		distance = Vector3.Distance(ball.transform.position,new Vector3(998.9567f,4.637825f,1001.135f));
		
		swingFactor=Random.Range(-2.51f,2.51f);
		
		// Seeding acc with the current reading keeps the smoothed tilt from starting at zero.
		acc=Input.acceleration;
		
		isLevelFailAd=true;
		isPauseAd=true;
		manager.HideBanner();
		
		manager.HideAdmobInterstitial();
	}
	
	void Update()
	{
		// Tilt steering starts two seconds into a shot. acc eases toward the device reading, and a
		// sideways push along the camera's right, scaled by acc.x, is added only outside the ±0.2
		// dead zone; for example acc.x of 0.4 gives a push of 10.
		if(tilt)
		{	
			acc=Vector3.Lerp(acc,Input.acceleration,Time.deltaTime);
			
			if(acc.x>0.2f)
			{
				ball.rigidbody.AddForce(Camera.main.transform.TransformDirection(Vector3.right)*acc.x*25);
			}
			else
				if(acc.x<-0.2f)
				{
				ball.rigidbody.AddForce(Camera.main.transform.TransformDirection(Vector3.right)*acc.x*25);
				}
		}
		
		// Once the ball has covered half its start distance to the fixed point, swingFactor is
		// added each frame as a sideways push along the camera's right, so negative values push
		// left.
		if(Vector3.Distance(ball.transform.position,new Vector3(998.9567f,4.637825f,1001.135f))<distance/2 && Ball.wind)
		{
			ball.rigidbody.AddForce(Camera.main.transform.TransformDirection(Vector3.right)*swingFactor);
		}
		
		// The flag is cleared before regen starts, so one raised flag gives one reset.
		if(Ball.regenerate)
		{
			Ball.regenerate=false;
			StartCoroutine(regen());
		}
		
		
		// The else below pairs with the inner if, so Escape toggles pause whenever the game is not
		// over. Resuming waits half a second before setting isPauseAd true again.
		if(Input.GetKeyDown(KeyCode.Escape))
			if(!isGameOver && !isGamePaused)
			{
			if(PlayerPrefs.GetInt("sound")==0)
				audio.PlayOneShot(hit_sound);
			
			isGamePaused=true;
			Time.timeScale=0;
			AdsManager.SharedObject().ShowBanner();
		}
		else if(!isGameOver && isGamePaused)
		{
			if(PlayerPrefs.GetInt("sound")==0)
				audio.PlayOneShot(hit_sound);
			
			isGamePaused=false;
			Time.timeScale=1;
			AdsManager.SharedObject().HideBanner();
			Invoke("pauseAdTrue",0.5f);
		}
		

		// This is the club follow-through after release. stime grows at twice frame time, so
		// svalue goes from 400 to 0 in 0.5 seconds; because Lerp clamps, it reaches exactly 0,
		// which ends the motion. The club turns 15 degrees each frame meanwhile, so the total turn
		// depends on frame rate.
		if(daction && flik && danda_shot==0)
		{
		stime+=Time.deltaTime*2;
		
		svalue=Mathf.Lerp(400, 0,stime);
		
		danda.transform.RotateAround(danda.transform.position,Camera.main.transform.TransformDirection(Vector3.left),15);
				
		if(svalue==0)
		{stime=0;svalue=0;daction=false;
		}
		}
		
		// regen resets the yaw to 211, so these limits allow aiming about 15 degrees either way:
		// right turns stop at 226 and left turns at 196.
		if(transform.localEulerAngles.y<226)
			rrite=true;
		else
			rrite=false;
		
		if(transform.localEulerAngles.y>196)
			lleft=true;
		else 
			lleft=false;
		
		
		// Dragging one finger turns this object, danda and banda together around the ball. The
		// angle per frame is the drag offset from the touch start divided by 4, times frame time,
		// so a 200 pixel drag turns 50 degrees per second.
		if(Input.touchCount>0)
		{
			Touch start = Input.GetTouch(0);
			TouchPhase fase= Input.GetTouch(0).phase;
			
		if(fase==TouchPhase.Began)
		{
			startPos=start.position;
		}
		else 
			if(fase==TouchPhase.Moved)
			{
				endPos=start.position;
				
				force = (endPos-startPos);
				
			if(lleft && force.x<0 && !flik)
			{	
				transform.RotateAround(ball.transform.position,Vector3.up, 			(force.x/4 * Time.deltaTime));
				danda.transform.RotateAround(ball.transform.position,Vector3.up, 		(force.x/4 * Time.deltaTime));
				banda.transform.RotateAround(ball.transform.position,Vector3.up, 	(force.x/4 * Time.deltaTime));
			}
			if(rrite && force.x>0 && !flik)
			{	
				transform.RotateAround(ball.transform.position,Vector3.up, (force.x/4 * Time.deltaTime));
				danda.transform.RotateAround(ball.transform.position,Vector3.up, (force.x/4 * Time.deltaTime));
				banda.transform.RotateAround(ball.transform.position,Vector3.up, (force.x/4 * Time.deltaTime));
			}
			}
		}
	}
	
	/// <summary>
	/// Fires the shot. After a 0.2 second wind-up the ball gets a force from the camera's forward x
	/// and z plus lift; power 5 gives dir.x times 6000, 2000 upward and dir.z times 6000.
	/// SmoothLookAt, then SmoothFollow at distance 30, get the ball as target, the club is hidden,
	/// and tilt steering starts two seconds later.
	/// </summary>
	private IEnumerator action()
	{
		Debug.Log(power);
	
		if(PlayerPrefs.GetInt("sound")==0)
		audio.PlayOneShot(danda_sound);
		
		shots++;
		
		// Setting Ball.wind here lets the wind check in Update act during this flight.
		Ball.wind=true;
		
		flik=true;
		daction=true;
							
		Handheld.Vibrate();
		
		dir=Camera.main.transform.forward;
		
		yield return new WaitForSeconds(.2f);
		ball.rigidbody.AddForce((dir.x*1200*power),power*400,(dir.z*power*1200));
		
		if(PlayerPrefs.GetInt("sound")==0)
		audio.PlayOneShot(hit_sound);
		
		SmoothLookAt.target=ball.transform;
		
		yield return new WaitForSeconds(0.5f);
	
		SmoothFollow.target=ball.transform;
		
		SmoothLookAt.target=null;
		
		SmoothFollow.distance=30;
		
		danda.SetActive(false);
		
		yield return new WaitForSeconds(2f);
		
		tilt=true;
	}

	/// <summary>
	/// Resets for the next shot two seconds after regenerate is raised. Tilt and wind stop, the
	/// camera target is cleared, the old ball is destroyed, the rig gets fixed local poses, and a
	/// new layout and ball are chosen. flik is cleared only after the new ball exists, so aiming
	/// and the hit button stay blocked until then.
	/// </summary>
	private IEnumerator regen()
	{
		yield return new WaitForSeconds(2f);

		danda.SetActive(true);
		mat.mainTexture=normal;

		
		Ball.wind=false;
		tilt=false;
		SmoothFollow.target=null;
		
			Destroy(ball);
			
				banda.transform.localPosition=new Vector3(3.01892f,-4.211618f,3.602427f);
				banda.transform.localEulerAngles=new Vector3(2.273032e-07f,294.0619f,1.551852e-07f);
			
				danda.transform.localPosition=new Vector3(2.822683f,-2.140943f,4.26461f);
				danda.transform.localEulerAngles=new Vector3(270,211,0);
			
				transform.localPosition= new Vector3( 2.960413f,-3.35012f,6.129286f);
				transform.localEulerAngles=new Vector3(0,211,0);

			randi=Random.Range(0,6);
			
			samaan.transform.position=samaan_pos[randi];
			samaan.transform.eulerAngles=samaan_rot[randi];
			
			
		ball = (GameObject)Instantiate(ball_pre,ball_pos[randi],Quaternion.identity);
		
		
		flik=false;
		
		distance = Vector3.Distance(ball.transform.position,new Vector3(998.9567f,4.637825f,1001.135f));
		
		swingFactor=Random.Range(-2.51f,2.51f);
	}
	
	/// <summary>
	/// These are Invoke targets. They set the one-time banner gates true again half a second after
	/// a menu button or resume.
	/// </summary>
	public void pauseAdTrue()
	{isPauseAd=true;}
	
	public void isGameOverAdTrue()
	{isLevelFailAd=true;
	}
	
	public void OnGUI()
	{ 
		// On a 400 by 640 screen rx and ry are 0.5, so a Rect of native_width by native_height
		// covers the full screen.
		float rx = Screen.width / native_width;  
		float ry = Screen.height / native_height;  
		GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (rx, ry, 1));
		
		
		if(isGameOver)
		{
			GUI.DrawTexture(new Rect(0,0,native_width,native_height),dark);
			
			GUI.DrawTexture(new Rect(native_width/2-gameover.width/2,native_height/2-gameover.height/2-60,gameover.width,gameover.height),gameover);
			
			if(GUI.Button(new Rect((native_width/2)-150,675,136,55),string.Empty,mainmenu))
			{
				
				if(PlayerPrefs.GetInt("sound")==0)
					audio.PlayOneShot(hit_sound);
				
				Application.LoadLevel("main_menu");
				
				AdsManager.SharedObject().HideBanner();
				
				Invoke("isGameOverAdTrue",0.5f);
				
			}
			
			if(GUI.Button(new Rect((native_width/2)+14,675,188,55),string.Empty,restart))
			{
				if(PlayerPrefs.GetInt("sound")==0)
					audio.PlayOneShot(hit_sound);
				
				// Reloading the current scene restarts the round, and Start resets rem_time, the
				// score and timeScale.
				Application.LoadLevel(Application.loadedLevelName);
				
				
				AdsManager.SharedObject().HideBanner();
				
				Invoke("isGameOverAdTrue",0.5f);
			}
		}
		
		else if(isGamePaused)
		{
			
			// timeScale is forced to 0 on every paused pass, including when pause came from the
			// on-screen button, which only sets the flag.
			Time.timeScale=0;
			
			GUI.DrawTexture(new Rect(0,0,native_width,native_height),dark);
			
			GUI.DrawTexture(new Rect(native_width/2-gamepaused.width/2,native_height/2-gamepaused.height/2-60,gamepaused.width,gamepaused.height),gamepaused);
			
			
			if(GUI.Button(new Rect(90,675,136,55),string.Empty,mainmenu))
			{
				if(PlayerPrefs.GetInt("sound")==0)
					audio.PlayOneShot(hit_sound);
				
				Application.LoadLevel("main_menu");
				
				
				Invoke("pauseAdTrue",0.5f);
			}
			
			if(GUI.Button(new Rect((native_width/2)-94,675,188,55),string.Empty,restart))
			{
				if(PlayerPrefs.GetInt("sound")==0)
					audio.PlayOneShot(hit_sound);
				
				Application.LoadLevel(Application.loadedLevelName);
				
				Invoke("pauseAdTrue",0.5f);
			}
			
			
			if(GUI.Button(new Rect((native_width/2)+150,675,174,55),string.Empty,resume))
			{
				if(PlayerPrefs.GetInt("sound")==0)
					audio.PlayOneShot(hit_sound);
				
				isGamePaused=false;Time.timeScale=1;
				
				manager.HideBanner();
				
				Invoke("pauseAdTrue",0.5f);
			}
			
			
			
			// The banner is shown once per pause while isPauseAd is set.
			if(isPauseAd)
			{
				manager.ShowBanner();
				PlayerPrefs.SetInt("HeyZapInterstitial",1);
				
				isPauseAd=false;
			}
			
		}
			else
		{
			if(GUI.Button(new Rect(10,native_height-110f,100,100),string.Empty,pause))
			{
				if(PlayerPrefs.GetInt("sound")==0)
					audio.PlayOneShot(hit_sound);
				
				isGamePaused=true;
			}
			
			
			// The arrow picks the side by sign and the label shows the size; for example -1.37
			// shows the left arrow and 1.37.
			if(swingFactor<0)
			{GUI.DrawTexture(new Rect(native_width-left.width,native_height/2-left.height/2-15,left.width,left.height),left);
			// The value is shown as integer part "." two-digit hundredths.
			GUI.Label(new Rect(native_width-120,native_height/2-20,182,136),Mathf.FloorToInt(Mathf.Abs(swingFactor))+"."+Mathf.FloorToInt((Mathf.Abs(swingFactor)%1)*100).ToString("00"),dis);}
			else
			{GUI.DrawTexture(new Rect(native_width-rite.width-8,native_height/2-rite.height/2-15,rite.width,rite.height),rite);
			GUI.Label(new Rect(native_width-135,native_height/2-20,182,136),Mathf.FloorToInt(swingFactor)+"."+Mathf.FloorToInt((swingFactor%1)*100).ToString("00"),dis);}
			
			// The label shows the start distance floored with a y suffix; it changes only in Start
			// and regen, not during flight.
			GUI.DrawTexture(new Rect(20,native_height/2-64,128,128),distance_bg);
			GUI.Label(new Rect(45,native_height/2-5,128,64),""+Mathf.FloorToInt(Mathf.Abs(distance))+" y",dis);
			
			GUI.DrawTexture(new Rect(native_width-141.5f,native_height-555	,pb_bg.width,pb_bg.height),pb_bg);
			
			// GUI.RepeatButton returns true on each pass while the button is held. Holding also
			// tilts the club on x from 270 to 330 degrees over one second of stime.
			if(GUI.RepeatButton(new Rect(native_width-245,native_height-245,240,240),string.Empty,hit_btn)
				   && !flik)
			{
				stime+=Time.deltaTime;
				svalue=Mathf.Lerp(270, 330,stime);
				
				danda.transform.eulerAngles=new Vector3(svalue,danda.transform.eulerAngles.y,danda.transform.eulerAngles.z);
				
				released=false;
				
				// The power meter swings back and forth while the button is held. On even inc_dec,
				// power climbs 0 to 5 over one second of meter_time. On odd inc_dec, it falls 5 to
				// 0. Each completed sweep resets meter_time and increments inc_dec.
				if(inc_dec%2==0)
				{
					meter_time+=Time.deltaTime;
					power=Mathf.Lerp(0,5,meter_time);
				
				
					// Mathf.Lerp clamps t to 1, so power equals exactly 5 once meter_time reaches 1.
					// The equality test therefore does fire.
					if(power==5)
					{
						meter_time=0;inc_dec++;
					}
				}
				else
				{
					meter_time+=Time.deltaTime;
					power=Mathf.Lerp(5,0,meter_time);
				
					if(power==0)
					{
						meter_time=0;inc_dec++;
					}
				}
				
		// Growing the power meter: the rect uses negative width and height so it extends left and
		// up from its anchor. Its height is one fifth of pb.height per unit of power, so
		// power 2.5 draws half the texture.
		GUI.DrawTexture(new Rect(native_width-103.5f,native_height-237	,-pb.width,-(pb.height/5)*power),pb);
			}
			else 
			if(Event.current.type==EventType.Repaint)
			{
				// A release is found on the first Repaint pass where the button no longer reports
				// held. The meter and stime are reset, and action runs with the last power unless
				// a ball is already in flight.
				if(!released)
				{	released=true;
					meter_time=0;
					inc_dec=0;stime=0;
					if(!flik)
						StartCoroutine(action());
				}
			}
			
			// Global.mode 0 is the timed mode with score and best; any other value shows the shot
			// count instead.
			if(Global.mode==0)
			{
				if(rem_time>1)
				{
					// In timed mode, the clock counts down at half real speed, so 90 lasts 180
					// real seconds of play. The game ends once rem_time drops to 1 or below.
					if(Event.current.type==EventType.Repaint) rem_time-=Time.deltaTime/2;

					GUI.Label(new Rect(native_width-140,10,150,100),"Time",labelStyle);
					GUI.DrawTexture(new Rect(native_width-time_bg.width,70,time_bg.width,time_bg.height),time_bg);
			
			
					// Minutes and seconds are floored and zero-padded by hand; rem_time 65.3 shows
					// 01 : 05 and 75.4 shows 01 : 15. rem_time starts at 90, so minutes never
					// exceed 1.
					if(Mathf.FloorToInt(rem_time%60)<10)
						GUI.Label(new Rect(native_width-165,70,170,100),"0"+Mathf.FloorToInt(rem_time/60)+" : 0"+Mathf.FloorToInt(rem_time%60),labelStyle);
					else
						GUI.Label(new Rect(native_width-165,70,170,100),"0"+Mathf.FloorToInt(rem_time/60)+" : "+Mathf.FloorToInt(rem_time%60),labelStyle);

				}
				else
				{
					
					// Game over freezes time and saves the score as best only if it beats the
					// value read in Start. It requests the banner once.
					Time.timeScale=0;
					
					if(Global.score>high)
						PlayerPrefs.SetInt("gm_high",Global.score);
					
					isGameOver=true;
					Debug.Log("GAME OVER");
					
					if(isLevelFailAd)
					{
						manager.ShowBanner();
						PlayerPrefs.SetInt("HeyZapInterstitial",1);
						isLevelFailAd=false;
					}
				}
			
				GUI.Label(new Rect(10,10,300,100),"SCORE",labelStyle);
				GUI.DrawTexture(new Rect(0,70,score_bg.width,score_bg.height),score_bg);
				GUI.Label(new Rect(10,75,300,100),""+Global.score,labelStyle);
			
				GUI.Label(new Rect(10,150,300,100),"Best",labelStyle);
				GUI.DrawTexture(new Rect(0,210,score_bg.width,score_bg.height),score_bg);
				GUI.Label(new Rect(10,215,300,100),""+high,labelStyle);

			}
			else
			{
				GUI.Label(new Rect(10,10,300,100),"SHOTS",labelStyle);
				GUI.DrawTexture(new Rect(0,70,score_bg.width,score_bg.height),score_bg);
				GUI.Label(new Rect(10,75,300,100),shots.ToString(),labelStyle);
				
			}
		}
	}
};
