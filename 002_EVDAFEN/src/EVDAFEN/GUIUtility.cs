/*
 * Provides two cached 32x32 ARGB32 textures, one opaque white and one white with zero alpha, each
 * built pixel by pixel on first access and reused afterwards.
 */
using UnityEngine;

namespace EVDAFEN
{
    public static class GUIUtility
    {
        private static Texture2D _alphaTexture32 = null;

        private static Texture2D _whiteTexture32 = null;
        public static Texture2D WhiteTexture32
        {
            get
            {
                // Unity's overloaded null check is also true after the texture is destroyed, so a
                // destroyed texture is rebuilt on the next access.
                if (_whiteTexture32 == null)
                {
                    _whiteTexture32 = new Texture2D(32, 32, TextureFormat.ARGB32, false);
                    for (int x = 0; x < 32; ++x)
                    {
                        for (int y = 0; y < 32; ++y)
                        {
                            _whiteTexture32.SetPixel(x, y, Color.white);
                        }
                    }
                    // Apply uploads the SetPixel changes to the GPU; without it the texture would
                    // not show them.
                    _whiteTexture32.Apply();
                }
                return _whiteTexture32;
            }
        }

        public static Texture2D AlphaTexture32
        {
            get
            {
                if (_alphaTexture32 == null)
                {
                    _alphaTexture32 = new Texture2D(32, 32, TextureFormat.ARGB32, false);
                    for (int x = 0; x < 32; ++x)
                    {
                        for (int y = 0; y < 32; ++y)
                        {
                            _alphaTexture32.SetPixel(x, y, new Color(1, 1, 1, 0));
                        }
                    }
                    _alphaTexture32.Apply();
                }
                return _alphaTexture32;
            }
        }
    }
}
