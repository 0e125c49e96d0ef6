// Stands in for the Facebook SDK plug-in: logging in, the scores of the player and the friends who
// play, posting the player's score and profile pictures. Nobody is signed in here, so it answers "not
// connected" (login refused, no friends, no scores) until the host or a test signs a player in with
// SignIn (a session kept on the device) and adds friends with AddFriend.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Facebook
{
	public class Score
	{
		public string UserId;
		public string UserName;
		public int Value;
	}

	private class Account
	{
		public string Id;
		public string Name;
		public int Score;
		/// <summary>Whether the player has posted a score (friends always have one).</summary>
		public bool HasScore;
		public Texture2D Picture;
	}

	private static Account sPlayer;
	private static readonly List<Account> sFriends = new List<Account>();

	static Facebook()
	{
		Engine.Resetting += () => {
			sPlayer = null;
			sFriends.Clear();
		};
	}

	#region Host calls
	/// <summary>Host or test call: a player is signed in on the device, with a session the game may use.</summary>
	public static void SignIn(string pId, string pName)
	{
		sPlayer = new Account { Id = pId, Name = pName };
	}

	/// <summary>Host or test call: a friend of the signed-in player who plays the game, with a best score and a picture (or none).</summary>
	public static void AddFriend(string pId, string pName, int pScore, Texture2D pPicture)
	{
		sFriends.Add(new Account { Id = pId, Name = pName, Score = pScore, Picture = pPicture });
	}
	#endregion

	/// <summary>The id of the logged-in player, null when nobody is logged in.</summary>
	public static string UserId
	{
		get { return IsSessionValid ? sPlayer.Id : null; }
	}

	/// <summary>The name of the logged-in player, null when nobody is logged in.</summary>
	public static string UserName
	{
		get { return IsSessionValid ? sPlayer.Name : null; }
	}

	public static bool IsSessionValid
	{
		get { return sPlayer != null; }
	}

	/// <summary>Asks the signed-in player for the permissions, which they grant; refused when nobody is signed in.</summary>
	public static void Login(string[] pPermissions, Action<bool> pCallback)
	{
		if (sPlayer == null)
		{
			Debug.Log("Facebook: login refused, nobody is signed in");
			pCallback(false);
			return;
		}
		pCallback(true);
	}

	/// <summary>The scores of the player (when posted) and of the friends; an error and no scores without a session.</summary>
	public static void GetScores(Action<string, List<Score>> pCallback)
	{
		if (!IsSessionValid)
		{
			pCallback("not logged in", new List<Score>());
			return;
		}
		var scores = new List<Score>();
		foreach (Account account in sFriends)
			scores.Add(new Score { UserId = account.Id, UserName = account.Name, Value = account.Score });
		if (sPlayer.HasScore)
			scores.Add(new Score { UserId = sPlayer.Id, UserName = sPlayer.Name, Value = sPlayer.Score });
		pCallback(null, scores);
	}

	/// <summary>Replaces the player's score; fails without a session.</summary>
	public static void PostScore(int pScore, Action<bool> pCallback)
	{
		bool ok = IsSessionValid;
		if (ok)
		{
			sPlayer.Score = pScore;
			sPlayer.HasScore = true;
		}
		pCallback(ok);
	}

	/// <summary>The profile picture of the player or a friend; null when there is none or no session.</summary>
	public static void GetProfilePicture(string pUserId, Action<Texture2D> pCallback)
	{
		Texture2D picture = null;
		if (IsSessionValid)
		{
			foreach (Account account in sFriends)
			{
				if (account.Id == pUserId)
					picture = account.Picture;
			}
			if (sPlayer.Id == pUserId)
				picture = sPlayer.Picture;
		}
		pCallback(picture);
	}
}
