// Stand-in for UnityEngine.TextAsset (the engine is not rebuilt): a text file under Resources/; ToString is its text.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal string text;
		public override string ToString() { return text; }
	}
}
