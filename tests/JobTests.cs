/*
 * Runs the example game as a player would and checks what it prints. Each test gives Player a
 * script of commands joined by semicolons. Run starts a fresh process for each call, feeds it the
 * script, and splits the output at each show: o[0] holds what was logged before the first show,
 * and o[n] holds the n-th dump plus everything logged up to the next show. Strings given to the
 * Player constructor seed its saved PlayerPrefs, and a later Run on the same Player sees what
 * earlier runs saved. Server data comes from the game server process that Player starts once for
 * all tests.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>One test for each thing a player does, from the menu scene on.</summary>
public class JobTests {
	/// <summary>
	/// The main menu panel fully visible and clickable, which is the state checked wherever a path
	/// ends on the menu.
	/// </summary>
	const string Menu = "panel Canvas_MainMenu alpha=1 interactable=True";
	/// <summary>
	/// Guest path to the truck screen of level1; SingleRaceLoadsChosenLevelTenSecondsAfterStart
	/// finds the track panel fully shown after this same wait.
	/// </summary>
	const string ToTruck = "click guest;click singleRace;wait 1.5;click level1;";

	[Fact]
	public void StartPlaysMusicShowsLoginAndRestoresColourAndName() {
		// The seeded prefs hold colour col3 and the name; o[0] shows the menu music starting
		// before any show, and o[1] shows both the colour and the name restored on the truck.
		string[] o = new Player("MyColor\tstring\tcol3", "myName\tstring\tRoad King").Run("show");
		Assert.Contains("Sound: menuMusic", o[0]);
		Assert.Contains("panel Canvas_Login alpha=1 interactable=True", o[1]);
		Assert.Contains("material body RGBA(0.502, 0.502, 0.502, 1.000)", o[1]);
		Assert.Contains("textmesh TruckName: Road King", o[1]);
	}

	[Fact]
	public void FacebookLoginKeepsIdAndShowsMenu() {
		// FbMe hands the example the Asha profile, so the Facebook login succeeds with id fb42,
		// which is stored as myId.
		string[] o = new Player { FbMe = Player.Asha }.Run("click faceBook;show");
		Assert.Contains("pref login_fb=true", o[1]);
		Assert.Contains("pref myId=fb42", o[1]);
		Assert.Contains(Menu, o[1]);
	}

	[Fact]
	public void RegisterGetsNewIdFromServer() {
		// The Guid makes the email different on every run against the shared server.
		string[] o = new Player().Run("click register;type form/name Nina;type form/email nina" + Guid.NewGuid() + "@example.com;click submit;show");
		Assert.Contains("pref login_reg=true", o[1]);
		Assert.True(int.Parse(Regex.Match(o[1], @"pref myId=(\d+)").Groups[1].Value) > 3);
		Assert.Contains(Menu, o[1]);
	}

	[Fact]
	public void GuestPlaysWithoutLogin() {
		string[] o = new Player().Run("click guest;show");
		Assert.Contains(Menu, o[1]);
		Assert.Contains("panel Canvas_Login alpha=0 interactable=False", o[1]);
		Assert.DoesNotContain("pref login", o[1]);
	}

	[Fact]
	public void LogOutClearsPrefsAndGetLoginShowsLoginButtons() {
		// o[1] is the menu at start; o[2] follows getLogOut, with myId gone and the login buttons
		// back; o[3] follows guest and then getLogin.
		string[] o = new Player("login_reg\tstring\ttrue", "myId\tstring\t1").Run("show;click getLogOut;show;click guest;click getLogin;show");
		Assert.Contains(Menu, o[1]);
		Assert.DoesNotContain("pref myId", o[2]);
		Assert.Contains("panel Canvas_Login/login/LoginBtn alpha=1 interactable=True", o[2]);
		Assert.Contains("panel Canvas_Login alpha=1 interactable=True", o[3]);
		Assert.Contains("panel Canvas_Login/login/LoginBtn alpha=1 interactable=True", o[3]);
	}

	[Fact]
	public void SingleRaceLoadsChosenLevelTenSecondsAfterStart() {
		// o[1] runs from the track panel through both startRace clicks and 9 more seconds, with no
		// level loaded. o[2] shows the loading panel and, within the next 2 seconds, the log of
		// level2 loading. o[3] dumps level2 as the loaded level. So the load lands between 9 and
		// 11 seconds after start.
		string[] o = new Player().Run("click guest;click singleRace;wait 1.5;show;click level2;click startRace;click startRace;wait 9;show;wait 2;show");
		Assert.Contains("panel Canvas_MainMenu/selectTrack alpha=1 interactable=True", o[1]);
		Assert.DoesNotContain("Loaded level", o[1]);
		Assert.Contains("panel Canvas_MainMenu/loadingLevel alpha=1 interactable=True", o[2]);
		Assert.Contains("Loaded level level2", o[2]);
		Assert.Contains("level level2", o[3]);
	}

	[Fact]
	public void ModifiedTruckIsPaintedNumberedNamedAndKept() {
		Player player = new Player();
		// col5 tints the colour button and the cabin material alike; the typed number appears on
		// TruckNo3 and the team text on TruckName.
		string[] o = player.Run(ToTruck + "click color;click col5;click no;type Canvas_MainMenu/modifieCar/noPanel/InputField 42;click team;type Canvas_MainMenu/modifieCar/teamPanel/InputField Road King;show");
		Assert.Contains("image Canvas_MainMenu/modifieCar/colorPanel/Button_d RGBA(0.004, 0.690, 0.945, 1.000)", o[1]);
		Assert.Contains("material cabin RGBA(0.004, 0.690, 0.945, 1.000)", o[1]);
		Assert.Contains("textmesh TruckNo3: 42", o[1]);
		Assert.Contains("textmesh TruckName: Road King", o[1]);
		// A second Run on the same Player reads the prefs file that the first one wrote, so the
		// colour, name and number come back in a fresh process.
		string[] next = player.Run("show");
		Assert.Contains("material body RGBA(0.004, 0.690, 0.945, 1.000)", next[1]);
		Assert.Contains("textmesh TruckName: Road King", next[1]);
		Assert.Contains("textmesh TruckNo3: 42", next[1]);
	}

	[Fact]
	public void AchievementsOfLoggedInPlayerComeFromServer() {
		// Account 1's flags from the server become prefs; Top Speed 120 opens silver but leaves
		// gold locked.
		string[] o = new Player("login_reg\tstring\ttrue", "myId\tstring\t1").Run("click achievements;wait 2;show");
		Assert.Contains("panel Canvas_Ach alpha=1 interactable=True", o[1]);
		Assert.Contains("pref Top Speed=120", o[1]);
		Assert.Contains("pref Hat Trick=true", o[1]);
		Assert.Contains("panel Canvas_Ach/silver/lock alpha=0", o[1]);
		Assert.Contains("panel Canvas_Ach/gold/lock alpha=1", o[1]);
	}

	[Fact]
	public void AchievementListTintsEarnedRowsAndIsDestroyed() {
		// send calls the named method on the named object. Top Speed 130 tints rows (1,2) and
		// (2,3) green and leaves (8,9) white, and destroyAchList empties the list before the
		// second show.
		string[] o = new Player("Top Speed\tint\t130").Run("send container_Ach GetAcheivementList;show;send container_Ach destroyAchList;show");
		Assert.Contains("image Canvas_Ach/container_Ach/container_Ach item at (1,2) RGBA(0.000, 1.000, 0.000, 1.000)", o[1]);
		Assert.Contains("image Canvas_Ach/container_Ach/container_Ach item at (2,3) RGBA(0.000, 1.000, 0.000, 1.000)", o[1]);
		Assert.Contains("image Canvas_Ach/container_Ach/container_Ach item at (8,9) RGBA(1.000, 1.000, 1.000, 1.000)", o[1]);
		Assert.Contains("rect Canvas_Ach/container_Ach/container_Ach item at (9,10) min=(-100.0, -250.0) max=(100.0, -200.0)", o[1]);
		Assert.DoesNotContain("container_Ach item", o[2]);
	}

	[Fact]
	public void LeaderboardShowsServerRowsAndOwnRankThenDestroysRows() {
		// The rows come from the server, and the own-rank row shows account 1 as Ravi at rank 2;
		// backLB then removes the rows.
		string[] o = new Player("login_reg\tstring\ttrue", "myId\tstring\t1").Run("click leaderboard;wait 1;show;click backLB;show");
		Assert.Contains("text Canvas_LB/container_lb/container_lb item at (0,1)/name: Meera", o[1]);
		Assert.Contains("text Canvas_LB/container_lb/container_lb item at (2,3)/total: 140", o[1]);
		Assert.Contains("text Canvas_LB/userScore/rank: 2", o[1]);
		Assert.Contains("text Canvas_LB/userScore/username: Ravi", o[1]);
		Assert.DoesNotContain("container_lb item", o[2]);
	}

	[Fact]
	public void HelpPanelOpensAndCloses() {
		string[] o = new Player().Run("click guest;click help;show;click helpBack;show");
		Assert.Contains("panel Canvas_MainMenu/MainMenuPanel/HelpPanel alpha=1 interactable=True", o[1]);
		Assert.Contains("panel Canvas_MainMenu/MainMenuPanel/HelpPanel alpha=0 interactable=False", o[2]);
	}

	[Fact]
	public void ShareLogsInThenOpensFeedDialog() {
		// No show is typed, so all output lands in o[0]; share without a login first logs in and
		// then opens the feed dialog with the game's address.
		string[] o = new Player { FbMe = Player.Asha }.Run("click guest;click share");
		Assert.Contains("Logged in. ID: fb42", o[0]);
		Assert.Matches("Facebook feed dialog: .* http://www.racegame.example/", o[0]);
	}

	[Fact]
	public void SentInviteUnlocksFriendBadge() {
		// A sent invite stores InviteFrnd, which the achievements screen then shows as the
		// friendCode badge unlocked.
		string[] o = new Player { FbMe = Player.Asha }.Run("click guest;click invite;click achievements;wait 2;show");
		Assert.Contains("pref InviteFrnd=true", o[1]);
		Assert.Contains("panel Canvas_Ach/friendCode/lock alpha=0", o[1]);
	}

	[Fact]
	public void FacebookTestScreenLogsInAndRestoresSession() {
		Player player = new Player { FbMe = Player.Asha };
		// The second argument starts the FbTest scene, where gui presses the button with that
		// label in the next OnGUI pass; the checked label joins the profile fields with Texture.
		string[] o = player.Run("gui Login;wait 0.1;show;gui challenge;gui post", "FbTest");
		Assert.Contains("gui label APICallbackAshaasha@example.comfemaleTexture", o[1]);
		Assert.Contains("gui texture file://", o[1]);
		Assert.Contains("Request sent", o[1]);
		Assert.Contains("Facebook feed dialog", o[1]);
		// The session file lives in this Player's own folder, so a later run of the scene finds
		// the earlier login.
		Assert.Contains("Already logged in", player.Run("", "FbTest")[0]);
	}

	[Fact]
	public void LoadingSceneLoadsLevelOnClick() {
		// The level name stays empty until the Click button loads level 1.
		string[] o = new Player().Run("wait 0.5;show;gui Click;show", "Loading");
		Assert.Contains("gui button Click", o[1]);
		Assert.Contains("\nlevel \n", o[1]);
		Assert.Contains("level level 1", o[2]);
	}

	[Fact]
	public void LoadingTipsCycleAndCameraEventRuns() {
		string send = "send Canvas_MainMenu/loadingLevel/Text ChangeLoadingText;";
		// o[1] holds the tip text after four sends and o[2] the text after five; o[2] runs to the
		// end of the output, so it also holds what StartTheGame logs.
		string[] o = new Player().Run(send + send + send + send + "show;" + send + "show;send Main Camera StartTheGame");
		Assert.Contains("text Canvas_MainMenu/loadingLevel/Text: Unlock as many achievements as possible.", o[1]);
		Assert.Contains("text Canvas_MainMenu/loadingLevel/Text: Complete 5 laps to finish the race.", o[2]);
		Assert.Contains("Get", o[2]);
	}

	[Fact]
	public void TruckSpinsIdleAndTurnsWhenDragged() {
		// The rotations are about the vertical axis, with y = sin(a/2) and w = cos(a/2): 0.004 is
		// about 0.5°, 0.135 is about 15.5° after one more second of idle spin, and 0.796 is about
		// 105.5°, so the drag of -9 turned the truck roughly 90°.
		string[] o = new Player().Run("show;wait 1;show;drag -9;show");
		string[] rotation = o.Skip(1).Select(s => Regex.Match(s, @"transform truck .* rotation=\((.*)\)").Groups[1].Value).ToArray();
		Assert.Equal("0.000, 0.004, 0.000, 1.000", rotation[0]);
		Assert.Equal("0.000, 0.135, 0.000, 0.991", rotation[1]);
		Assert.Equal("0.000, 0.796, 0.000, 0.605", rotation[2]);
	}

	[Fact]
	public void ScrollableListsLayOutRows() {
		string[] o = new Player().Run("show");
		Assert.Contains("rect Canvas_Ach/container/container item at (2,3) min=(-80.0, -120.0) max=(80.0, -40.0)", o[1]);
		Assert.Contains("text Canvas_Ach/container/container item at (2,3)/label: 2", o[1]);
		// AchCon's rotation (0, 0, 0.707, 0.707) is a 90° turn about the z axis.
		Assert.Contains("rect Canvas_Ach/AchCon min=(-150.0, -225.0) max=(150.0, 225.0) local=(0.0, -110.0, 0.0) rotation=(0.000, 0.000, 0.707, 0.707)", o[1]);
		Assert.Contains("rect Canvas_Ach/AchCon/AchCon item at (2,3) min=(-150.0, -225.0) max=(150.0, -75.0)", o[1]);
	}
}
