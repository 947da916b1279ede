/*
 * Scores a ball that is shot onto a terrain with trigger zones named "500", "1000", "2000", "3000"
 * and "hole", and shows a pop-up for the result. The first zone the ball crosses before touching
 * terrain gives a small bonus and extra time on gm_Controller. Each zone entered marks itself
 * current and slows the ball. When the ball has landed and slowed to a stop, Update pays out for
 * the current zone or records a miss. It also sets the static regenerate flag, which is also set
 * when the ball enters the hole.
 */
using UnityEngine;

public class Ball : MonoBehaviour {
	
	/// <summary>
	/// Design resolution for the GUI; OnGUI scales its matrix so every rect below is laid out in
	/// 800x1280 units.
	/// </summary>
	private float native_width = 800;
	private float native_height = 1280;
	
	public static bool wind;
	public static bool regenerate;
	
	/// <summary>
	/// Set once a first zone has been crossed; while any of these is true, no further first-entry
	/// bonus is paid.
	/// </summary>
	private bool fh=false;
	private bool thousand=false;
	private bool twothousand=false;
	private bool threethousand=false;
	/// <summary>
	/// The zone the ball is in now; each zone trigger sets its own flag and clears the other three,
	/// and Update pays for the highest one set.
	/// </summary>
	private bool fivehun=false;
	private bool oneth=false;
	private bool twoth=false;
	private bool threeth=false;
	/// <summary>
	/// stap marks that the ball is waiting to settle; thapa marks contact with terrain and is also
	/// cleared by SmoothFollow once its zoom ends.
	/// </summary>
	public static bool stap;
	public static bool thapa;
	
	/// <summary>
	/// Choose which pop-up OnGUI draws; they are set by Update or by entering the hole.
	/// </summary>
	private bool is500=false;
	private bool is1000=false;
	private bool is2000=false;
	private bool is3000=false;
	private bool ismiss=false;
	private bool ishole=false;
	
	private float grow=0;
	private float pop_width=0; //800 ki jagah
	private float pop_height=0; //1280 ki jagah
	
	public Texture fh_mat;
	public Texture ot_mat;
	public Texture tt_mat;
	public Texture th_mat;
	
	public Texture p500;
	public Texture p1000;
	public Texture p2000;
	public Texture p3000;
	public Texture oops;
	public Texture wonderful;
	
	public Material mat;
	
	public AudioClip piano1;
	public AudioClip piano2;
	public AudioClip piano3;
	public AudioClip piano4;
	
	public AudioClip hole_sound;
	
	public AudioClip misoops;

	void Start () {
		wind=false;
		thapa=false;
		stap=false;
	}
	
	void Update () {
		// stap is cleared first so the payout runs only once per settle. For example, a ball that
		// stops inside "2000" adds 2000 and shows p2000. A ball that stops in no zone after
		// touching terrain plays the miss sound instead.
		if(rigidbody.velocity.magnitude<0.5F && stap){
			stap=false;
			rigidbody.drag=0;
			rigidbody.angularDrag=0;
			if(threeth){
				Global.score+=3000;
				is3000=true;
			}
			else if(twoth){
				Global.score+=2000;
				is2000=true;
			}
			else if(oneth){
				Global.score+=1000;
				is1000=true;
			}
			else if(fivehun){
				Global.score+=500;
				is500=true;
			}
			else if(thapa){
				ismiss=true;
				if(PlayerPrefs.GetInt("sound")==0)
					audio.PlayOneShot(misoops);
			}
			regenerate=true;
		}
	}
	
	void OnCollisionEnter(Collision collision){
		// Landing clears the current-zone flags, so only a zone entered after this contact is paid
		// when the ball settles; high angular drag stops it rolling.
		if(collision.gameObject.name=="Terrain"){
			thapa=true;
			stap=true;
			rigidbody.drag=0.5F;
			rigidbody.angularDrag=500;
			gm_Controller.tilt=false;
			wind=false;
			fivehun=false;
			oneth=false;
			twoth=false;
			threeth=false;
		}
	}
	
