// Stand-in for the native ad and share bridge (an ad service, not rebuilt): prints what it is asked.
using System;

public class BridgeHelper
{
	public static void setAdVisibility(bool isVisible, bool isFull)
	{
		Console.WriteLine("ad visibility " + isVisible + " " + isFull);
	}

	public static void share()
	{
		Console.WriteLine("share");
	}
}
