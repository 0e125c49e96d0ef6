/*
 * Holds render queue numbers as constants, building the custom slots as offsets from Unity's
 * standard Geometry and Transparent queues.
 */
using UnityEngine;

public static class SpecialRenderQueues
{
	// http://docs.unity3d.com/ScriptReference/Rendering.RenderQueue.html
	// http://docs.unity3d.com/Manual/SL-SubshaderTags.html
	// http://forum.unity3d.com/threads/76739-Depth-buffer-precision
	public const int Background = 1000;
	public const int Geometry = 2000;
	public const int Transparent = 3000;
	public const int Overlay = Transparent + 1000;

    #region new stuff

    /// <summary>
    /// Floors is 2500 and BehindFloors is 2490, so BehindFloors renders first because Unity draws
    /// lower queues earlier.
    /// </summary>
    public const int Floors = Geometry + 500;
    public const int BehindFloors = Geometry + 490;

    /// <summary>
    /// The player layers run from 3031 to 3034, which places them between BehindPlayer at 3021 and
    /// InFrontOfPlayer at 3044.
    /// </summary>
    public const int PlayerBody = Transparent + 31;
    public const int PlayerBodyStatic = Transparent + 32;
    public const int PlayerHat = Transparent + 33;
    public const int PlayerOverlay = Transparent + 34;

    public const int BehindPlayer = Transparent + 21;
    public const int InFrontOfPlayer = Transparent + 44;

    #endregion
}
