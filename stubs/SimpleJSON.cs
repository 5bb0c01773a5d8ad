// Stand-in for the SimpleJSON library: getAcheivement and leaderBoard import the namespace but use
// nothing in it, so it holds only a type that makes the namespace exist.
namespace SimpleJSON {
	class Unused { }
}
