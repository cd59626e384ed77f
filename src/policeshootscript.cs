/*
 * Makes a spawned officer face the player and fire once a second while within 15 units and the
 * game is not paused, taking 3 life per hit and emitting one blood particle. The shot loop
 * reschedules itself only while an AICharacterControl is attached. Once life is 0 it plays the
 * player's death animation, adds "moneytext" to cash once under the "times" flag and sets "dead".
 */
using UnityEngine;

public class policeshootscript : MonoBehaviour {

	public AudioSource shotaudi;
	public GameObject pl,wapons;
	public ParticleSystem particles;
	// Use this for initialization
	void Start ()
	{
		Invoke ("shoot",1f);
		// Needs a scene object named "bloodparticle" that has a ParticleSystem.
		particles=GameObject.Find("bloodparticle").GetComponent<ParticleSystem>();
		this.gameObject.GetComponent<CapsuleCollider>().enabled=true;
	}
	void Update()
	{
		if(pl==null){
			pl=GameObject.FindGameObjectWithTag("Player");
		}
		if (PlayerPrefs.GetInt ("dead") != 1) {
			transform.LookAt (pl.transform);
		}

	}
	public void shoot()
	{		
		if(this.gameObject.GetComponent<AICharacterControl>()==null){	
			this.gameObject.GetComponent<policeshootscript>().enabled=false;
		}
		if (pl.transform.GetComponent<PlayerBehaviour> ().life > 0f) {
			if (GameUI.gameuis.pausing==0 && Vector3.Distance (pl.transform.position, this.gameObject.transform.position) < 15f) {
				this.gameObject.GetComponent<Animator>().Play("shoot");
				shotaudi.Play ();
				pl.transform.GetComponent<PlayerBehaviour>().life-=3;
				particles.Emit(1);
			} else {
				gameObject.GetComponent<Animator>().Play("idle");
			}	

			if(this.gameObject.GetComponent<AICharacterControl>()!=null){
				Invoke ("shoot",1f);
			}

		} else {
			pl.transform.GetComponent<ropethrowscript> ().plani.Play ("death");
			gameObject.GetComponent<Animator>().Play("idle");
			// "times" guards the payout, so repeated shots at a dead player add the cash only
			// once.
			if (PlayerPrefs.GetInt ("times") == 0) {
				PlayerPrefs.SetInt ("times", 1);
				PlayerPrefs.SetInt ("totalcash", PlayerPrefs.GetInt ("totalcash") + PlayerPrefs.GetInt ("moneytext"));
			}
			PlayerPrefs.SetInt ("dead",1);
		}
	}

	public void go()
	{		
		Application.LoadLevel("MainMenuscene");

	}
}
