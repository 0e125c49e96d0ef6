namespace EVDAFEN
{
	/// <summary>
	/// The game's version as the build stamps it on the assembly, e.g. "1.0.0".
	/// </summary>
	public static class BuildVersion
	{
		public static readonly string Version = typeof(BuildVersion).Assembly.GetName().Version.ToString(3);
	}
}
