/*
 * Serializable kerning record: two integer fields and a float amount.
 */
using System;
using UnityEngine;

[System.Serializable]
public class tk2dFontKerning
{
	public int c0, c1;
	public float amount;
}
