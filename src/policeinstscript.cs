/*
 * Spawns police as the stored "crimerate" climbs: each band between 0.2 and 1 spawns one to four
 * copies of instobj at fixed points and plays the siren once on entry. policount records the band
 * last entered, so a band fires again only after another band has fired or nowha resets it.
 * policesinst exposes the instance statically.
 */
using UnityEngine;

public class policeinstscript : MonoBehaviour {
	public AudioClip siren;
	public int policount;
	public bool policeinstnow;
	public GameObject instplac1,instplac2,instplac3,instplac4, instobj;
	/// <summary>
	/// Set in Start to the most recently started instance.
	/// </summary>
	public static policeinstscript policesinst;
	// Use this for initialization
	void Start () {
		policesinst = this;
	}
	// Update is called once per frame
	void Update () {
		// The bounds are strict, so exactly 0.2, 0.35, 0.5 or 0.75 spawns nothing; a rate of 0.4
		// spawns two officers once.
		if(PlayerPrefs.GetFloat("crimerate")>0.2f&& PlayerPrefs.GetFloat("crimerate")<0.35f && policount!=1){
			policount=1;
			this.gameObject.GetComponent<AudioSource> ().enabled = true;
			this.gameObject.GetComponent<AudioSource>().clip=siren;
			this.gameObject.GetComponent<AudioSource>().Play();
			Invoke("audiooff",1.5f);
			Instantiate (instobj,instplac1.transform.position,instplac1.transform.rotation);
		}
		if(PlayerPrefs.GetFloat("crimerate")>0.35f&& PlayerPrefs.GetFloat("crimerate")<0.5f && policount!=2){
			policount=2;
			this.gameObject.GetComponent<AudioSource> ().enabled = true;
			this.gameObject.GetComponent<AudioSource>().clip=siren;
			this.gameObject.GetComponent<AudioSource>().Play();
			Invoke("audiooff",1.5f);
			Instantiate (instobj,instplac1.transform.position,instplac1.transform.rotation);
			Instantiate (instobj,instplac2.transform.position,instplac2.transform.rotation);
		}
		if(PlayerPrefs.GetFloat("crimerate")>0.5f&& PlayerPrefs.GetFloat("crimerate")<0.75f && policount!=3){
			policount=3;
			this.gameObject.GetComponent<AudioSource> ().enabled = true;
			this.gameObject.GetComponent<AudioSource>().clip=siren;
			this.gameObject.GetComponent<AudioSource>().Play();
			Invoke("audiooff",1.5f);
			Instantiate (instobj,instplac1.transform.position,instplac1.transform.rotation);
			Instantiate (instobj,instplac2.transform.position,instplac2.transform.rotation);
			Instantiate (instobj,instplac3.transform.position,instplac3.transform.rotation);
		}
		// The top band is also guarded by policeinstnow, which only nowha clears, so it spawns
		// four officers at most once between resets.
		if(PlayerPrefs.GetFloat("crimerate")>0.75f&& PlayerPrefs.GetFloat("crimerate")<1f && !policeinstnow && policount!=4){
			policeinstnow=true;
			policount=4;
			this.gameObject.GetComponent<AudioSource> ().enabled = true;
			this.gameObject.GetComponent<AudioSource>().clip=siren;
			this.gameObject.GetComponent<AudioSource>().Play();Invoke("audiooff",1.5f);
			Instantiate (instobj,instplac1.transform.position,instplac1.transform.rotation);
			Instantiate (instobj,instplac2.transform.position,instplac2.transform.rotation);
			Instantiate (instobj,instplac3.transform.position,instplac3.transform.rotation);
			Instantiate (instobj,instplac4.transform.position,instplac4.transform.rotation);
		}
	}

	public void nowha()
	{
		// Clearing both lets the current band spawn again on the next frame.
		policount = 0;
		policeinstnow = false;
	}
	/// <summary>
	/// Each siren plays for 1.5 seconds, then the source is disabled; every band enables it again
	/// before playing.
	/// </summary>
	public void audiooff(){
		this.gameObject.GetComponent<AudioSource>().enabled=false;
	}
}
