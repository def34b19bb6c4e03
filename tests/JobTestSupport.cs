using System;
using System.IO;
using UnityEngine;

// Starts the example's game for one job test: a fresh home folder and, when asked, a copy of the sample data to change.
public static class JobTestSupport
{
	public const string SundayNoon = "2015-10-18T12:30";

	public static string SampleData()
	{
		return AppManagerTests.ExampleData();
	}

	public static string CopyOfSampleData()
	{
		string copy = AppManagerTests.NewHome();
		foreach (string file in Directory.GetFiles(SampleData(), "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(copy, Path.GetRelativePath(SampleData(), file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		return copy;
	}

	public static string Label(string path)
	{
		return Example.Game.Find(path).GetComponent<UILabel>().text;
	}

	public static Example.Game Start(params string[] options)
	{
		Example.Game game = new Example.Game();
		string[] all = new string[options.Length + 4];
		all[0] = "--now";
		all[1] = SundayNoon;
		all[2] = "--home";
		all[3] = AppManagerTests.NewHome();
		options.CopyTo(all, 4);
		game.Start(all);
		return game;
	}
}
