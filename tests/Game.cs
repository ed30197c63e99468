using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new start of the game, as running the example again gives: the game, the stand-ins and the example are loaded
/// afresh (every static is new) and play through the example's UnityPlayer, with the saved settings in a file of
/// their own. Console output is captured so that a test reads what a player would see.
/// </summary>
public sealed class Game : IDisposable
{
	class Fresh : AssemblyLoadContext
	{
		protected override Assembly Load(AssemblyName n) =>
			n.Name is "Game" or "Stubs" or "Example" ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, n.Name + ".dll")) : null;
	}

	readonly Fresh context = new Fresh();
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	public readonly string Prefs;
	public dynamic Player;

	/// <summary>Starts the game with the example's options; without `--prefs FILE` (or with a null FILE) the saved
	/// settings go to a new file.</summary>
	public Game(params string[] args)
	{
		if (!args.Contains("--prefs")) args = args.Concat(new[] { "--prefs", null }).ToArray();
		int i = Array.IndexOf(args, "--prefs");
		Prefs = args[i + 1] ??= Path.GetTempFileName();
		Console.SetOut(output);
		var type = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Example.dll")).GetType("UnityPlayer");
		Player = Activator.CreateInstance(type, new object[] { args });
		Player.Start();
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Run(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (var c in commands) Player.Execute(c);
		return output.ToString().Substring(from);
	}

	public string Output => output.ToString();

	/// <summary>A type of this start's game or stand-ins.</summary>
	public Type Type(string name) => context.Assemblies.Select(a => a.GetType(name)).First(t => t != null);

	public dynamic Static(string type, string member)
	{
		var t = Type(type);
		const BindingFlags f = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
		return (object)t.GetField(member, f)?.GetValue(null) ?? t.GetProperty(member, f).GetValue(null);
	}

	public void SetStatic(string type, string member, object value)
	{
		var t = Type(type);
		const BindingFlags f = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		if (t.GetField(member, f) is FieldInfo fi) fi.SetValue(null, value); else t.GetProperty(member, f).SetValue(null, value);
	}

	public dynamic Call(string type, string method, params object[] args) =>
		Type(type).GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);

	/// <summary>A private field of a game object.</summary>
	public static dynamic Field(object target, string name)
	{
		for (var t = target.GetType(); t != null; t = t.BaseType)
			if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f)
				return f.GetValue(target);
		throw new MissingFieldException(name);
	}

	public void Dispose()
	{
		Player.Quit();
		Console.SetOut(console);
	}
}
