// Stand-in for Unity's TextAsset: a named text loaded from Resources.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string name, string text)
		{
			this.name = name;
			this.text = text;
		}

		public string text { get; private set; }
	}
}
