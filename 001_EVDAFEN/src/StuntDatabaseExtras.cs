/*
 * Asset listing stunts, each paired with an integer position.
 */
using UnityEngine;

public class StuntDatabaseExtras : ScriptableObject
{
	[System.Serializable]
	public class Entry
	{
		public Stunt Stunt;
		public int Position;
	}
	
	public Entry[] Entries;
}
