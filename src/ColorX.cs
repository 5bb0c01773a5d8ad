using UnityEngine;
using System;

/// <summary>
/// Colours from "rrggbb" hex strings, as ModifieTool paints with.
/// </summary>
public static class ColorX {
	public static Color FromHex(string hex){
		return new Color(Convert.ToInt32(hex.Substring(0,2),16)/255f, Convert.ToInt32(hex.Substring(2,2),16)/255f, Convert.ToInt32(hex.Substring(4,2),16)/255f);
	}
}
