// The host: does Unity's part for the game's scripts. It loads "menu", then runs frames from one
// command a line on standard input and prints what happened and the controls on screen.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host
{
	public static void Main()
	{
		Console.Write(Start());
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Console.Write(Do(line));
		if (!Engine.quit)
			Console.Write(Do("quit"));
	}

	public static string Start()
	{
		Scenes.Register();
		Application.LoadLevel("menu");
		Engine.Frame();
		return Do("wait 0");
	}

	/// <summary>Runs one command (see the README) and returns what it printed.</summary>
	public static string Do(string line)
	{
		string[] words = line.Trim().Split(' ');
		string rest = string.Join(" ", words.Skip(1));
		int frames = 1;
		Transform player = GameObject.Find("PlayerObj")?.transform;
		if (player == null && (words[0] == "goto" || words[0] == "turn"))
			return "no PlayerObj in this scene\n";
		switch (words[0])
		{
			case "wait":
				frames = Math.Max(1, (int)Math.Round(Number(words[1]) / Time.deltaTime));
				break;
			case "key":
				Input.Hold(words[1].Split('+').Select(Enum.Parse<KeyCode>));
				break;
			case "click":
			case "slide":
			case "type":
				if (words.Length == 1)
				{
					Input.Click();
					break;
				}
				string control = words[0] == "click" ? rest : words[1];
				Engine.target = Find(control);
				Engine.value = string.Join(" ", words.Skip(2));
				if (Engine.target == -1)
					return "no such control: " + control + "\n";
				break;
			case "goto":
				player.position = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
				break;
			case "turn":
				player.Rotate(new Vector3(0, Number(words[1]), 0));
				break;
			case "server":
				MasterServer.RegisterHost(new HostData { gameName = words[1], ip = new[] { words[2] }, connectedPlayers = int.Parse(words[3]),
					playerLimit = int.Parse(words[4]), comment = string.Join(" ", words.Skip(5)) });
				break;
			case "rpc":
				Rpc(words[1], words.Skip(2).ToArray());
				break;
			case "show":
				return Show();
			case "quit":
				Application.Quit();
				break;
			default:
				return "unknown command: " + words[0] + "\n";
		}
		for (int i = 0; i < frames && !Engine.quit; i++)
			Engine.Frame();
		return Report();
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	/// <summary>"#N" is the N-th control of the last frame; else the first whose text or style is that.</summary>
	static int Find(string control)
	{
		if (control.StartsWith("#"))
			return int.Parse(control.Substring(1)) - 1;
		return Engine.controls.FindIndex(c => c.text == control || c.style?.name == control);
	}

	/// <summary>The server's call arrives at every [RPC] method of that name in the scene.</summary>
	static void Rpc(string method, string[] args)
	{
		foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			foreach (MethodInfo rpc in script.GetType().GetMethods().Where(m => m.Name == method && m.IsDefined(typeof(RPCAttribute))))
				rpc.Invoke(script, rpc.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
	}

	/// <summary>What happened since the last command, repeats counted, then the controls on screen.</summary>
	static string Report()
	{
		StringBuilder text = new StringBuilder();
		for (int i = 0, n; i < Engine.log.Count; i += n)
		{
			for (n = 1; i + n < Engine.log.Count && Engine.log[i + n] == Engine.log[i]; n++) { }
			text.AppendLine(Engine.log[i] + (n > 1 ? " (" + n + " times)" : string.Empty));
		}
		Engine.log.Clear();
		for (int i = 0; i < Engine.controls.Count; i++)
			text.AppendLine("#" + (i + 1) + " " + Engine.controls[i]);
		return text.ToString();
	}

	static string Show()
	{
		StringBuilder text = new StringBuilder();
		foreach (GameObject g in Engine.objects)
		{
			text.Append(g.name + " " + g.transform.position);
			Renderer renderer = g.GetComponent<Renderer>();
			if (renderer != null && renderer.material.GetTexture("_MainTex") != null)
				text.Append(" texture " + renderer.material.GetTexture("_MainTex").name + " offset " + renderer.material.GetTextureOffset("_MainTex"));
			text.AppendLine();
		}
		return text.ToString();
	}
}
