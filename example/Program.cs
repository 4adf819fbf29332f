// The host's part: starts a scene, then runs frames and feeds keys from commands on standard input,
// one a line, until the input ends or the game quits. What the game does is printed by the stand-in.
using System;
using System.Linq;
using System.Reflection;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main (string[] args)
	{
		Scenes.Register(args.Length > 1 ? args[1] : "English");
		Engine.Reset();
		Engine.LoadScene(args.Length > 0 ? args[0] : "Menu");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0)
				continue;
			switch (word[0])
			{
				case "tap":
					Engine.touches = int.Parse(word[1]);
					Engine.Frame();
					break;
				case "wait":
					Engine.Wait(double.Parse(word[1], CultureInfo.InvariantCulture));
					break;
				// The inspector's part: state that code outside this project sets in the full game.
				case "set":
					FieldInfo field = Field(word[1], word[2], out object owner);
					field.SetValue(owner, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, word[3]) : Convert.ChangeType(word[3], field.FieldType, CultureInfo.InvariantCulture));
					break;
				case "get":
					Console.WriteLine(word[1] + "." + word[2] + " = " + Field(word[1], word[2], out owner).GetValue(owner));
					break;
				case "send":
					GameObject.Find(word[1]).SendMessage(word[2]);
					break;
				default:
					Engine.keys.UnionWith(word[0].Split('+').Select(Enum.Parse<KeyCode>));
					Engine.Frame();
					break;
			}
		}
	}

	static FieldInfo Field (string objectName, string fieldName, out object owner)
	{
		owner = GameObject.Find(objectName).GetComponent<MonoBehaviour>();
		return owner.GetType().GetField(fieldName);
	}

}
