/*
 * Keeps a pool of feedback objects cloned from one prefab, plus a table of settings for each
 * feedback kind. Awake fills the pool under a newly created container object and then builds the
 * table. RunFeedback takes the first inactive pooled object, growing the pool when none is free.
 * It then initialises that object with the kind's settings, an optional object to follow and a
 * texture key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Settings a pooled object reads in Init. These are up to three clips played in enter, middle,
/// exit order, textures keyed by id, and the local position and scale multiplier for the sprite
/// plane. Null clips are skipped, and scale defaults to one so a kind that sets none keeps the
/// plane's size.
/// </summary>
public class FeedbackData
{
	public AnimationClip m_rAnimationEnter;
	public AnimationClip m_rAnimationMiddle;
	public AnimationClip m_rAnimationExit;

	/// <summary>
	/// Every kind built in this class stores only key 0, which is the texture id the overloads
	/// without one pass.
	/// </summary>
	public Dictionary<int, TextureInfo> m_rTextureDict;

	public Vector3 m_vLocalPosition;
	public Vector3 m_vLocalScale;

	public FeedbackData()
	{
		m_rAnimationEnter = null;
		m_rAnimationMiddle = null;
		m_rAnimationExit = null;
		m_rTextureDict = new Dictionary<int, TextureInfo>();
		m_vLocalPosition = Vector3.zero;
		m_vLocalScale = Vector3.one;
	}
}

public class CM_FeedbackGenerator : MonoBehaviour
{
    public enum FeedbackName
    {
        FEED_MOUSE_CONFUSED,
        FEED_CAT_CONFUSED,
        FEED_RAT_SURPRISED,
        FEED_WARNING,
        FEED_PEN,
        FEED_FINGER,
    }
	
	public GameObject m_goPrefabs;
    /// <summary>
    /// Pooled objects in creation order; each object's name ends with its index in this list.
    /// </summary>
    private ArrayList m_aFeedbacks = new ArrayList();
    /// <summary>
    /// Starting pool size; GetFirstFree adds objects beyond this whenever every pooled object is in
    /// use.
    /// </summary>
    private int m_iNumOfFeedbacks = 10;
	private Dictionary<FeedbackName, FeedbackData> m_dAnimations = new Dictionary<FeedbackName, FeedbackData>();
	
	
	// ----------------------
	// MonoBehaviour callbacks
	// ----------------------
	
	public void OnEnable()
	{
       
	}
	
    public void Awake()
    {
        // The pool grows later by finding this container by its label, so no other object in the
        // scene should share that name.
        GameObject rFeedbackContainer = new GameObject(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FEEDBACK_CONTAINER]);
        for (int i = 0; i < m_iNumOfFeedbacks; ++i)
		{
			m_aFeedbacks.Add(CreateFeedback(rFeedbackContainer, i));
        }

		// RunFeedback indexes this table directly and throws for a kind with no entry, so every
		// FeedbackName value needs one here.
		LoadResourcesAndCreateHashMap();
	}

    private CM_FeedbackObject CreateFeedback(GameObject rParentNode, int iIndex)
	{
        GameObject newFeedback = Instantiate(m_goPrefabs) as GameObject;
        newFeedback.transform.parent = rParentNode.transform;
        newFeedback.name = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FEEDBACK_CONTAINER] + iIndex;
        // The prefab must carry a CM_FeedbackObject, because GetFirstFree reads IsAlive from every
        // pooled entry.
        return newFeedback.GetComponent<CM_FeedbackObject>();
	}
	
    private CM_FeedbackObject GetFirstFree()
	{
        CM_FeedbackObject pFree = null;
        foreach (CM_FeedbackObject pFeedback in m_aFeedbacks)
        {
            // An inactive game object counts as free; a CM_FeedbackObject deactivates itself once
            // its animations have finished.
            if (!pFeedback.IsAlive)
			{
                pFree = pFeedback;
				break;
			}
		}

        if (pFree == null)
		{
			if (Debug.isDebugBuild)
                Debug.LogWarning("CM_FeedbackGenerator.GetFirstFree: Si sta richiedendo un Feedback nuovo quando sono tutti occupati! Ne creo uno nuovo...");
            // The new object takes the current count as its index, so after the initial ten it is
            // named with index 10 and names stay in sequence.
            pFree = CreateFeedback(GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FEEDBACK_CONTAINER]), m_aFeedbacks.Count);
            m_aFeedbacks.Add(pFree);
        }
        return pFree;
	}
	
    public CM_FeedbackObject RunFeedback(FeedbackName eFeedbackName)
	{
		return RunFeedback(eFeedbackName, null, 0);
	}

	public CM_FeedbackObject RunFeedback(FeedbackName eFeedbackName, int iTextureId)
	{
		return RunFeedback(eFeedbackName, null, iTextureId);
	}

	public CM_FeedbackObject RunFeedback(FeedbackName eFeedbackName, GameObject rParent)
	{
		return RunFeedback(eFeedbackName, rParent, 0);
	}

	// Controllo che ci sia uno di quelli vecchi liberi anziche' usare new
    public CM_FeedbackObject RunFeedback(FeedbackName eFeedbackName, GameObject rParent, int iTextureId)
    {
        CM_FeedbackObject pFree = GetFirstFree();
        if (pFree != null)
		{
					// Init activates the object, so the next GetFirstFree call will pass over it
					// until it shuts down.
					pFree.Init(m_dAnimations[eFeedbackName], rParent, iTextureId);
		}
        
        
        return pFree;
    }

	private void LoadResourcesAndCreateHashMap()
	{
		FeedbackData data = null;

		//-----------------------------
		data = new FeedbackData();
		// Clips are loaded from Resources by name. A missing asset comes back null, and Init
		// simply skips that clip.
		data.m_rAnimationEnter = Resources.Load(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FEEDBACK_ENTER]) as AnimationClip;
		data.m_rAnimationExit = Resources.Load(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FEEDBACK_EXIT]) as AnimationClip;
		data.m_rTextureDict[0] = CM_TextureManager.Instance.GetTextureInfo(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_FEEDBACK_TEX_CONFUSED]);
		// Local offset of the sprite plane for this kind; LateUpdate divides it by the animated
		// child's scale every frame before applying it.
		data.m_vLocalPosition = new Vector3(-0.5f, 0.5f, -2.1f);
		data.m_vLocalScale = Vector3.one * 1.2f;
		m_dAnimations[FeedbackName.FEED_MOUSE_CONFUSED] = data;

		//-----------------------------
		data = new FeedbackData();
		data.m_rAnimationEnter = Resources.Load(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FEEDBACK_ENTER]) as AnimationClip;
		data.m_rAnimationExit = Resources.Load(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FEEDBACK_EXIT]) as AnimationClip;
		data.m_rTextureDict[0] = CM_TextureManager.Instance.GetTextureInfo(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_FEEDBACK_TEX_CONFUSED]);
		data.m_vLocalPosition = new Vector3(-0.2f, 0.2f, -1.1f);
		data.m_vLocalScale = Vector3.one * 1.2f;
		m_dAnimations[FeedbackName.FEED_CAT_CONFUSED] = data;
		
		//-----------------------------
		data = new FeedbackData();
		data.m_rAnimationEnter = Resources.Load(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FEEDBACK_ENTER]) as AnimationClip;
		data.m_rAnimationExit = Resources.Load(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FEEDBACK_EXIT]) as AnimationClip;
		data.m_rTextureDict[0] = CM_TextureManager.Instance.GetTextureInfo(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_FEEDBACK_TEX_SCARED]);
		data.m_vLocalPosition = new Vector3(-0.5f, 0.7f, -2.1f);
		data.m_vLocalScale = Vector3.one * 1.2f;
		m_dAnimations[FeedbackName.FEED_RAT_SURPRISED] = data;

		//-----------------------------
		data = new FeedbackData();
        data.m_rAnimationEnter = Resources.Load(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FEEDBACK_ENTER]) as AnimationClip;
        data.m_rAnimationExit = Resources.Load(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FEEDBACK_EXIT]) as AnimationClip;
		data.m_rTextureDict[0] = CM_TextureManager.Instance.GetTextureInfo(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_FEEDBACK_TEX_SCARED]);
		// The warning kind sets no position, so its plane keeps the default zero offset.
		data.m_vLocalScale = Vector3.one * 1.7f;
		m_dAnimations[FeedbackName.FEED_WARNING] = data;
		
		//-----------------------------
		data = new FeedbackData();
		// The pen and finger kinds load no clips. Update therefore walks through the empty steps
		// and shuts them down on the third call unless KeepAlive keeps them going.
		data.m_rTextureDict[0] = CM_TextureManager.Instance.GetTextureInfo(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_FEEDBACK_TEX_DRAW]);
		data.m_vLocalScale = Vector3.one * 1.5f;
		m_dAnimations[FeedbackName.FEED_PEN] = data;
		
		//-----------------------------
		data = new FeedbackData();
		data.m_rTextureDict[0] = CM_TextureManager.Instance.GetTextureInfo(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_FEEDBACK_TEX_TRACE]);
		data.m_vLocalScale = Vector3.one * 1.5f;
		m_dAnimations[FeedbackName.FEED_FINGER] = data;
		//-----------------------------
	}	
}
