/*
 * Reads pointer input from one of three sources chosen by CM_Utils.m_ePlatformFamily: a JNI bridge
 * for pen devices, Unity touches, or the left mouse button. TouchesCount, GetPointers and
 * GetPointer turn that source into CM_PointerInfo values, and CheckGestures uses them to classify
 * the current input as pinch, spread, one-pointer scroll or nothing. CheckGestures keeps state
 * between calls in static fields, the ids of the two tracked pointers and a baseline distance, so
 * its pinch and spread results depend on being called repeatedly while pointers move.
 */
using UnityEngine;

public class CM_InputManager 
{
	/// <summary>
	/// GESTURE_NONE is -1 so the real gestures start at 0.
	/// </summary>
	public enum GestureName
    {
        GESTURE_NONE = -1,
        GESTURE_PINCH = 0,
        GESTURE_SPREAD,
        GESTURE_SCROLL       
    };	
	
	/// <summary>
	/// Filled by CheckGestures: the position is the midpoint of the two tracked pointers when two
	/// or more are down, the single pointer for a scroll, and zero when nothing is pressed.
	/// </summary>
	public struct GestureInfo    
    {
        public GestureName m_eGestureName;
        public Vector3 m_vGesturePosition;
    }  
	
	//QUANDO I SETTER DISTANCE SUBISCONO MODIFICHE, SE NECESSARIO, MODIFICARE QUESTI VALORI
	private static int[] m_vTouchIndex = new int[2]{-1,-1};
	/// <summary>
	/// The distance between the two tracked pointers must move further than this from the baseline,
	/// in the same units as pointer positions, before a pinch or spread is reported.
	/// </summary>
	private static float m_fPinchSpreadDistance = 50f;

	/// <summary>
	/// Set to the current distance whenever a new pair is picked and again after each pinch or
	/// spread, so each report measures change since the last one.
	/// </summary>
	private static float m_fStartDistance = 0f;		
	
	
	/// <summary>
	/// The mouse family counts 1 only while the left button is held; a family value matching no
	/// branch yields 0, which makes every other member behave as if nothing were pressed.
	/// </summary>
	private static int TouchesCount
    {
        get
        {
			int iTouchCount = 0;
			if(CM_Utils.m_ePlatformFamily==CM_Utils.PlatformFamily.FAMILY_SPEN)
			{
				iTouchCount = CM_AndroidJNIBridge.Instance.PointerCount;
			}			
			else if(CM_Utils.m_ePlatformFamily==CM_Utils.PlatformFamily.FAMILY_TOUCH)
			{
				iTouchCount = Input.touchCount;
			}	
			else if(CM_Utils.m_ePlatformFamily==CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD)
			{
				if(Input.GetMouseButton(0))
				{
					iTouchCount = 1;
				}
			}	
			
			return iTouchCount;
        }       
    }

    public static bool IsTouching
    {
        get
        {
            return (TouchesCount > 0);
        }
    }

    /// <summary>
    /// Takes the first entry from GetPointers, or zero when that returns null.
    /// </summary>
    public static Vector3 PointerPosition
    {
        get
        {
            Vector3 vPosition = Vector3.zero;
            CM_PointerInfo[] vCursors = GetPointers();
            if (vCursors != null && vCursors.Length > 0)
            {
                vPosition = vCursors[0].m_vPosition;
            }

            return vPosition;
        }        
    }

    /// <summary>
    /// Flips y so the origin moves from the bottom to the top of the screen. Example: ScreenHeight
    /// 960 and pointer y 100 give 860. PointerPosition is read twice, so GetPointers runs twice
    /// here.
    /// </summary>
    public static Vector2 PointerPosition_v2
    {
        get
        {
            return new Vector2(PointerPosition.x, CM_Utils.ScreenHeight - PointerPosition.y);
        }
    }

    /// <summary>
    /// Holding Space while clicking makes the mouse report a finger instead of a stylus.
    /// </summary>
    private static bool IsMousePen
    {
        get
        {
            return Input.GetMouseButton(0) && !Input.GetKey(KeyCode.Space);
        }
    }	
	
