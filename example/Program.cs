// The start: dotnet run --project example -- <user data json>
// Starts the game-server stand-in, builds the scene, then reads taps from standard input, a line at a time:
// "<object path> <message> [integer]" sends that message to that object; "show <object path>" prints it and all under it.
using System;
using System.Reflection;
using UnityEngine;

Scene.Build(Scene.StartServer(args[0]));
string line;
while ((line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length < 2)
		continue;
	Console.WriteLine("> " + line);
	GameObject target = GameObject.Find(words[words[0] == "show" ? 1 : 0]);
	if (!target)
		Console.WriteLine("no object " + words[words[0] == "show" ? 1 : 0]);
	else if (words[0] == "show")
		Scene.Show(target.transform, words[1]);
	else
	{
		try
		{
			target.SendMessage(words[1], words.Length > 2 ? int.Parse(words[2]) : null);
		}
		catch (TargetInvocationException e)
		{
			Console.WriteLine(e.InnerException);
		}
	}
}
