// Stand-in for Unity's AnimationClip: a named length and wrap mode; curves are not kept.
using System;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public WrapMode wrapMode;

		public AnimationClip(string name, float length, WrapMode wrapMode = WrapMode.Default)
		{
			this.name = name;
			this.length = length;
			this.wrapMode = wrapMode;
		}

		public float length { get; private set; }

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { }
	}
}
