/*
 * Controls a vehicle that can chase the player and be blown up. A vehicle tagged "policeai" steers
 * toward the player until close, then plays GetOutCar on its officer, who moves to the driver
 * point while the door opens; on CloseDoorCar the officer is detached and given its shooting
 * script. carblast runs a timed sequence: the wheels become loose rigidbodies, the body spins and
 * lifts, gravity returns after 0.5 seconds, and the vehicle is flagged destroyed 5.7 seconds after
 * the blast.
 */
using UnityEngine;

public class polisechasescript : MonoBehaviour {
	public GameObject player,driver,police,door;
	public GameObject[] wheels;
	public GameObject fire;
	public bool destroyed,rotate;
	int blasted, nofollow,gotout;
	// Use this for initialization
	void Start () {
	
	}
	void Update()
	{
		if(player==null){
			player=GameObject.FindGameObjectWithTag("Player");
		}
		if(police!=null){
			if(police.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("CloseDoorCar")){
				police.GetComponent<policeshootscript>().enabled=true;
				police.transform.parent=null;
			}
		}
		// Chase speed depends on distance: 15 units/s from 20 units away, 5 from 10 to 20, and
		// from 5 to 10 the officer gets out once, guarded by gotout.
		if(this.transform.tag=="policeai" && nofollow==0){
			this.transform.LookAt(player.transform);
			if(Vector3.Distance(this.transform.position,player.transform.position)>=20f)
			{
				this.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(player.transform.position- this.transform.position), (0.1f)*Time.deltaTime);
				this.transform.position+=this.transform.forward*15f*Time.deltaTime;
			}
			else if(Vector3.Distance(this.transform.position,player.transform.position)>=10f)
			{
				this.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(player.transform.position- this.transform.position), (0.1f)*Time.deltaTime);
				this.transform.position+=this.transform.forward*5f*Time.deltaTime;
			}	
			else if(Vector3.Distance(this.transform.position,player.transform.position)>=5f && gotout==0)
			{
				gotout=1;
				intoit();
			}	
		}
		if(police!=null){
			if(police.GetComponent<Animator>()!=null ){
				if(police.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GetOutCar")){
					// nofollow stops the chase for good once the officer starts getting out.
					nofollow=1;
					police.transform.position=Vector3.MoveTowards(police.transform.position,driver.transform.position,Time.deltaTime*3f);
					police.transform.rotation=Quaternion.RotateTowards(police.transform.rotation, driver.transform.rotation, 250f*Time.deltaTime);
					// The door swings toward 45 degrees at 250 degrees per second while the
					// officer exits, and back to 0 on CloseDoorCar.
					door.transform.localRotation=Quaternion.RotateTowards(door.transform.localRotation, Quaternion.Euler(0f,45f,0f), 250f*Time.deltaTime);
				}
				if(police.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("CloseDoorCar")){
					door.transform.localRotation=Quaternion.RotateTowards(door.transform.localRotation, Quaternion.Euler(0f,0f,0f), 250f*Time.deltaTime);
				}
			}
		}
		if(rotate){
			// Spins every frame while rotate is set; nowsetfalse clears it 0.5 seconds after the
			// blast.
			this.gameObject.transform.Rotate(this.gameObject.transform.rotation.x+13f,this.gameObject.transform.rotation.y+13f,this.gameObject.transform.rotation.z+13f);
		}
	}

	public void intoit()
	{
		police.GetComponent<Animator>().Play("GetOutCar");
	}
	public void carblast(){
		// blasted makes the blast happen only once per vehicle.
		if (blasted == 0) {
			blasted = 1;
			fire.SetActive (true);
			for (int a = 0; a < wheels.Length; a++) {
				// Each wheel is unparented and given its own collider and rigidbody so it comes
				// apart from the body; gravity on the wheels is switched on 0.5 seconds later.
				wheels [a].AddComponent<CapsuleCollider> ();
				wheels [a].transform.parent = null;
				wheels [a].AddComponent<Rigidbody> ();
			}
			Invoke ("nowsetfalse", 0.5f);
			Invoke ("nowset", 1f);
			// With gravity off, the impulse carries the body up until comedown restores gravity at
			// 0.5 seconds.
			this.gameObject.GetComponent<Rigidbody> ().useGravity = false;
			this.gameObject.GetComponent<Rigidbody> ().freezeRotation = false;
			if (this.gameObject.GetComponent<BikeControl> () != null) {
				this.gameObject.GetComponent<BikeControl> ().enabled = false;
				// Bikes are removed 2 seconds after the blast, taking their wheels with them.
				Invoke ("destrothis",2f);
			}
			if (this.gameObject.GetComponent<VehicleControl> () != null) {
				this.gameObject.GetComponent<VehicleControl> ().enabled = false;
			}
			this.gameObject.GetComponent<Rigidbody> ().AddForce (1f, 1f, 1f, ForceMode.Impulse);		
			rotate = true;
			if (this.transform.tag == "policeai") {
				nofollow = 1;
			}
			Invoke ("comedown",0.5f);
		}
	}

	public void destrothis()
	{
		destroywheels();
		Destroy(this.gameObject);
	}

	public void nowsetfalse()
	{
		for (int a = 0; a < wheels.Length; a++) {
			wheels [a].GetComponent<Rigidbody> ().useGravity = true;
		}
		rotate = false;
		// The wheels are destroyed 1.5 seconds later, which is 2 seconds after the blast.
		Invoke ("destroywheels", 1.5f);
	}
	public void nowset()
	{
		fire.SetActive (false);
	}

	public void destroywheels()
	{
		for (int a = 0; a < wheels.Length; a++) {
			Destroy(wheels [a]);
		}
	}

	public void comedown()
	{
		this.gameObject.GetComponent<Rigidbody> ().useGravity = true;
	Invoke ("destroynow", 5.2f);
	}

	public void destroynow()
	{
		// Only sets the flag, 5.7 seconds after the blast.
		destroyed=true;
	}
}
