// The host's command loop: one command a line from standard input, until `quit`, the end of input or Application.Quit.
//   tap X Y | swipe X1 Y1 X2 Y2 | back | wait SECONDS | show | quit      (X, Y in screen pixels of the 720 x 1280 screen, origin bottom left)
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Boot.Start();
		string line;
		while(!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if(w.Length == 0 || w[0].StartsWith("#")) continue;
			Func<int, float> f = i => float.Parse(w[i], CultureInfo.InvariantCulture);
			try
			{
				switch(w[0])
				{
				case "tap": Engine.Tap(f(1), f(2)); Boot.Flush(); break;
				case "swipe": Engine.Swipe(f(1), f(2), f(3), f(4)); Boot.Flush(); break;
				case "back": Engine.Back(); Boot.Flush(); break;
				case "wait": Boot.Wait(f(1)); break;
				case "show": Console.Write(Boot.Show()); break;
				case "quit": Engine.Quit(); return;
				default: Console.WriteLine("unknown command: " + line); break;
				}
			}
			catch(Exception e) when(e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("bad command: " + line);
			}
		}
		Engine.Quit();
	}
}
