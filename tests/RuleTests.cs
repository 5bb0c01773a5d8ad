/*
 * Checks the rules that the player steps rest on: which server flags land in which prefs, which
 * pref values unlock which badge, form validation, and back navigation. It also covers the failure
 * paths of a cancelled Facebook login or dialog and of an unreachable or failing server. Runs and
 * output splits work as in JobTests, with o[n] starting at the n-th show.
 */
using Xunit;

/// <summary>The rules, branches and error paths that a player's steps rest on.</summary>
public class RuleTests {
	/// <summary>
	/// The same guest path to the truck screen as in JobTests, but on level2.
	/// </summary>
	const string ToTruck = "click guest;click singleRace;wait 1.5;click level2;";

	[Fact]
	public void FlagsGoToTheirKeysAndEachLoginReadsItsOwn() {
		string email = "type form/email arjun@example.com;click submit;";
		// Account 2's flags fill o[1], without Hat Trick. After logging out, registering with this
		// fixed email reads that account's flags instead, and Clean Race from account 2 is gone in
		// o[2].
		string[] o = new Player("login_reg\tstring\ttrue", "myId\tstring\t2").Run("click achievements;wait 2;show;click backAch;wait 1.5;click getLogOut;click register;type form/name Arjun;" + email + "click achievements;wait 2;show");
		Assert.Contains("pref Top Speed=130", o[1]);
		Assert.Contains("pref Perfect Start=true", o[1]);
		Assert.Contains("pref Domination=true", o[1]);
		Assert.Contains("pref Clean Race=true", o[1]);
		Assert.DoesNotContain("pref Hat Trick", o[1]);
		Assert.Contains("pref Top Speed=100", o[2]);
		Assert.Contains("pref InviteFrnd=true", o[2]);
		Assert.DoesNotContain("pref Clean Race", o[2]);
	}

	[Fact]
	public void EachBadgeUnlocksOnItsOwnRule() {
		// Top Speed 120 opens bronze and silver but not gold, Pro 24 stays locked, and Clocked In
		// 7200 opens Clocked; the string true opens Domination and friendCode, while false keeps
		// hatTrick locked.
		string[] o = new Player("Top Speed\tint\t120", "Pro\tint\t24", "Clocked In\tint\t7200", "Hat Trick\tstring\tfalse", "Domination\tstring\ttrue", "InviteFrnd\tstring\ttrue").Run("click guest;click achievements;wait 2;show");
		foreach (string open in new[] { "bronze", "silver", "Clocked", "Domination", "friendCode" }) {
			Assert.Contains("panel Canvas_Ach/" + open + "/lock alpha=0", o[1]);
		}
		foreach (string locked in new[] { "gold", "hatTrick", "PerfectStart", "Pro", "CleanRace", "win" }) {
			Assert.Contains("panel Canvas_Ach/" + locked + "/lock alpha=1", o[1]);
		}
	}

	[Fact]
	public void ListTintsOnlyTheRowsWhoseRuleHolds() {
		string[] o = new Player("Top Speed\tint\t120", "Pro\tint\t25", "Clocked In\tint\t7199", "Hat Trick\tstring\ttrue", "Clean Race\tstring\ttrue").Run("send container_Ach GetAcheivementList;show");
		string green = "RGBA(0.000, 1.000, 0.000, 1.000)", white = "RGBA(1.000, 1.000, 1.000, 1.000)";
		// The expected colours run by row index 0 to 9, and each row is found by its (i,i+1)
		// label.
		string[] expected = { green, green, white, green, white, white, green, white, green, white };
		for (int i = 0; i < expected.Length; i++) {
			Assert.Contains("container_Ach item at (" + i + "," + (i + 1) + ") " + expected[i], o[1]);
		}
	}

	[Fact]
	public void GuestHasNoRankRowAndReopenedBoardShowsNewScores() {
		string form = "click getLogin;click register;type form/name Zed;type form/email zed" + Guid.NewGuid() + "@example.com;click submit;";
		string[] o = new Player().Run("click guest;click leaderboard;wait 1;show;click backLB;wait 1.5;" + form + "click leaderboard;wait 1;show");
		// A guest's rank text is empty, so the line ends right after the label; after registering,
		// o[2] shows a new row with level1 0 and the own row named Zed.
		Assert.Contains("text Canvas_LB/userScore/rank: \n", o[1]);
		Assert.Contains("text Canvas_LB/container_lb/container_lb item at (3,4)/level1: 0\n", o[2]);
		Assert.Contains("text Canvas_LB/userScore/username: Zed", o[2]);
	}

