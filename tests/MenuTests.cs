using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests {
	[Fact]
	public void FirstStartSeedsCashAndShowsTheDiscountOnce()
	{
		mainmenuscript m = Game.Menu();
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
}
