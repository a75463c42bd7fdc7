/*
 * Wraps the Unity player's current Android activity through JNI as a singleton that is created on
 * first use. Callers read touch pointers, stylus state, screen size and ringer mode by calling
 * Java methods on that activity. The constructor reads the screen size once and caches it, while
 * pointer queries call into Java on every access.
 */
using UnityEngine;

public class CM_AndroidJNIBridge
{
	AndroidJavaClass mPlayerClass;
	AndroidJavaObject mCurrentActivityObject;
	int m_iScreenWidth;
	int m_iScreenHeight;

	private CM_AndroidJNIBridge()
	{
		mPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		mCurrentActivityObject = mPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

		// acquisisco le metriche dello schermo di android per la multitouch
		m_iScreenWidth = mCurrentActivityObject.Call<int>("getWidth");
		m_iScreenHeight = mCurrentActivityObject.Call<int>("getHeight");

		// Mi assicuro che non sia 0
		m_iScreenWidth = (m_iScreenWidth == 0) ? 800 : m_iScreenWidth;
		// A zero from Java is replaced with 800 by 1280, so ScreenHeight and getY never work from
		// a zero height.
		m_iScreenHeight = (m_iScreenHeight == 0) ? 1280 : m_iScreenHeight;
		
		if (Debug.isDebugBuild)
			Debug.Log("Screen metrics (w x h): " + m_iScreenWidth + "x" + m_iScreenHeight);
	}

	//---------------------------------------------------------------
	#region Singleton
	static CM_AndroidJNIBridge m_inst = null;
	public static CM_AndroidJNIBridge Instance
	{
		get
		{
			if (m_inst == null)
			{
				m_inst = new CM_AndroidJNIBridge();
			}
			
			return m_inst;
		}
	}
	#endregion Singleton
	//---------------------------------------------------------------
	
	public int PointerCount
	{
		get
		{
			return mCurrentActivityObject.Call<int>("getPointerCount");
		}
	}

	public int getPointerId(int pointerIndex)
	{
		return mCurrentActivityObject.Call<int>("getPointerId",pointerIndex);
	}

	public bool isStylusTouch
	{
		get
		{
			// A touch size above zero for pointer 0 is taken as a finger, and zero or less is
			// reported as a stylus.
			if (mCurrentActivityObject.Call<float>("getSize",0) > 0.0f)
			{
				return false;
			}			
			return true;
		}
	}

	public float getX(int pointerIndex)
	{
		return mCurrentActivityObject.Call<float>("getX", pointerIndex);
	}
	
	public float getY(int pointerIndex)
	{
		// Flips Android's top-down Y into a bottom-up value: on a screen 1280 high, a Java value
		// of 100 becomes 1180.
		return m_iScreenHeight - mCurrentActivityObject.Call<float>("getY",pointerIndex);
	}

	public int ScreenWidth
	{
		get
		{
			return m_iScreenWidth;
		}
	}

	public int ScreenHeight
	{
		get
		{
			return m_iScreenHeight;
		}
	}

	public bool isRingerModeNormal
	{
		get
		{
			return mCurrentActivityObject.Call<bool>("isRingerModeNormal");
		}
	}

	public void goToSCanvas()
	{
		// Only the S Pen platform family calls into Java; on any other family this method does
		// nothing.
		if (CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_SPEN)
		{
			mCurrentActivityObject.Call("goToSCanvas");
		}
	}
}
