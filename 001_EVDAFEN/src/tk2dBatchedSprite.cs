/*
 * Serializable sprite record holding id, name, transform, tint and pixel-perfect flag; defaults
 * describe an untransformed white sprite.
 */
using System;

using UnityEngine;


[System.Serializable]
public class tk2dBatchedSprite
{
	public int spriteId;
	public string name = string.Empty;
	public Quaternion rotation = Quaternion.identity;
	public Vector3 position = Vector3.zero;
	public Vector3 localScale = Vector3.one;
	public Color color = Color.white;
	public bool alwaysPixelPerfect = false;
}
