using System;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Reads the game's switches from settings.xml beside the program in Awake, so they are set before
/// any Start reads them.
/// </summary>
public class MTSReadXML : MonoBehaviour {
	public static string startbutton, ratingpop;
	void Awake()
	{
		XElement settings = XElement.Load (Path.Combine (AppContext.BaseDirectory, "settings.xml"));
		startbutton = (string)settings.Element ("startbutton");
		ratingpop = (string)settings.Element ("ratingpop");
	}
}
