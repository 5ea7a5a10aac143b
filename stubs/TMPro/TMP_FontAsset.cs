// Stands in for TextMeshPro's font assets and settings: TMP_FontAsset is a named placeholder (no glyphs), and
// TMP_Settings.fallbackFontAssets is the list the host fills with the fonts the project's settings asset listed.
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
	public abstract class TMP_Asset : ScriptableObject { }

	public class TMP_FontAsset : TMP_Asset { }

	public class TMP_Settings : ScriptableObject
	{
		static List<TMP_FontAsset> s_FallbackFontAssets = new List<TMP_FontAsset>();
		public static List<TMP_FontAsset> fallbackFontAssets { get => s_FallbackFontAssets; set => s_FallbackFontAssets = value ?? new List<TMP_FontAsset>(); }
	}
}
