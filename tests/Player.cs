using System.Diagnostics;

/// <summary>
/// A player at the example: a run of typed commands on a scene, with PlayerPrefs and a Facebook
/// session of its own, through the game server stand-in that the tests start once on loopback.
/// </summary>
public class Player {
	static readonly Lazy<string> server = new Lazy<string>(() => StartServer(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "players.txt"))));
	/// <summary>A server whose players file holds a row it cannot read: the network is up, each game page fails.</summary>
	public static readonly Lazy<string> BrokenServer = new Lazy<string>(() => StartServer("1\tRavi\n"));
	public const string Asha = "{\"id\":\"fb42\",\"name\":\"Asha\",\"email\":\"asha@example.com\",\"gender\":\"female\"}";
	readonly string dir = Directory.CreateTempSubdirectory().FullName;
	public string FbMe, FbDialog, Proxy = server.Value;

	/// <summary>Saved PlayerPrefs, each "key, type, value" tab separated.</summary>
	public Player(params string[] prefs) {
		File.WriteAllLines(Path.Combine(dir, "prefs"), prefs);
	}

	static string StartServer(string rows) {
		string players = Path.GetTempFileName();
		File.WriteAllText(players, rows);
		Process p = Process.Start(new ProcessStartInfo("dotnet", "GameServer.dll --urls http://127.0.0.1:0 --players " + players) { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true });
		AppDomain.CurrentDomain.ProcessExit += (s, e) => p.Kill();
		string line;
		while (!(line = p.StandardOutput.ReadLine()).Contains("Now listening on: ")) { }
		p.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
		return line.Substring(line.IndexOf("http://"));
	}

	/// <summary>What the example printed, split at each show: [0] before the first.</summary>
	public string[] Run(string commands, string scene = "MainMenu") {
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "Example.dll " + scene) { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardInput = true, RedirectStandardOutput = true };
		start.Environment["PLAYERPREFS"] = Path.Combine(dir, "prefs");
		start.Environment["FB_SESSION"] = Path.Combine(dir, "session");
		start.Environment["http_proxy"] = Proxy;
		start.Environment["FB_ME"] = FbMe;
		start.Environment["FB_DIALOG"] = FbDialog;
		Process p = Process.Start(start);
		p.StandardInput.Write(commands.Replace(";", "\n"));
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		return output.Split("> show\n");
	}
}
