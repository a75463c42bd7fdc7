/*
 * Measures the frame rate over fixed intervals and draws it with immediate-mode GUI, along with a
 * key help list while H is held. Update accumulates per-frame rates and refreshes the shown value
 * once per interval, and it sets the help flag each frame. OnGUI only reads the stored value and
 * that flag.
 */
using UnityEngine;

public class CM_FPSDraw : MonoBehaviour
{
    // How often the FPS counter updates (seconds)
    public float fUpdateInterval = 0.5f;
    
    // FPS accumulated over the interval
    private float fAccum = 0;

    // Frames drawn over the interval
    private int iFrames = 0;
    
    // Left time for current interval
    private float fTimeleft;

    private float fFpsToDraw = 0.0f;

    private bool m_bDrawInfo = false;
    
    public void OnEnable()
    {
        
    }
    
    private void Start()
    {
        // The counter stays enabled only in debug builds; in any other build it switches itself
        // off here, so Update and OnGUI stop running.
        if (Debug.isDebugBuild)
        {
            this.enabled = true;
        }
        else
        {
            this.enabled = false;
        }
        
        fTimeleft = fUpdateInterval; 
        m_bDrawInfo = false;
    }
    
    private void Update()
    {
        // Paused or zero-length frames are skipped, which keeps the division by deltaTime defined
        // and keeps pauses out of the average.
        if (Time.timeScale > 0.0f
            && Time.deltaTime > 0.0f)
        {
            fTimeleft -= Time.deltaTime;
            // Adds this frame's rate, scaled by timeScale. Averaging over the interval gives the
            // mean FPS: 30 frames of 1/60 s each sum to 1800, and 1800 / 30 is 60.
            fAccum += Time.timeScale / Time.deltaTime;
            ++iFrames;
        
            // Interval passed - compute FPS
            if (fTimeleft <= 0.0)
            {
                // Calculte current framerate and save it
                fFpsToDraw = fAccum / iFrames;
                
                // Prepare variables for next run of this routine (won't be called until next update occurs anyway)
                fTimeleft = fUpdateInterval;
                fAccum = 0.0f;
                iFrames = 0;
            }
        }

        if (Input.GetKey(KeyCode.H)) 
        {
            m_bDrawInfo = true;
        }
        else
        {
            m_bDrawInfo = false;
        }
    }
    
    private void OnGUI()
    { 
        GUI.color = Color.black; 
         // The FPS label starts at half the screen width, and the help lines sit slightly left of
         // it at 40 percent.
         GUI.Label( new Rect(CM_Utils.ScreenWidth * 0.5f,0,200,100), "FPS: " + fFpsToDraw.ToString("f2"));


          if (m_bDrawInfo)
          {
          GUI.Label( new Rect(CM_Utils.ScreenWidth * 0.4f,20,300,100), "F1 - stampa in console le info sulla traccia");
     	GUI.Label( new Rect(CM_Utils.ScreenWidth * 0.4f,40,300,100), "F2 - premi tutti i bottoni");
		GUI.Label( new Rect(CM_Utils.ScreenWidth * 0.4f,60,300,100), "F5 - disegno delle aree di attivazione del gatto");
		GUI.Label( new Rect(CM_Utils.ScreenWidth * 0.4f,80,300,100), "F10 - carica la traccia da file");
		GUI.Label( new Rect(CM_Utils.ScreenWidth * 0.4f,100,300,100), "F11 - salva la traccia su file");
		GUI.Label( new Rect(CM_Utils.ScreenWidth * 0.4f,120,300,100), "F12 - cancella tutti i dati di gioco");
		GUI.Label( new Rect(CM_Utils.ScreenWidth * 0.4f,140,300,100), "Space - tenere premuto per cancellare invece che disegnare");
          }
          else
          {
          GUI.Label( new Rect(CM_Utils.ScreenWidth * 0.4f,20,300,100), "H - tenere premuto per visualizzare l'help");
          }

         // GUI.color is shared GUI state, so it is reset here so that later GUI drawing isn't
         // tinted black.
         GUI.color = Color.white;
    }


     
}
