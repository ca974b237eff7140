// Stand-in for the Google Play Games plug-in's multiplayer types: names only, for the delegates
// in src/GooglePlayGames.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}

	public class TurnBasedMatch
	{
	}
}
