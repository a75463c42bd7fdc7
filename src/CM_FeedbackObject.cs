/*
 * Pooled feedback made of a root object, an animated child and a textured plane. Init resets the
 * transforms, activates everything, adds the kind's clips, fits the texture and starts the enter
 * clip. Update then steps through enter, middle and exit as each clip stops, and deactivates the
 * object when done, which returns it to the pool. LateUpdate makes the object follow an optional
 * parent, compensates the plane offset for the animated scale and reorients the plane against the
 * main camera.
 */
using UnityEngine;

public class CM_FeedbackObject : CM_LevelObject
{
	/// <summary>
	/// Update increments through these values in order, and reaching ANIM_COUNT means every step is
	/// spent and the object shuts down. ANIM_NONE is the value held before the first Init.
	/// </summary>
	enum AnimationType
	{
		ANIM_NONE  = -1,
		ANIM_ENTER,
		ANIM_MIDDLE,
		ANIM_EXIT,
		ANIM_COUNT
	};
	private GameObject m_rParent;
	private GameObject m_rFeedbackAnim = null;//anim
    private GameObject m_rFeedbackObj = null;//plane
    /// <summary>
    /// Set by KeepAlive and cleared at the end of every Update, so it lasts for one frame only.
    /// </summary>
    private bool m_bIsPermanent = false;
	private FeedbackData m_rFeedbackData = null;

	private bool m_bShutdown = false;
	
	private AnimationType m_eNextAnimation = AnimationType.ANIM_NONE;
	
	/// <summary>
	/// Clips are added under these names in Init and removed on shutdown, so a kind without some
	/// clip never replays one left over from the previous use.
	/// </summary>
	private string m_sAnimationEnterName = "an_enter";
	private string m_sAnimationMiddleName = "an_middle";
	private string m_sAnimationExitName = "an_exit";

	/// <summary>
	/// Requested plane offset; LateUpdate rebuilds the plane's localPosition from this value each
	/// frame.
	/// </summary>
	Vector3 m_vLocalPosition = Vector3.zero;
	/// <summary>
	/// Plane scale after Init has applied the texture aspect and the kind's multiplier.
	/// </summary>
	Vector3 m_vBaseScale = Vector3.zero;

    public bool IsAlive
    {
		get
		{
        	return gameObject.active;
		}
    }

	// posizione in local
	public Vector3 PlaneLocalPosition
	{
		get
		{
			return m_rFeedbackObj.transform.localPosition;
		}
		
		set
		{
            // The value is stored as well as applied because LateUpdate overwrites localPosition
            // from the stored value every frame.
            m_vLocalPosition = value;
			m_rFeedbackObj.transform.localPosition = m_vLocalPosition;
		}
	}

	// scala in local
	public Vector3 PlaneLocalScale
	{
		get
		{
			return m_rFeedbackObj.transform.localScale;
		}
		
		set
		{
			m_rFeedbackObj.transform.localScale = value;
		}
	}

	public Vector3 OriginalScale
	{
		get
		{
			return m_vBaseScale;
		}
	}

    public bool Active
    {
        get
        {
            return gameObject.active;
        }
        set
        {
            if (gameObject.active != value)
                gameObject.SetActiveRecursively(value);
        }
    }

    public bool Visible
    {
        get
        {
            return m_rFeedbackObj.renderer.enabled;
        }
        set
        {
            if (m_rFeedbackObj.renderer.enabled != value)
                m_rFeedbackObj.renderer.enabled = value;
        }
    }

