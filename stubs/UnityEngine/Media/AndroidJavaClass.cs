// Stand-in for the Android device (Unity's AndroidJavaClass): a Java class handle; see AndroidJavaObject.
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
