/*
 * Tests the main menu script through its button methods, each test from a new install. Game.Menu
 * deletes the saved keys and loads the menu, while Game.Restart reloads it and keeps them. The
 * assertions read the objects' shown flags, the cash label and PlayerPrefs keys. Scenes.Wait plays
 * frames so that Update and Invoke calls take effect. Restart builds a new script, so a test that
 * presses on afterwards fetches that script again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests {
	[Fact]
	public void FirstStartSeedsCashAndShowsTheDiscountOnce()
	{
		mainmenuscript m = Game.Menu();
		// A new install starts with 100 cash and shows the discount in front of the hidden menu.
		Assert.Equal("100", m.totalcash.text);
		Assert.True(m.Discount.activeSelf);
		Assert.False(m.menu.activeSelf);
		m.BackDiscount();
		Assert.True(m.menu.activeSelf);
		m = Game.Restart();
		Assert.False(m.Discount.activeSelf);
		Assert.True(m.menu.activeSelf);
	}

	[Fact]
	public void ContinueShowsUntilPressedOnce()
	{
		mainmenuscript m = Game.Menu();
		Assert.Equal("false", MTSReadXML.startbutton);
		Assert.True(m.CONTINUE_BTN.activeSelf);
		Assert.False(m._PlayBtn.activeSelf);
		m.Continue_Btn();
		// Pressing Continue once leaves Play in its place on the next start.
		Assert.True(Game.Restart()._PlayBtn.activeSelf);
		PlayerPrefs.SetInt("Gambling", 0);
		// With startbutton switched on at run time and Gambling at 0, closing the discount shows
		// Play instead of Continue.
		MTSReadXML.startbutton = "true";
		m = Object.FindObjectsOfType<mainmenuscript>()[0];
		m.BackDiscount();
		Assert.True(m._PlayBtn.activeSelf);
		Assert.False(m.CONTINUE_BTN.activeSelf);
	}

	[Fact]
	public void MenuAnimationsTakeTurnsEveryOneAndAHalfSeconds()
	{
		mainmenuscript m = Game.Menu();
		Assert.Equal(new[] { true, false, false }, m.animarray.Select(a => a.enabled));
		// Menu has already played one frame, so this reaches 1.62 seconds, past the 1.5 second
		// turn to the second animation. Three more seconds reach 4.62, and two more turns bring
		// back the first.
		Scenes.Wait(1.6f);
		Assert.Equal(new[] { false, true, false }, m.animarray.Select(a => a.enabled));
		Scenes.Wait(3f);
		Assert.Equal(new[] { true, false, false }, m.animarray.Select(a => a.enabled));
	}

	[Fact]
	public void MusicButtonsSwitchTheMusicAndHoldAfterARestart()
	{
		mainmenuscript m = Game.Menu();
		m.musicono();
		Assert.True(m.musicoff.activeSelf);
		Assert.False(m.musicon.activeSelf);
		Scenes.Wait(Scenes.frame);
		Assert.False(GameObject.Find("music").GetComponent<AudioSource>().enabled);
		m = Game.Restart();
		Assert.True(m.musicoff.activeSelf);
		m.musicoffo();
		Scenes.Wait(Scenes.frame);
		Assert.True(m.musicon.activeSelf);
		Assert.True(GameObject.Find("music").GetComponent<AudioSource>().enabled);
	}

	[Fact]
	public void PlayAsksForARatingUntilRatedOrOffersTheUnlockPopup()
	{
		mainmenuscript m = Game.Menu();
		m.playbtn();
		Assert.True(m.Rate.activeSelf);
		Assert.False(m.weapons.activeSelf);
		m.ok();
		m.playbtn();
		Assert.False(m.Rate.activeSelf);
		Assert.True(m.weapons.activeSelf);
		MTSReadXML.ratingpop = "false";
		m.playbtn();
		Assert.True(m.Unlockweaponpopup.activeSelf);
		Assert.False(m.weapons.activeSelf || m.Rate.activeSelf || m.menu.activeSelf);
	}

	[Fact]
	public void OpeningTheShopPromptsForARatingAtMostFourTimesAndHonoursThePurchase()
	{
		mainmenuscript m = Game.Menu();
		PlayerPrefs.SetInt("purchased1", 1);
		// Each pass arms asim and hides the prompt again. cancel_rate shows the prompt in passes 0
		// to 3 only.
		for (int i = 0; i < 5; i++) {
			PlayerPrefs.SetInt("asim", 1);
			m.ratings.SetActive(false);
			m.cancel_rate();
			Assert.Equal(i < 4, m.ratings.activeSelf);
		}
		Assert.True(m.weaponslist[0].activeSelf);
		Assert.True(m.buy.activeSelf);
		// The AND of the two flags is 1 only when both weapons are owned.
		Assert.Equal(1, PlayerPrefs.GetInt("Gun12") & PlayerPrefs.GetInt("Gun13"));
	}

	static int Shown(mainmenuscript m) => Assert.Single(Enumerable.Range(0, m.weaponslist.Length), i => m.weaponslist[i].activeSelf);

	[Fact]
	public void BrowsingShowsOneWeaponWrapsAtBothEndsAndOffersOnlyWhatIsNotOwned()
	{
		mainmenuscript m = Game.Menu();
		m.cancel_rate();
		PlayerPrefs.SetInt("Gun13", 1);
		// Going back from index 0 wraps to 12, the owned Gun13, so the buy button is hidden. Going
		// forward wraps to 0 again.
		m.prevweapon();
		Assert.Equal(12, Shown(m));
		Assert.False(m.buy.activeSelf);
		m.nextweapon();
		Assert.Equal(0, Shown(m));
		Assert.True(m.buy.activeSelf);
	}

	[Fact]
	public void BuyingTakesThePriceOnlyWhenTheCashCoversIt()
	{
		mainmenuscript m = Game.Menu();
		m.cancel_rate();
		m.buybtn();
		Scenes.Wait(Scenes.frame);
		Assert.Equal(1, PlayerPrefs.GetInt("Gun1"));
		// 100 less the 50 of the first weapon leaves 50.
		Assert.Equal("" + (100 - m.weaponsamt[0]), m.totalcash.text);
		Assert.False(m.buy.activeSelf);
		m.nextweapon();
		m.nextweapon();
		// Two steps on, index 2 costs 100, more than the 50 left, so buying changes nothing.
		Assert.True(m.weaponsamt[2] > PlayerPrefs.GetInt("totalcash"));
		m.buybtn();
		Assert.Equal(0, PlayerPrefs.GetInt("Gun3"));
		Assert.Equal(100 - m.weaponsamt[0], PlayerPrefs.GetInt("totalcash"));
		Assert.True(m.buy.activeSelf);
	}

	[Fact]
	public void ReopenedShopSelectsTheWeaponItShows()
	{
		mainmenuscript m = Game.Menu();
		m.cancel_rate();
		m.nextweapon();
		m.nextweapon();
		m.nextweapon();
		// Three steps reach index 3, but leaving and reopening the shop starts at index 0 again.
		// Buying therefore takes Gun1, and the next step shows index 1.
		m.backbtn();
		m.playbtn();
		m.cancel_rate();
		m.buybtn();
		Assert.Equal(1, PlayerPrefs.GetInt("Gun1"));
		Assert.Equal(0, PlayerPrefs.GetInt("Gun4"));
		m.nextweapon();
		Assert.Equal(1, Shown(m));
	}

	[Fact]
	public void TwoVideosUnlockTheSelectedWeapon()
	{
		mainmenuscript m = Game.Menu();
		m.cancel_rate();
		m.nextweapon();
		m.Watch_videounlock();
		Scenes.Wait(Scenes.frame);
		// The first video fills half the unlock sprite and keeps the button. The second unlocks
		// Gun2, at index 1.
		Assert.Equal(0.5f, m.Watchavideobtn.transform.GetChild(0).GetComponent<UISprite>().fillAmount);
		Assert.True(m.Watchavideobtn.activeSelf);
		m.Watch_videounlock();
		Scenes.Wait(Scenes.frame);
		Assert.Equal(1, PlayerPrefs.GetInt("Gun2"));
		Assert.False(m.Watchavideobtn.activeSelf || m.buy.activeSelf);
	}

	[Fact]
	public void RatingPromptAndFiveStars()
	{
		mainmenuscript m = Game.Menu();
		PlayerPrefs.SetInt("asim", 1);
		m.showrating();
		Assert.True(m.ratings.activeSelf && (m.one.activeSelf || m.two.activeSelf));
		Assert.Equal(0, PlayerPrefs.GetInt("asim"));
		m.cancel();
		Assert.False(m.ratings.activeSelf);
		PlayerPrefs.SetInt("from", 1);
		m.backbtn();
		Assert.True(m.menu.activeSelf && m.ratings.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("from"));
		// Printed captures the console, where the stub's OpenURL writes the address.
		Assert.Contains("OpenURL: ", Game.Printed(m.ok));
		Assert.False(m.ratings.activeSelf);
		Assert.Equal(3, PlayerPrefs.GetInt("ticks"));
		PlayerPrefs.SetInt("from", 1);
		m.backbtn();
		Assert.False(m.ratings.activeSelf);
		m.cancel_rate();
		Assert.Contains("OpenURL: ", Game.Printed(m.Rate5star));
		Assert.Equal(1, PlayerPrefs.GetInt("purchased2"));
		// Five stars give all thirteen weapons, so the next weapon offers neither buying nor a
		// video.
		Assert.All(Enumerable.Range(1, 13), i => Assert.Equal(1, PlayerPrefs.GetInt("Gun" + i)));
		m.nextweapon();
		Scenes.Wait(Scenes.frame);
		Assert.False(m.buy.activeSelf || m.Watchavideobtn.activeSelf);
	}

	[Fact]
	public void LeavingTheMenuOrQuittingSelectsTheFirstWeaponAgain()
	{
		mainmenuscript m = Game.Menu();
		Assert.Contains("OpenURL: https://www.facebook.com/", Game.Printed(m.fblike));
		m.cancel_rate();
		m.nextweapon();
		Application.Quit();
		// Quitting puts weaponno back to 0, and so does leaving for the street.
		Assert.Equal(0, PlayerPrefs.GetInt("weaponno"));
		m.nextweapon();
		Assert.Contains("LoadLevel: loadingscene", Game.Printed(m.weaponplaybtn));
		Assert.Equal(0, PlayerPrefs.GetInt("weaponno"));
		Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
	}
}
