// Stand-in for Unity's AnimationCurve (UnityEngine): holds its keys; only the members the game's scripts call.
namespace UnityEngine
{
	public class AnimationCurve
	{
		/// <summary>
		/// Editing an element here changes the curve, whereas Unity's keys returns a copy.
		/// </summary>
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
	}
}