	void OnTriggerEnter(Collider other){
		// The ishole guard pays the 5000 bonus only once. Making the ball's collider a trigger and
		// zeroing its velocity halts it. Setting every first-zone flag blocks later first-entry
		// bonuses.
		if(other.gameObject.name=="hole" && !ishole){
			SmoothFollow.target=null;
			SmoothLookAt.target=null;
			ishole=true;
			regenerate=true;
			stap=false;
			
			if(PlayerPrefs.GetInt("sound")==0)
			audio.PlayOneShot(hole_sound);
			
			fivehun=false;
			oneth=false;
			twoth=false;
			threeth=false;
			fh=true;
			thousand=true;
			twothousand=true;
			threethousand=true;
			Global.score+=5000;
			
			gm_Controller.tilt=false;
			(gameObject.GetComponent(typeof(Collider)) as Collider).isTrigger=true;
			rigidbody.velocity=Vector3.zero;
			rigidbody.angularVelocity=Vector3.zero;
			
		}
		// Example: if "2000" is the first zone crossed in the air, it adds 200 points and 15
		// seconds; later zones add nothing here.
		if(other.gameObject.name=="500" && !fh && !thousand && !twothousand && !threethousand && !thapa){
			fh=true;
			stap=true;
			Global.score+=50;
			gm_Controller.rem_time+=5;
		}
		else if(other.gameObject.name=="1000" && !fh && !thousand && !twothousand && !threethousand && !thapa){
			thousand=true;
			stap=true;
			Global.score+=100;
			gm_Controller.rem_time+=10;
		}
		else if(other.gameObject.name=="2000" && !fh && !thousand && !twothousand && !threethousand && !thapa){
			twothousand=true;
			stap=true;
			Global.score+=200;
			gm_Controller.rem_time+=15;
		}
		else if(other.gameObject.name=="3000" && !fh && !thousand && !twothousand && !threethousand && !thapa){
			threethousand=true;
			stap=true;
			Global.score+=300;
			gm_Controller.rem_time+=20;
		}
		
		// Runs on every zone entry, first or not: it plays that zone's note, retextures the shared
		// material and adds drag.
		if(other.gameObject.name=="500"){
			if(PlayerPrefs.GetInt("sound")==0)
				audio.PlayOneShot(piano1);
			mat.mainTexture=fh_mat;
			fivehun=true;
			oneth=false;
			twoth=false;
			threeth=false;
			gm_Controller.tilt=false;
			rigidbody.drag=0.5F;
			rigidbody.angularDrag=500;
		}
		else if(other.gameObject.name=="1000"){
			if(PlayerPrefs.GetInt("sound")==0)
				audio.PlayOneShot(piano2);
			mat.mainTexture=ot_mat;
			fivehun=false;
			oneth=true;
			twoth=false;
			threeth=false;
			gm_Controller.tilt=false;
			rigidbody.drag=0.5F;
			rigidbody.angularDrag=500;
		}
		else if(other.gameObject.name=="2000"){
			if(PlayerPrefs.GetInt("sound")==0)
				audio.PlayOneShot(piano3);
			mat.mainTexture=tt_mat;
			fivehun=false;
			oneth=false;
			twoth=true;
			threeth=false;
			gm_Controller.tilt=false;
			rigidbody.drag=0.5F;
			rigidbody.angularDrag=500;
		}
		else if(other.gameObject.name=="3000"){
			if(PlayerPrefs.GetInt("sound")==0)
				audio.PlayOneShot(piano4);
			mat.mainTexture=th_mat;
			fivehun=false;
			oneth=false;
			twoth=false;
			threeth=true;
			gm_Controller.tilt=false;
			rigidbody.drag=0.5F;
			rigidbody.angularDrag=500;
		}
	}
	
	public void OnGUI(){
		
		// On a 400x640 screen both factors are 0.5, so the 800x1280 layout fills the screen
		// exactly.
		float resx = Screen.width / native_width; //800 ki width ki native resolution h
		float resy = Screen.height / native_height; //1280 ki native resolution h
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(resx, resy, 1));
		
		// Only one pop-up is drawn, with the hole taking priority over the scores and the scores
		// over a miss.
		if(ishole){
			// Grows by 0.5 per second, counted on the repaint event only, as OnGUI runs several times a
			// frame. Lerp clamps at 1, so the pop-up reaches full texture size after 2 s and stays centred.
			if(Event.current.type==EventType.Repaint) grow+=Time.deltaTime/2;
			pop_width=Mathf.Lerp(0,wonderful.width,grow);
			pop_height=Mathf.Lerp(0,wonderful.height,grow);
			GUI.DrawTexture(new Rect(native_width/2-pop_width/2,native_height/2-pop_height/2,pop_width,pop_height),wonderful);
		}
		else if(is500){
			if(Event.current.type==EventType.Repaint) grow+=Time.deltaTime/2;
			pop_width=Mathf.Lerp(0,p500.width,grow);
			pop_height=Mathf.Lerp(0,p500.height,grow);
			GUI.DrawTexture(new Rect(native_width/2-pop_width/2,native_height/2-pop_height/2,pop_width,pop_height),p500);
		}
		else if(is1000){
			if(Event.current.type==EventType.Repaint) grow+=Time.deltaTime/2;
			pop_width=Mathf.Lerp(0,p1000.width,grow);
			pop_height=Mathf.Lerp(0,p1000.height,grow);
			GUI.DrawTexture(new Rect(native_width/2-pop_width/2,native_height/2-pop_height/2,pop_width,pop_height),p1000);
		}
		else if(is2000){
			if(Event.current.type==EventType.Repaint) grow+=Time.deltaTime/2;
			pop_width=Mathf.Lerp(0,p2000.width,grow);
			pop_height=Mathf.Lerp(0,p2000.height,grow);
			GUI.DrawTexture(new Rect(native_width/2-pop_width/2,native_height/2-pop_height/2,pop_width,pop_height),p2000);
		}
		else if(is3000){
			if(Event.current.type==EventType.Repaint) grow+=Time.deltaTime/2;
			pop_width=Mathf.Lerp(0,p3000.width,grow);
			pop_height=Mathf.Lerp(0,p3000.height,grow);
			GUI.DrawTexture(new Rect(native_width/2-pop_width/2,native_height/2-pop_height/2,pop_width,pop_height),p3000);
		}
		else if(ismiss){
			if(Event.current.type==EventType.Repaint) grow+=Time.deltaTime/2;
			pop_width=Mathf.Lerp(0,oops.width,grow);
			pop_height=Mathf.Lerp(0,oops.height,grow);
			GUI.DrawTexture(new Rect(native_width/2-pop_width/2,native_height/2-pop_height/2,pop_width,pop_height),oops);
		}
	}
}
