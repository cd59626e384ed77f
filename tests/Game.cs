using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes as the start does, on a new install.</summary>
static class Game {
	public static mainmenuscript Menu()
	{
		PlayerPrefs.DeleteAll();
		Scenes.Start();
		return Object.FindObjectsOfType<mainmenuscript>()[0];
	}
	public static mainmenuscript Restart()
	{
		Application.LoadLevel("MainMenuscene");
		Scenes.Wait(Scenes.frame);
		return Object.FindObjectsOfType<mainmenuscript>()[0];
	}
	/// <summary>The street at a crime rate, reached from the menu's play button, after some seconds.</summary>
	public static GameObject Street(float crimerate, float seconds = 0)
	{
		PlayerPrefs.SetFloat("crimerate", crimerate);
		Object.FindObjectsOfType<mainmenuscript>()[0].weaponplaybtn();
		Scenes.Wait(Scenes.frame + seconds);
		return GameObject.FindGameObjectWithTag("Player");
	}
	public static polisechasescript[] Police() => Object.FindObjectsOfType<polisechasescript>().Where(c => c.tag == "policeai").ToArray();
	public static string Printed(Action action)
	{
		TextWriter console = Console.Out;
		var printed = new StringWriter();
		Console.SetOut(printed);
		try { action(); } finally { Console.SetOut(console); }
		return printed.ToString();
	}
}