	public override void Awake()
	{
          m_eObjectType = Type.TYPE_FEEDBACK_OBJECT;
          base.Awake();
         // Both children are found by label and used without null checks in Init, Update and
         // LateUpdate, so the prefab must contain both.
         m_rFeedbackAnim = CM_Utils.FindInChildren(this.gameObject,CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FEEDBACK_ANIM]);
         m_rFeedbackObj =  CM_Utils.FindInChildren(this.gameObject,CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FEEDBACK_OBJ]);
	}

	public override void Start()
	{
		base.Start();

		// Data is checked before hiding, so an object that Init claimed before its own Start ran
		// stays active.
		if (m_rFeedbackData == null)
			gameObject.SetActiveRecursively(false);
	}

    public void SetTexture(int iTextureId)
    {
		if (m_rFeedbackData.m_rTextureDict[iTextureId] != null)
		{
            m_rFeedbackObj.renderer.material.mainTexture = m_rFeedbackData.m_rTextureDict[iTextureId].m_rTextureAtlas;
			
			// The plane's z scale is multiplied by the sprite's height-to-width ratio. A sprite 64
			// wide and 128 high doubles z while x is unchanged.
			float fRatio = m_rFeedbackData.m_rTextureDict[iTextureId].m_rectSpriteSourceSize.height/m_rFeedbackData.m_rTextureDict[iTextureId].m_rectSpriteSourceSize.width;
			Vector3 vNewScale = new Vector3(m_rFeedbackObj.transform.localScale.x, m_rFeedbackObj.transform.localScale.y, m_rFeedbackObj.transform.localScale.z*fRatio);
			
            m_rFeedbackObj.transform.localScale = vNewScale;
            // Tiling and offset select the sprite's normalized frame within the atlas texture.
            m_rFeedbackObj.renderer.material.SetTextureScale(CM_Utils.m_strMainTexName, new Vector2(m_rFeedbackData.m_rTextureDict[iTextureId].m_rectNormalizedFrame.width, m_rFeedbackData.m_rTextureDict[iTextureId].m_rectNormalizedFrame.height));
			m_rFeedbackObj.renderer.material.SetTextureOffset(CM_Utils.m_strMainTexName, new Vector2(m_rFeedbackData.m_rTextureDict[iTextureId].m_rectNormalizedFrame.x, m_rFeedbackData.m_rTextureDict[iTextureId].m_rectNormalizedFrame.y));
		}
    }

	public void Init(FeedbackData rData, GameObject rParent, int iTextureId)
	{
		m_rFeedbackData = rData;
		
		// setto ad 1 le scale
		transform.localScale = Vector3.one;
		m_rFeedbackAnim.transform.localScale = Vector3.one;
		m_rFeedbackObj.transform.localScale = Vector3.one;

		// azzero le posizioni
		transform.localPosition = Vector3.zero;
		m_rFeedbackAnim.transform.localPosition = Vector3.zero;
		m_rFeedbackObj.transform.localPosition = Vector3.zero;
		
		// azzero le rotazioni
		transform.localRotation = Quaternion.identity;
		m_rFeedbackAnim.transform.localRotation = Quaternion.identity;
		m_rFeedbackObj.transform.localRotation = Quaternion.identity;

		// Activating the object marks it in use, so GetFirstFree won't hand it out again until
		// shutdown.
		gameObject.SetActiveRecursively(true);
		
		m_rParent = rParent;

        // assigns the clips to the animation component
		if (m_rFeedbackData.m_rAnimationEnter != null)
		{
			m_rFeedbackAnim.animation.AddClip(m_rFeedbackData.m_rAnimationEnter, m_sAnimationEnterName);
		}
		if (m_rFeedbackData.m_rAnimationMiddle != null)
		{
			m_rFeedbackAnim.animation.AddClip(m_rFeedbackData.m_rAnimationMiddle, m_sAnimationMiddleName);
		}
		if (m_rFeedbackData.m_rAnimationExit != null)
		{
			m_rFeedbackAnim.animation.AddClip(m_rFeedbackData.m_rAnimationExit, m_sAnimationExitName);
		}

        // sets the texture
        SetTexture(iTextureId);
    
		
		PlaneLocalPosition = m_rFeedbackData.m_vLocalPosition;

        // The kind's multiplier is applied on top of the aspect-adjusted scale: a multiplier of
        // 1.2 turns (1, 1, 2) into (1.2, 1.2, 2.4).
        m_vBaseScale = new Vector3(m_rFeedbackObj.transform.localScale.x * m_rFeedbackData.m_vLocalScale.x,
            m_rFeedbackObj.transform.localScale.y * m_rFeedbackData.m_vLocalScale.y,
            m_rFeedbackObj.transform.localScale.z * m_rFeedbackData.m_vLocalScale.z);
        m_rFeedbackObj.transform.localScale = m_vBaseScale;
		
		// flags setup
		m_bIsPermanent = false;
		m_bShutdown = false;
		
		if (m_rFeedbackAnim.animation.GetClip(m_sAnimationEnterName) != null)
		{
	        // start the animation
	        m_rFeedbackAnim.animation.Play(m_sAnimationEnterName);
		}
		// setto nuova animazione
		m_eNextAnimation = AnimationType.ANIM_MIDDLE;
	}

    public void KeepAlive()
	{
        m_bIsPermanent = true;
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
	}

    public override void Update()
	{
        if (!m_rFeedbackAnim.animation.isPlaying)
		{
			if (m_eNextAnimation >= AnimationType.ANIM_COUNT)
			{
				m_bShutdown = true;
			}
			else if (m_bIsPermanent)
			{
				// While the object is kept alive, the middle clip replays whenever it stops and
				// exit stays queued. Once KeepAlive stops, the exit clip follows directly.
				m_eNextAnimation = AnimationType.ANIM_EXIT;

				if (m_rFeedbackAnim.animation.GetClip(m_sAnimationMiddleName) != null)
				{
	                // start the animation
	                m_rFeedbackAnim.animation.Play(m_sAnimationMiddleName);
				}
			}
			else
			{
				switch (m_eNextAnimation)
				{
				case AnimationType.ANIM_MIDDLE:
					if (m_rFeedbackAnim.animation.GetClip(m_sAnimationMiddleName) != null)
					{
						m_rFeedbackAnim.animation.Play(m_sAnimationMiddleName);
					}
					// Incrementing the enum steps MIDDLE to EXIT and EXIT to ANIM_COUNT even when
					// a clip is missing, so each missing clip costs one frame.
					++m_eNextAnimation;
					break;
					
				case AnimationType.ANIM_EXIT:
					if (m_rFeedbackAnim.animation.GetClip(m_sAnimationExitName) != null)
					{
						m_rFeedbackAnim.animation.Play(m_sAnimationExitName);
					}
					++m_eNextAnimation;
					break;
				}
			}
        }
		
		if (m_bShutdown)
		{
			// Deactivating the object returns it to the pool.
			gameObject.SetActiveRecursively(false);
			
			if (m_rFeedbackAnim.animation.GetClip(m_sAnimationEnterName) != null)
			{
				m_rFeedbackAnim.animation.RemoveClip(m_sAnimationEnterName);
			}
			if (m_rFeedbackAnim.animation.GetClip(m_sAnimationMiddleName) != null)
			{
				m_rFeedbackAnim.animation.RemoveClip(m_sAnimationMiddleName);
			}
			if (m_rFeedbackAnim.animation.GetClip(m_sAnimationExitName) != null)
			{
				m_rFeedbackAnim.animation.RemoveClip(m_sAnimationExitName);
			}

            // The plane's renderer is re-enabled so that a caller who hid it doesn't leave the
            // next use invisible.
            Visible = true;
        }

		// Because this is cleared every frame, KeepAlive must be called each frame to keep the
		// middle clip looping.
		m_bIsPermanent = false;

		base.Update();
	}

	public void LateUpdate()
	{
		if (m_rParent != null)
		{
			transform.position = m_rParent.transform.position;
		}
		
		// Scales are clamped to at least 0.001 so the divisions below never divide by zero.
		float scaleX = Mathf.Clamp(m_rFeedbackAnim.transform.localScale.x, 0.001f, float.MaxValue);
		float scaleY = Mathf.Clamp(m_rFeedbackAnim.transform.localScale.y, 0.001f, float.MaxValue);
		float scaleZ = Mathf.Clamp(m_rFeedbackAnim.transform.localScale.z, 0.001f, float.MaxValue);
		
		// The offset is divided by the animated child's scale: an offset y of 0.5 at scale 0.5 is
		// set as 1.
		m_rFeedbackObj.transform.localPosition = new Vector3(m_vLocalPosition.x / scaleX, m_vLocalPosition.y / scaleY, m_vLocalPosition.z / scaleZ);
		
		if (Camera.main != null)
		{
			// The rotation from CM_Utils.LookAtRotationQuaternion is built from the plane's up and
			// back axes, the direction to the main camera and the camera's up. It is applied on
			// top of the plane's current rotation.
			Quaternion lookat = CM_Utils.LookAtRotationQuaternion(m_rFeedbackObj.transform.up, -m_rFeedbackObj.transform.forward, Camera.main.transform.position - m_rFeedbackObj.transform.position, Camera.main.transform.up);
			m_rFeedbackObj.transform.rotation = lookat * m_rFeedbackObj.transform.rotation;
		}
		else
		{
			if (Debug.isDebugBuild)
				Debug.Log("Attenzione Camera.main non trovata!");
		}
	}
	
}
