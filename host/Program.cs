// The start: does Unity's part and no more. It registers the scene builders, loads the first
// scene, runs frames and reads taps from standard input, one a line (see Shell).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main(string[] args)
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		if (Environment.GetEnvironmentVariable("KOSHIEN_LOG") == null) Debug.writer = null;
		SceneBuilder.Register();
		SceneManager.LoadScene(Loading.nexet_secne);
		Shell.Settle();
		Console.WriteLine(Shell.Screen());
		Shell shell = new Shell(Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			Console.WriteLine(shell.Run(line));
		}
		return 0;
	}
}
