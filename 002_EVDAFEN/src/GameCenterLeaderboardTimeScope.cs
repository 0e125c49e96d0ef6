////////////////////////////////////////////////////////////////////////////////////////////////////////////
#region enums

public enum GameCenterLeaderboardTimeScope
{
	/// <summary>
	/// Today is value 0 and so the default; AllTime is 2.
	/// </summary>
	Today,
	Week,
	AllTime
}

#endregion
