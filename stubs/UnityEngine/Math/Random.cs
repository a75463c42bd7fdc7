// Stand-in for Unity's Random (UnityEngine): a fixed seed, so runs repeat; only the members the game's scripts call.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_rng = new System.Random(0);
		internal static void Reseed() { s_rng = new System.Random(0); }	// a new start of the player
		// max excluded (min if the range is empty)
		public static int Range(int min, int max) { return max > min ? min + s_rng.Next(max - min) : min; }
		// both ends included
		public static float Range(float min, float max) { return min + (float)(s_rng.Next() / (double)(int.MaxValue - 1)) * (max - min); }
	}
}
