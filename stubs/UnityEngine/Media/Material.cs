// Stand-in for Unity's Material: keeps the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		Dictionary<string, Vector2> m_dOffsets = new Dictionary<string, Vector2>(), m_dScales = new Dictionary<string, Vector2>();

		public Material() { }

		/// <summary>
		/// Unlike Unity's copy, this one carries no shader: only name, colour, main texture,
		/// offsets and scales.
		/// </summary>
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			m_dOffsets = new Dictionary<string, Vector2>(source.m_dOffsets);
			m_dScales = new Dictionary<string, Vector2>(source.m_dScales);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { m_dOffsets[propertyName] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_dScales[propertyName] = scale; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return m_dOffsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
	}
}
