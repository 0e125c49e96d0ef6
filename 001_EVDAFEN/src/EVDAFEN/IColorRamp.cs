/*
 * Maps a float position to a Color through a single lookup method.
 */
using UnityEngine;

namespace EVDAFEN
{
    public interface IColorRamp
    {
        Color GetColor(float pPosition);
    }
}
