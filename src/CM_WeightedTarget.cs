/*
 * Treats one level object as a camera target whose weight comes from an integer state plus a
 * temporary boost. It also shows a marker for the object while it is off screen. States are
 * registered with AddState. Setting CurrentState restarts the boost in a float interpolator,
 * Update advances that interpolator with Time.time, and Weight adds its value to the state's base
 * weight. UpdateOffScreenFeedback asks the camera manager where the marker goes and keeps a single
 * feedback object alive there.
 */
using UnityEngine;
using System.Collections.Generic;

public class CM_WeightedTarget
{
    public enum State { STATE_SMALL_MEDIUM, STATE_MEDIUM_LARGE }

    private struct StateWeightInfo
    {
       public StateWeightInfo(float _fStateWeight, float _fWeightBoost, float _fBoostLenght)
       {        
            fStateWeight = _fStateWeight;
            fWeightBoost = _fWeightBoost;
            fBoostLenght = _fBoostLenght;
        }
       
        public float fStateWeight;
        public float fWeightBoost;
        public float fBoostLenght;
    }
    
    private readonly CM_CameraManager m_rCameraManager;
    private readonly CM_LevelObject m_rLevelObject;
    private readonly Renderer m_rObjectRenderer;
    private CM_FeedbackGenerator m_rFeedbackGenerator;
    private CM_FeedbackObject m_rFeedbackObject;
    private CM_FloatInterpolator m_rFloatInterpolator;
    private Dictionary<int, StateWeightInfo> m_rStateDict;
    private int m_iCurrentStateName = -1;

    public CM_WeightedTarget(CM_CameraManager rCameraManager, CM_LevelObject rLevelObject, CM_FeedbackGenerator rFeedbackGenerator)
    {
        m_rFloatInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);
        m_rStateDict = new Dictionary<int, StateWeightInfo>();
        rCameraManager.RegisterWeightedTarget(this);
        m_rCameraManager = rCameraManager;
        m_rLevelObject = rLevelObject;
        m_rObjectRenderer = CM_Utils.FindRendererInChildren(rLevelObject.gameObject);
        m_rFeedbackGenerator = rFeedbackGenerator;
        // A missing renderer is only logged. isVisible is then always false, so the object is
        // always treated as off screen.
        if (m_rObjectRenderer == null)
        {
            Debug.LogWarning("ATTENZIONE: Impossibile ricavare il renderer per l'oggetto \"" + rLevelObject.name + "\"");
        }
    }

    public Vector3 Position
    {
        get { return m_rLevelObject.transform.position; }
    }

    public bool isVisible
    {
        get { return m_rObjectRenderer != null && m_rObjectRenderer.isVisible; }
    }

    public int CurrentState
    {
        get { return m_iCurrentStateName; }
        set
        {
            // Unknown states are ignored, with a warning in debug builds. Any known state, even
            // the current one, restarts the boost from fWeightBoost to 0 over the span from now to
            // now plus fBoostLenght.
            if (m_rStateDict.ContainsKey(value))
            {
                m_iCurrentStateName = value;
                StateWeightInfo rStateInfo = m_rStateDict[m_iCurrentStateName];
                m_rFloatInterpolator.SetInterpolationValues(rStateInfo.fWeightBoost, 0, Time.time, Time.time + rStateInfo.fBoostLenght, CM_IntMethod.Options.OPT_NONE);

            }
            else if (Debug.isDebugBuild == true)
            {
                Debug.LogWarning("ATTENZIONE: Richiesta transizione ad uno stato inesistente (" + value + ") per un'istanza di CM_WeightedTarget");
            }
        }
    }

    public float Weight
    {
        get
        {            
            // Before any valid state is set, the current state is -1 and the weight is 0.
            if (m_rStateDict.ContainsKey(m_iCurrentStateName))
            {
                StateWeightInfo rStateInfo = m_rStateDict[m_iCurrentStateName];
                return rStateInfo.fStateWeight + m_rFloatInterpolator.CurrentValue;
            }
            else
            {
                if (Debug.isDebugBuild == true)
                {
                    Debug.LogWarning("ATTENZIONE: Impossibile calcolare il peso corrente per un'istanza di CM_WeightedTarget, stato inesistente (" + m_iCurrentStateName + ")");
                }
                return 0;
            }                
        }
    }

    public void AddState(int iStateName, float fStateWeight, float fWeightBoost, float fBoostLength)
    {
        // Dictionary.Add throws on a key that is already present, so each state can be added only
        // once.
        m_rStateDict.Add(iStateName, new StateWeightInfo(fStateWeight, fWeightBoost, fBoostLength));
       
    }
    
    public void Update()
    {            
        // The boost advances only here, from Time.time.
        m_rFloatInterpolator.Update(Time.time);
    }

    public void UpdateOffScreenFeedback()
    {
        bool bSideFeedbackRequired = false;    

        if (isVisible == true)
        {     
            // Dropping the reference means a new feedback is requested the next time the object
            // leaves the screen.
            m_rFeedbackObject = null;
            return; // --> RETURN !!!
        }
        Vector3 feedbackSpawnLocation = Vector3.zero;
        bSideFeedbackRequired = m_rCameraManager.CalculateOffScreenFeedbackPosition(m_rLevelObject.transform.position, out feedbackSpawnLocation);                  
        
    
        // Only one feedback is requested; after that, each call moves it and keeps it alive. When
        // the manager reports no marker is needed, the existing one is neither moved nor renewed.
        if (bSideFeedbackRequired == true)
        {
            if (m_rFeedbackObject == null)
            {
                m_rFeedbackObject = m_rFeedbackGenerator.RunFeedback(CM_FeedbackGenerator.FeedbackName.FEED_MOUSE_CONFUSED);               
            }
            m_rFeedbackObject.transform.position = feedbackSpawnLocation;            
            m_rFeedbackObject.KeepAlive();
        }
    }
}
