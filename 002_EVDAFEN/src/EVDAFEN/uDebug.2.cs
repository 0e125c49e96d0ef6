using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// Same shape as W3iAdapter.OnPause, which treats false as resume.
	/// </summary>
	public delegate void ApplicationPauseHandler(bool pOnPause);
}