	[Fact]
	public void FormErrorsStayOnTheForm() {
		// A name alone gives the missing-field message; an email without @ then gives the
		// invalid-email message and no login, and backReg hides the form and shows the login
		// buttons again.
		string[] o = new Player().Run("click register;type form/name Nina;click submit;show;type form/email nina;click submit;show;click backReg;show");
		Assert.Contains("text Canvas_Login/login/form/errorTxt: Please enter your name and email !", o[1]);
		Assert.Contains("text Canvas_Login/login/form/errorTxt: Please enter a valid email !", o[2]);
		Assert.DoesNotContain("pref login_reg", o[2]);
		Assert.Contains("panel Canvas_Login/login/form alpha=1 interactable=True", o[2]);
		Assert.Contains("panel Canvas_Login/login/form alpha=0 interactable=False", o[3]);
		Assert.Contains("panel Canvas_Login/login/LoginBtn alpha=1 interactable=True", o[3]);
	}

	[Fact]
	public void BackButtonAndEscapeStepBackOneScreenAPress() {
		// Escape on the truck screen returns to the track choice; clicking level2 again and
		// pressing Escape once more does the same, leaving the truck at (13, -85, 42); backMenuBtn
		// then goes up to the main menu.
		string[] o = new Player().Run(ToTruck + "key Escape;click level2;key Escape;wait 1.5;show;click backMenuBtn;wait 1.5;show");
		Assert.Contains("panel Canvas_MainMenu/selectTrack alpha=1 interactable=True", o[1]);
		Assert.Contains("panel Canvas_MainMenu/MainMenuPanel alpha=0 interactable=False", o[1]);
		Assert.Contains("transform truck position=(13.0, -85.0, 42.0)", o[1]);
		Assert.Contains("panel Canvas_MainMenu/MainMenuPanel alpha=1 interactable=True", o[2]);
		Assert.Contains("panel Canvas_MainMenu/selectTrack alpha=0 interactable=False", o[2]);
	}

	[Fact]
	public void CancelledLoginKeepsLoginScreenAndOpensNoDialog() {
		// Without FbMe the Facebook login does not complete, so no login pref is stored, and share
		// and invite then open nothing.
		string[] o = new Player().Run("click faceBook;show;click guest;click share;click invite;show");
		Assert.Contains("panel Canvas_Login/login/LoginBtn alpha=1 interactable=True", o[1]);
		Assert.DoesNotContain("pref login_fb", o[1]);
		Assert.DoesNotContain("Facebook", o[1]);
	}

	[Fact]
	public void CancelledInviteKeepsNoInviteFrnd() {
		// FbDialog set to cancel makes the invite dialog report a cancel, so no InviteFrnd is
		// stored.
		string[] o = new Player { FbMe = Player.Asha, FbDialog = "cancel" }.Run("click guest;click invite;show");
		Assert.Contains("Request cancelled", o[0]);
		Assert.DoesNotContain("InviteFrnd", o[1]);
	}

	[Fact]
	public void NoNetworkOrServerErrorShowsErrorAndGivesMenuBack() {
		string error = "text Canvas_MainMenu/MainMenuPanel/errorTxt: Unable To Connect To Internet !";
		// With the proxy at loopback port 9, achievements and leaderboard are both expected to
		// show the connection error, and the leaderboard panel stays hidden.
		Player player = new Player("login_reg\tstring\ttrue", "myId\tstring\t1") { Proxy = "http://127.0.0.1:9" };
		Assert.Contains(error, player.Run("click achievements;wait 2;show")[1]);
		string[] o = player.Run("click leaderboard;wait 2;show");
		Assert.Contains(error, o[1]);
		Assert.Contains("panel Canvas_LB alpha=0", o[1]);
		// BrokenServer answers but fails each game page; the same error shows, with the main menu
		// back and the loading panel hidden.
		player.Proxy = Player.BrokenServer.Value;
		o = player.Run("click achievements;wait 2;show;click leaderboard;wait 2;show");
		foreach (string shown in new[] { o[1], o[2] }) {
			Assert.Contains(error, shown);
			Assert.Contains("panel Canvas_MainMenu alpha=1 interactable=True", shown);
			Assert.Contains("panel Canvas_MainMenu/loading alpha=0", shown);
		}
	}
}