    /// <summary>
    /// Only the pen family changes Unity's multitouch setting; other families keep it as it is.
    /// </summary>
    public static void DisableMultiTouch()
    {
        if(CM_Utils.m_ePlatformFamily==CM_Utils.PlatformFamily.FAMILY_SPEN)
		{
			Input.multiTouchEnabled = false;
		}				
    }
	
	
	/*
	 * GetPointers
	 */	
    public static CM_PointerInfo[] GetPointers()                                                                            //recupera tutte le info relative i puntatori relativi i tatch
    {
        // Returns null, not an empty array, when nothing is pressed, so callers must check before
        // indexing. The mouse branch fills only index 0, matching the count of 1 for that family.
        CM_PointerInfo[] vPointers = null;
		if(TouchesCount>0)
		{
			vPointers = new CM_PointerInfo[TouchesCount];
			if(CM_Utils.m_ePlatformFamily==CM_Utils.PlatformFamily.FAMILY_SPEN)
			{
				for (int i = 0; i < TouchesCount; i++)
				{
					vPointers[i].m_iFingerIndex = CM_AndroidJNIBridge.Instance.getPointerId(i);                           
					vPointers[i].m_vPosition = new Vector2(CM_AndroidJNIBridge.Instance.getX(i), CM_AndroidJNIBridge.Instance.getY(i));
					// The stylus flag is a single value from the bridge, so every pointer in one
					// call gets the same source.
					vPointers[i].m_eSource = CM_AndroidJNIBridge.Instance.isStylusTouch ? CM_PointerInfo.PointerSource.SOURCE_STYLUS : CM_PointerInfo.PointerSource.SOURCE_FINGER;
				}
			}
			else if(CM_Utils.m_ePlatformFamily==CM_Utils.PlatformFamily.FAMILY_TOUCH)
			{
				for (int i = 0; i < TouchesCount; i++)                                                                         
				{
					Touch touch = Input.GetTouch(i);
					vPointers[i].m_eSource = CM_PointerInfo.PointerSource.SOURCE_FINGER;                                                            //eSource
					vPointers[i].m_iFingerIndex = touch.fingerId;                                                                           //iIndex
					vPointers[i].m_vPosition = touch.position;                                                                              //vPosition
				}
			}
			else if(CM_Utils.m_ePlatformFamily==CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD)
			{
				vPointers[0].m_iFingerIndex = 0;
				vPointers[0].m_vPosition = Input.mousePosition;
				vPointers[0].m_eSource = IsMousePen ? CM_PointerInfo.PointerSource.SOURCE_STYLUS : CM_PointerInfo.PointerSource.SOURCE_FINGER;					
			}		
		}                       
        return vPointers;
    }
	
	
	/*
	 * GetPointer
	 * 
	 * params:
	 * 		-numero identificativo puntatore
	 */
    public static CM_PointerInfo GetPointer(int iPointerIndex)                                                              //recupera le info del puntatore relativi a quel touch in base all'indice inserito
    {
	
        // An index of -1 with SOURCE_NONE means no pointer with the requested id was found;
        // CheckGestures tests for that -1.
        CM_PointerInfo vPointer;
        vPointer.m_eSource = CM_PointerInfo.PointerSource.SOURCE_NONE;                                                          //inizializzato
        vPointer.m_iFingerIndex = -1;                                                                                           //inizializzato
        vPointer.m_vPosition = Vector3.zero;                                                                                    //inizializzato

		if(TouchesCount > 0)                                                   											//se ci sono dei tutch attivi...
        {
			if(CM_Utils.m_ePlatformFamily==CM_Utils.PlatformFamily.FAMILY_SPEN)
			{
				for (int i = 0; i < TouchesCount; i++)
				{
					if (CM_AndroidJNIBridge.Instance.getPointerId(i)==iPointerIndex)
					{
						vPointer.m_iFingerIndex = iPointerIndex;                           
						vPointer.m_vPosition = new Vector2(CM_AndroidJNIBridge.Instance.getX(i), CM_AndroidJNIBridge.Instance.getY(i));
						vPointer.m_eSource = CM_AndroidJNIBridge.Instance.isStylusTouch ? CM_PointerInfo.PointerSource.SOURCE_STYLUS : CM_PointerInfo.PointerSource.SOURCE_FINGER;
						break;
					}
				}
			}
			else if(CM_Utils.m_ePlatformFamily==CM_Utils.PlatformFamily.FAMILY_TOUCH)
			{
				for (int i = 0; i < TouchesCount; i++)                                                                         //scorri ognuno dei relativi tatch
				{
					Touch touch = Input.GetTouch(i);                                                                                    	//cattura il relativo toch
					if (touch.fingerId == iPointerIndex)                                                                                    	//testa se la tua finger abbia id uguale a quello cercato
					{
						vPointer.m_eSource = CM_PointerInfo.PointerSource.SOURCE_FINGER;                                                        //inizializzato sorgente
						vPointer.m_iFingerIndex = touch.fingerId;                                                                               //inizializzato identificatorePuntatore
						vPointer.m_vPosition = touch.position ;                                                                                 	//inizializzato posizione
						break;
					}
				}
			}
			else if(CM_Utils.m_ePlatformFamily==CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD)
			{
				// For the mouse family the requested id is not compared: any id returns pointer 0
				// while the button is held.
				vPointer.m_iFingerIndex = 0;
				vPointer.m_vPosition = Input.mousePosition;
				vPointer.m_eSource = IsMousePen ? CM_PointerInfo.PointerSource.SOURCE_STYLUS : CM_PointerInfo.PointerSource.SOURCE_FINGER;					
			}	
		}													
        return vPointer;                                                                                                
    }

	
	/*
	 * CheckGestures
	 */
    public static GestureInfo CheckGestures()                                                                               
    {
        GestureInfo vGestureInfo;
        vGestureInfo.m_eGestureName = GestureName.GESTURE_NONE;                                                                 
        vGestureInfo.m_vGesturePosition = Vector3.zero;

        // With two or more pointers a pair is followed by id across calls, so a third pointer does
        // not replace the pair while both stay down.
        if (TouchesCount > 1)                                                                               		 			 // Two fingers touching
        {            
            bool bStart = false;
            // After a reset both stored ids are -1, and GetPointer returns its -1 default for
            // them, which leads into the last branch below.
            CM_PointerInfo vCursorA = GetPointer(m_vTouchIndex[0]);
            CM_PointerInfo vCursorB = GetPointer(m_vTouchIndex[1]);

            // When one tracked pointer has lifted, any other current pointer with a different id
            // takes its place and the baseline restarts.
            if (vCursorA.m_iFingerIndex == -1 && vCursorB.m_iFingerIndex != -1)
            {
                vCursorA = SearchNewTouch(vCursorB.m_iFingerIndex);
                m_vTouchIndex[0] = vCursorA.m_iFingerIndex;
                bStart = true;
            }
            else if (vCursorA.m_iFingerIndex != -1 && vCursorB.m_iFingerIndex == -1)
            {
                vCursorB = SearchNewTouch(vCursorA.m_iFingerIndex);
                m_vTouchIndex[1] = vCursorB.m_iFingerIndex;
                bStart = true;
            }
            else if (vCursorA.m_iFingerIndex == -1 && vCursorB.m_iFingerIndex == -1)
            {
                // When neither tracked pointer remains, the first two current pointers become the
                // new pair.
                CM_PointerInfo[] vTouches = GetPointers();

                vCursorA = vTouches[0];
                vCursorB = vTouches[1];

                m_vTouchIndex[0] = vCursorA.m_iFingerIndex;
                m_vTouchIndex[1] = vCursorB.m_iFingerIndex;
                bStart = true;
            }

            // A new pair's baseline equals its current distance, so the call that picks the pair
            // cannot report a pinch or spread.
            if (bStart)
            {
                m_fStartDistance = Vector3.Distance(vCursorA.m_vPosition, vCursorB.m_vPosition);
            }

            float fCurrDistance = Vector3.Distance(vCursorA.m_vPosition, vCursorB.m_vPosition);

            // Example: baseline 200 and threshold 50 give a pinch below 150 and a spread above
            // 250, while 150 to 250 stays GESTURE_NONE. After a pinch at 140 the baseline is 140,
            // so the next pinch needs less than 90.
            if (fCurrDistance < m_fStartDistance - m_fPinchSpreadDistance)                                            
            {
                vGestureInfo.m_eGestureName = GestureName.GESTURE_PINCH;
                m_fStartDistance = fCurrDistance;
            }
            else if (fCurrDistance > m_fStartDistance + m_fPinchSpreadDistance)					
            {
                vGestureInfo.m_eGestureName = GestureName.GESTURE_SPREAD;
                m_fStartDistance = fCurrDistance;
            }

            // The midpoint is written even when no pinch or spread was detected.
            vGestureInfo.m_vGesturePosition = (vCursorA.m_vPosition + vCursorB.m_vPosition) * 0.5f;           
        }
        else if (TouchesCount == 1)								                                                                  // One finger scroll
        {
            // A single pointer is reported as a scroll on every call whether it moved or not, and
            // the tracked ids are kept rather than cleared.
            CM_PointerInfo[] vTouches = GetPointers();
            vGestureInfo.m_eGestureName = GestureName.GESTURE_SCROLL;
            vGestureInfo.m_vGesturePosition = vTouches[0].m_vPosition;
        }
        else																										  // No Gestures
        {
            // Forgetting the pair here makes the next two-pointer contact pick a new pair and a
            // new baseline.
            m_vTouchIndex[0] = -1;
            m_vTouchIndex[1] = -1;
        }

        return vGestureInfo;
    }


	/*
	 * SearchNewTouch
	 * 
	 * params:
	 * 		-iIndexToAvoid - the index to avoid searching
	 */
    private static CM_PointerInfo SearchNewTouch(int iIndexToAvoid)
    {
        // Returns the first current pointer whose id differs from iIndexToAvoid, or the -1 default
        // when every pointer has that id.
        CM_PointerInfo vPointer;
        vPointer.m_eSource = CM_PointerInfo.PointerSource.SOURCE_NONE;
        vPointer.m_iFingerIndex = -1;
        vPointer.m_vPosition = Vector3.zero;

        CM_PointerInfo[] vPointers = GetPointers();

        for (int i = 0; i < vPointers.Length; i++)
        {
            if (vPointers[i].m_iFingerIndex != iIndexToAvoid)
            {
                vPointer = vPointers[i];
                break;
            }
        }

        return vPointer;
    } 	
}
