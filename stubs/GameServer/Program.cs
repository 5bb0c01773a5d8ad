// Stand-in for the game's PHP server pages, which cannot be had here: a console program on loopback
// that computes every answer from its players file (id, name, email, level1, level2, nine 0/1
// achievement flags, tab separated). It answers requests that arrive through a proxy, whatever
// their host. Start: dotnet run --project stubs/GameServer -- --urls http://127.0.0.1:8080
// [--players FILE]; the file defaults to players.txt beside the program.
WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
WebApplication app = builder.Build();
string file = app.Configuration["players"] ?? Path.Combine(AppContext.BaseDirectory, "players.txt");
object fileLock = new object();

List<string[]> Ranked() {
	lock (fileLock) {
		return File.ReadAllLines(file).Where(l => l.Length > 0).Select(l => l.Split('\t')).OrderByDescending(Total).ToList();
	}
}

int Total(string[] player) => int.Parse(player[3]) + int.Parse(player[4]);

app.MapGet("/", () => "");
app.MapGet("/Demo/T1/", () => "");
app.MapGet("/Demo/T1/leader_board.php", () =>
	string.Join("\t", Ranked().SelectMany(p => new[] { p[1], p[3], p[4], Total(p).ToString() })));
app.MapGet("/Demo/T1/get_score.php", (string id) => {
	List<string[]> ranked = Ranked();
	int rank = ranked.FindIndex(p => p[0] == id);
	string[] player = rank < 0 ? new[] { id, "", "", "0", "0" } : ranked[rank];
	return string.Join("\t", rank < 0 ? ranked.Count + 1 : rank + 1, player[1], player[3], player[4], Total(player));
});
app.MapGet("/Demo/T1/get_achievement.php", (string id) => {
	string[] player = Ranked().FirstOrDefault(p => p[0] == id);
	return string.Join("\t", (player == null ? "000000000" : player[5]).ToCharArray());
});
app.MapGet("/Demo/T1/register.php", (string name, string email) => {
	lock (fileLock) {
		List<string[]> players = Ranked();
		string[] known = players.FirstOrDefault(p => p[2] == email);
		if (known != null) {
			return known[0];
		}
		string id = (players.Select(p => int.Parse(p[0])).DefaultIfEmpty(0).Max() + 1).ToString();
		File.AppendAllText(file, string.Join("\t", id, name, email, 0, 0, "000000000") + "\n");
		return id;
	}
});
app.Run();
