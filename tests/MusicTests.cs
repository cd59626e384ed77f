using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MusicTests {
	[Fact]
	public void MusicSourceFollowsTheMusicKey()
	{
		PlayerPrefs.DeleteAll();
		var music = new GameObject("music");
		var source = music.AddComponent<AudioSource>();
		music.AddComponent<musicscript>();
		PlayerPrefs.SetInt("music", 1);
		Application.Frame(0.02f);
		Assert.False(source.enabled);
		PlayerPrefs.SetInt("music", 0);
		Application.Frame(0.02f);
		Assert.True(source.enabled);
	}
}
