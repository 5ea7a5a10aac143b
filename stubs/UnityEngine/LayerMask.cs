// Stands in for UnityEngine.LayerMask: a bit mask of the 32 layers, and the project's layer-name table.
// Unity's built-in layers are preset; a name not yet in the table gets the next free user layer (8..31) the first
// time it is asked for, so GetMask, NameToLayer and LayerToName agree. The host may also call SetLayerName.

namespace UnityEngine
{
	public struct LayerMask
	{
		int m_Mask;

		static readonly string[] s_Names = new string[32];
		static LayerMask()
		{
			s_Names[0] = "Default"; s_Names[1] = "TransparentFX"; s_Names[2] = "Ignore Raycast";
			s_Names[4] = "Water"; s_Names[5] = "UI";
		}

		public int value { get => m_Mask; set => m_Mask = value; }

		public static implicit operator int(LayerMask mask) => mask.m_Mask;
		public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };

		/// <summary>Host-side: names layer index (0..31).</summary>
		public static void SetLayerName(int layer, string name) { lock (s_Names) s_Names[layer] = name; }

		public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? s_Names[layer] ?? "" : "";

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			lock (s_Names)
			{
				int i = System.Array.IndexOf(s_Names, layerName);
				if (i >= 0) return i;
				for (i = 8; i < 32; i++)
					if (s_Names[i] == null) { s_Names[i] = layerName; return i; }
				return -1;
			}
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
			{
				int l = NameToLayer(n);
				if (l >= 0) mask |= 1 << l;
			}
			return mask;
		}
	}
}
