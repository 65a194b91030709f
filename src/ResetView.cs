/*
 * Recentres the VR camera through a short state machine that runs across frames. Recenter() sets
 * m_recenter, a 1 s timer and state 0. Update moves to state 1 at once, then steps 1→2, 2→3 and
 * 3→4 once the timer is at or below 0.1. Each step calls RecenterState, which in ResetView_HTC
 * recentres XR tracking and then applies either the fixed parent height or the dynamic height
 * routine.
 */
using UnityEngine;
using Valve.VR;
using UnityEngine.XR;

public abstract class ResetView : MonoBehaviour
{
    #region Global Variable
    // ###############################
    //      Global variable
    // ###############################

    public bool m_dyn_height;
    public float m_Y_floor;
    public float m_Y_forced;

    protected Camera m_cam;
    protected float m_timer;
    protected bool m_recenter;
    protected int m_state;
    protected float m_new_Y;
    protected int m_cullingMask;
    #endregion

    #region Built-in Functions
    // ###############################
    //      Builtin function
    // ###############################

    void Start()
    {
        m_cam = GetComponent<Camera>();
        // The mask is saved before the first Recenter because dynamic-height state 1 sets it to 0
        // and state 4 restores it from this copy.
        m_cullingMask = m_cam.cullingMask;
        Recenter();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C)
            || Input.GetKeyDown("joystick button 7"))
        {
            Debug.Log("Recenter", gameObject);
            Recenter();
        }

        if (m_recenter)
        {
            m_timer -= Time.deltaTime;
            // The checks run from state 3 downward, so a state set here is only tested again on
            // the next frame. The timer is not reset between steps, so once it falls to 0.1 each
            // remaining step takes one frame.
            if (m_timer <= 0.1f && m_state == 3)
            {
                m_state = 4;
                RecenterState();
            }
            if (m_timer <= 0.1f && m_state == 2)
            {
                m_state = 3;
                RecenterState();
            }
            else if (m_timer <= 0.1f && m_state == 1)
            {
                m_state = 2;
                RecenterState();
            }
            else if(m_state == 0)
            {
                m_state = 1;
                RecenterState();
            }
        }
    }
    #endregion

    #region Private Function
    #endregion

    #region Public Function
    /// <summary>
    /// Calling this mid-sequence restarts at state 0. The camera mask is still restored from the
    /// copy saved in Start.
    /// </summary>
    public void Recenter()
    {
        m_recenter = true;
        m_timer = 1.0f;
        m_state = 0;
    }

    protected void SetForcedHeight()
    {
        // Requires a parent transform; only the parent's Y changes.
        Vector3 parentPosition = transform.parent.position;
        parentPosition.y = m_Y_forced;
        transform.parent.position = parentPosition;
    }

    protected abstract void RecenterState();
    protected abstract void SetDynHeight();
    #endregion
}

public class ResetView_HTC : ResetView
{
    #region Global Variable
    // ###############################
    //      Global variable
    // ###############################

    // HTC specific management
    [SerializeField]
    private SteamVR_Render m_steamVR_render;
    #endregion

    #region Private Function
    // Inherited functions
    protected override void RecenterState()
    {        
        // Tracking is recentred on every step, not only the first.
        InputTracking.Recenter();
        if (m_dyn_height)
        {
            SetDynHeight();
        }
        else
        {
            SetForcedHeight();
        }
    }

    protected override void SetDynHeight()
    {
        Vector3 _tempPos = Vector3.zero;
        if (m_state == 1)
        {
            // The view is blanked to a solid colour with nothing rendered while the height is
            // measured.
            m_cam.clearFlags = CameraClearFlags.SolidColor;
            m_cam.cullingMask = 0;
            _tempPos = transform.parent.position;
            _tempPos.y = m_Y_floor;
            transform.parent.position = _tempPos;
        }
        else if (m_state == 2)
        {
            // Reads the camera's world Y after the parent was placed at m_Y_floor and tracking was
            // recentred.
            m_new_Y = transform.position.y;
        }
        else if (m_state == 3)
        {
            _tempPos = transform.parent.position;
            _tempPos.y = m_new_Y;
            transform.parent.position = _tempPos;
        }
        else if (m_state == 4)
        {
            m_cam.clearFlags = CameraClearFlags.Skybox;
            m_cam.cullingMask = m_cullingMask;
            // Setting -1 and clearing m_recenter ends the sequence; only this dynamic path clears
            // the flag.
            m_state = -1;
            m_recenter = false;
        }
    }
    #endregion
}
