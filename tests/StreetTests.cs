/*
 * Plays the street reached from the menu's play button and checks the police. It covers how many
 * cars each crime rate band spawns, how a car closes in and lets its officer out, and how the
 * officer shoots. It also covers what the player's death pays and how a blast wrecks a car or a
 * bike. Time passes only through Scenes.Wait, so each expectation is tied to seconds of play at 50
 * frames a second.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class StreetTests {
	[Fact]
	public void PoliceSpawnOncePerCrimeRateBandWithTheSiren()
	{
		Game.Menu();
		Game.Street(0.3f);
		var spawner = Object.FindObjectsOfType<policeinstscript>()[0];
		var siren = spawner.GetComponent<AudioSource>();
		// A rate of 0.3 spawns one car, at the first mark (0, 0, 40), with the siren playing.
		Assert.Equal(spawner.instplac1.transform.position, Assert.Single(Game.Police()).transform.position);
		Assert.True(siren.isPlaying && siren.clip == spawner.siren);
		Scenes.Wait(1.6f);
		Assert.False(siren.isPlaying);
		// A higher rate in the same band adds no car, but after nowha the same band spawns again.
		PlayerPrefs.SetFloat("crimerate", 0.35f);
		Scenes.Wait(Scenes.frame);
		Assert.Single(Game.Police());
		spawner.nowha();
		PlayerPrefs.SetFloat("crimerate", 0.3f);
		Scenes.Wait(Scenes.frame);
		Assert.Equal(2, Game.Police().Length);
		Assert.True(siren.isPlaying);
		// The bands add 2, 3 and 4 cars, giving 4, 7 and 11, and a repeated rate adds none. After
		// nowha the 0.8 band adds 4 more, for 15.
		foreach (var (rate, count) in new[] { (0.4f, 4), (0.6f, 7), (0.8f, 11), (0.8f, 11) }) {
			PlayerPrefs.SetFloat("crimerate", rate);
			Scenes.Wait(Scenes.frame);
			Assert.Equal(count, Game.Police().Length);
		}
		spawner.nowha();
		Scenes.Wait(Scenes.frame);
		Assert.Equal(15, Game.Police().Length);
	}

	[Fact]
	public void PoliceCarChasesThePlayerThenDropsItsOfficer()
	{
		Game.Menu();
		GameObject player = Game.Street(0.3f);
		polisechasescript car = Game.Police()[0];
		float Distance() => Vector3.Distance(car.transform.position, player.transform.position);
		Scenes.Wait(1);
		// The car starts 40 away. It is expected near 25 after one second and near 16.7 after two,
		// then to stop about 10 short.
		Assert.InRange(Distance(), 24.9f, 25.1f);
		Scenes.Wait(1);
		Assert.InRange(Distance(), 16.5f, 16.8f);
		Scenes.Wait(1.5f);
		Assert.InRange(Distance(), 9.8f, 10);
		Assert.True(car.police.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GetOutCar"));
		Scenes.Wait(1);
		Assert.InRange(Distance(), 9.8f, 10);
		Assert.Equal(0, Vector3.Distance(car.police.transform.position, car.driver.transform.position), 3);
		// While getting out, the officer stands at the driver mark and the door is turned 45
		// degrees about y. Two seconds after GetOutCar the door shuts and the officer leaves the
		// car with shooting and collider on.
		Assert.Equal(Quaternion.Euler(0, 45, 0).y, car.door.transform.localRotation.y, 3);
		Scenes.Wait(1.5f);
		Assert.True(car.police.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("CloseDoorCar"));
		Assert.Equal(0, car.door.transform.localRotation.y, 3);
		Assert.Null(car.police.transform.parent);
		Assert.True(car.police.GetComponent<policeshootscript>().enabled && car.police.GetComponent<CapsuleCollider>().enabled);
	}

	[Fact]
	public void OfficerShootsEverySecondWithinRangeWhileHeHasHisAI()
	{
		Game.Menu();
		GameObject player = Game.Street(0.3f, 5.5f);
		var officer = Object.FindObjectsOfType<policeshootscript>()[0];
		var blood = GameObject.Find("bloodparticle").GetComponent<ParticleSystem>();
		float life = player.GetComponent<PlayerBehaviour>().life;
		Scenes.Wait(2);
		// The test expects two seconds in range to cost 6 life and two blood particles.
		Assert.Equal(life - 6, player.GetComponent<PlayerBehaviour>().life);
		Assert.Equal(2, blood.particleCount);
		Assert.True(officer.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("shoot") && officer.shotaudi.isPlaying);
		Assert.Equal(0, Vector3.Distance(officer.transform.position + officer.transform.forward * Vector3.Distance(officer.transform.position, player.transform.position), player.transform.position), 3);
		GameUI.gameuis.pausing = 1;
		Scenes.Wait(2);
		Assert.Equal(0, PlayerPrefs.GetInt("dead"));
		GameUI.gameuis.pausing = 0;
		// Moved 30 units behind the origin, the player is out of range: no life is lost and the
		// officer idles.
		player.transform.position = new Vector3(0, 0, -30);
		Scenes.Wait(1);
		Assert.Equal(life - 6, player.GetComponent<PlayerBehaviour>().life);
		Assert.True(officer.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("idle"));
		player.transform.position = new Vector3(0, 0, 0);
		Object.Destroy(officer.GetComponent<AICharacterControl>());
		// Without the AI, only 3 more life goes in three seconds, and the shooter ends up
		// disabled.
		Scenes.Wait(3);
		Assert.Equal(life - 9, player.GetComponent<PlayerBehaviour>().life);
		Assert.False(officer.enabled);
	}

	[Fact]
	public void DeathPaysTheRunsMoneyOnceInEachRun()
	{
		Game.Menu();
		PlayerPrefs.SetInt("moneytext", 40);
		for (int run = 1; run <= 2; run++) {
			GameObject player = Game.Street(0.4f, 5.5f);
			player.GetComponent<PlayerBehaviour>().life = 0;
			Scenes.Wait(2);
			// Each death adds the run's 40 to the 100 seed: 140 after the first run, then 180.
			Assert.Equal(100 + 40 * run, PlayerPrefs.GetInt("totalcash"));
			Assert.Equal(1, PlayerPrefs.GetInt("dead"));
			Assert.True(player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("death"));
			Assert.All(Object.FindObjectsOfType<policeshootscript>(), o => Assert.True(o.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("idle")));
			Assert.Equal(2, Object.FindObjectsOfType<policeshootscript>().Length);
			// go leads back to the menu, whose label then shows the new total.
			Object.FindObjectsOfType<policeshootscript>()[0].go();
			Scenes.Wait(Scenes.frame);
			Assert.Equal("" + (100 + 40 * run), Object.FindObjectsOfType<UILabel>()[0].text);
		}
	}

	[Fact]
	public void BlastWrecksAPoliceCarAndDestroysABike()
	{
		Game.Menu();
		Game.Street(0.3f);
		polisechasescript car = Game.Police()[0], bike = GameObject.Find("bike").GetComponent<polisechasescript>();
		car.carblast();
		Vector3 at = car.transform.position;
		Assert.True(car.fire.activeSelf && car.rotate);
		Assert.All(car.wheels, w => Assert.True(w.transform.parent == null && w.GetComponent<CapsuleCollider>() != null && w.GetComponent<Rigidbody>() != null));
		Assert.False(car.GetComponent<VehicleControl>().enabled || car.GetComponent<Rigidbody>().useGravity);
		Scenes.Wait(0.4f);
		// The wreck holds still for 0.4 seconds. By 0.6 the rotation stops and gravity is back,
		// the fire is out by 1.1, and the wheels are hidden by 2.1.
		Assert.Equal(at, car.transform.position);
		Scenes.Wait(0.2f);
		Assert.False(car.rotate);
		Assert.True(car.GetComponent<Rigidbody>().useGravity);
		Scenes.Wait(0.5f);
		Assert.False(car.fire.activeSelf);
		Scenes.Wait(1);
		Assert.All(car.wheels, w => Assert.False(w.activeInHierarchy));
		Assert.False(car.destroyed);
		Scenes.Wait(3.7f);
		// destroyed here is the chase script's own flag: the car is marked at 5.8 seconds, yet its
		// object stays active.
		Assert.True(car.destroyed && car.gameObject.activeInHierarchy);
		bike.carblast();
		Scenes.Wait(1.1f);
		bike.carblast();
		Assert.False(bike.fire.activeSelf || bike.GetComponent<BikeControl>().enabled);
		Assert.All(bike.wheels, w => Assert.Null(w.transform.parent));
		Scenes.Wait(1);
		// A second blast on the bike leaves no fire and no control. One second later the bike
		// object is gone from the scene.
		Assert.Null(GameObject.Find("bike"));
		Assert.All(bike.wheels, w => Assert.False(w.activeInHierarchy));
	}
}
