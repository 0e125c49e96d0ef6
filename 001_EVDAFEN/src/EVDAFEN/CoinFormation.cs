namespace EVDAFEN
{
	/// <summary>
	/// The coins a layout puts on a floor: x,y pairs in Spacing units from the floor's centre,
	/// y counted up from the coin row above the floor.
	/// </summary>
	public class CoinFormation
	{
		public float Spacing;
		public float[] Positions;

		public CoinFormation(float pSpacing, float[] pPositions)
		{
			Spacing = pSpacing;
			Positions = pPositions;
		}
	}
}
