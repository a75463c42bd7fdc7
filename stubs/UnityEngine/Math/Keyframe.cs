// Stand-in for Unity's Keyframe (UnityEngine): only the members the game's scripts call.
namespace UnityEngine
{
	public struct Keyframe
	{
		public float time, value, inTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; }
	}
}
