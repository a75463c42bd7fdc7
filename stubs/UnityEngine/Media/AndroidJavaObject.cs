// Stand-in for the Android device (Unity's AndroidJavaObject): a plain phone with no screen metrics or pointers and the ringer on normal.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string methodName, params object[] args) { }

		public T Call<T>(string methodName, params object[] args)
		{
			if (methodName.Contains("RingerMode"))
				return (T)(typeof(T) == typeof(bool) ? (object)true : 2); // RINGER_MODE_NORMAL
			return default(T);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("android.app.Activity");
			return default(T);
		}
	}
}
