/*
 * A target balloon driven by a small state machine. Callers make it active through ChangeState,
 * which stamps the time and plays a cue. Each frame, Update expires active balloons after
 * BalloonDuration or when the wall manager is not started, brings Destroyed balloons back to Idle
 * after a short delay, and sets visibility and colour from the state. Hits from controller-tagged
 * objects are matched against the wall manager's left and right lists and scored as a win or a
 * fail, and an active balloon that ends asks the wall manager for the next one.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewBalloon : MonoBehaviour
{

    /// <summary>
    /// Left, Right, Both and Trap are the active, timed states, while Idle and Destroyed are
    /// passive. A Trap balloon fails on either hand and costs no miss when it expires.
    /// </summary>
    public enum State { Idle, Left, Right, Both, Trap, Destroyed }

    public float angle;

    /// <summary>
    /// Renderer of the balloon
    /// </summary>
    public MeshRenderer meshRenderer;

    /// <summary>
    /// Audio source of the balloon
    /// </summary>
    public AudioSource audioSource;

    /// <summary>
    /// List of all pop sounds to play when balloon is hit
    /// </summary>
    public AudioClip[] balloonPopClips;

    /// <summary>
    /// Audio clip to play when the state of the balloon changes
    /// </summary>
    public AudioClip balloonStateChangeClip;

    /// <summary>
    /// Current state of the balloon
    /// </summary>
    public State balloonState;

    /// <summary>
    /// Connecteur de la balle :
    /// </summary>
    public NewWallManager wallManager;

    /// <summary>
    /// Time when the state changed last time
    /// </summary>
    private float _changeStateTime;

    /// <summary>
    /// Permet d'afficher l'explosion
    /// </summary>
    public ParticleSystem explosion;

    void Start()
    {
        balloonState = State.Idle;

        // Applies the Idle colour and visible renderer at once instead of waiting for the first
        // frame.
        Update();
    }

    void Update()
    {
        if(_timeBeforeIdle > 0)
        {
            _timeBeforeIdle -= Time.deltaTime;
        }

        // A popped balloon stays hidden for about one second, then returns to Idle.
        // ChangeState(Destroyed) sets no countdown, so with none pending the balloon turns Idle on
        // the next frame.
        if (_timeBeforeIdle <= 0 && balloonState == State.Destroyed)
        {
            balloonState = State.Idle;
        }

        // Balloon time limit
        if (balloonState != State.Destroyed && balloonState != State.Idle)
        {
            // For example, with BalloonDuration 0.25 and a state change at 10.0 s, the balloon
            // expires on the first frame at or after 10.25 s.
            if (Time.time - _changeStateTime >= NewReflexVRData.instance.BalloonDuration || !wallManager.started)
            {
                FeedBackBallonOutOfTime();
            }
        }

        meshRenderer.enabled = !(balloonState == State.Destroyed);
        meshRenderer.material.color = GetBalloonColor();
    }

    private Color GetBalloonColor()
    {
        switch (balloonState)
        {
            case State.Idle:
                return NewReflexVRData.instance.BalloonBaseColor;
            case State.Left:
                return NewReflexVRData.instance.BalloonLeftColor;
            case State.Right:
                return NewReflexVRData.instance.BalloonRightColor;
            case State.Both:
                return NewReflexVRData.instance.BalloonBothColor;
            case State.Trap:
                return NewReflexVRData.instance.BalloonTrapColor;
            default:
                return NewReflexVRData.instance.BalloonBaseColor;
        }
    }

    public float GetAngle()
    {
        return angle + NewReflexVRData.instance.HorizontalAngleOffset;
    }

    public void ChangeState(State state)
    {
        balloonState = state;
        if (state == State.Destroyed)
        {
            return;
        }
        if (balloonState != State.Idle)
        {
            _changeStateTime = Time.time;
            audioSource.clip = balloonStateChangeClip;
            audioSource.Play();
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.CompareTag("SteamVR_Controller"))
        {
            OnCollision(collider.gameObject);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.gameObject.CompareTag("SteamVR_Controller"))
        {
            OnCollision(collision.collider.gameObject);
        }
    }

    private void OnCollision(GameObject other)
    {
        // Walks from the hit object up through its ancestors, so a collider nested under a
        // controlled object still counts. After a first match the balloon is Destroyed, which
        // neither handler reacts to, so further matches do nothing.
        for (Transform t = other.transform; t != null; t = t.parent)
        {
            foreach (Transform control in wallManager.leftControlledObjects)
            {
                if (t.gameObject == control.gameObject)
                {
                    OnCollisionLeft(t.gameObject);
                }
            }
            foreach (Transform control in wallManager.rightControlledObjects)
            {
                if (t.gameObject == control.gameObject)
                {
                    OnCollisionRight(t.gameObject);
                }
            }
        }
    }
    
    private void OnCollisionLeft(GameObject controller)
    {
        if (balloonState == State.Idle || balloonState == State.Right || balloonState == State.Trap)
        {
            FeedBackCollisionFail(controller);
        }
        else if (balloonState == State.Left || balloonState == State.Both)
        {
            FeedBackCollisionWin(controller);
        }
    }

    void OnCollisionRight(GameObject controller)
    {
        if (balloonState == State.Idle || balloonState == State.Left || balloonState == State.Trap)
        {
            FeedBackCollisionFail(controller);
        }
        else if (balloonState == State.Right || balloonState == State.Both)
        {
            FeedBackCollisionWin(controller);
        }
    }

    private void FeedBackCollisionFail(GameObject controller)
    {
        // Errors count only while the wall manager is started, but wins count at any time.
        if (wallManager.started)
            wallManager.score_Errors++;
        Debug.Log("Collision Fail : " + controller.name + " touched " + balloonState.ToString() + "[Errors : " + wallManager.score_Errors + "]");
        FeedBackCollisionGlobal(controller);
    }

    private void FeedBackCollisionWin(GameObject controller)
    {
        wallManager.score_balloonsTouched++;
        wallManager.reflexesTime.Add(Time.time - _changeStateTime);
        Debug.Log("Collision Win : " + controller.name + " touched " + balloonState.ToString() + "[Touched : " + wallManager.score_balloonsTouched + "]");
        FeedBackCollisionGlobal(controller);
    }

    private void FeedBackCollisionGlobal(GameObject controller)
    {
        // The colour is read before the state becomes Destroyed, so the burst matches the balloon
        // as it was hit.
        var main = explosion.main;
        main.startColor = GetBalloonColor();

        // Only an active balloon advances the sequence, so a failed hit on an Idle one asks for no
        // next balloon.
        if (balloonState != State.Destroyed && balloonState != State.Idle)
        {
            wallManager.WaitAndSelectNextBalloon();
        }
        balloonState = State.Destroyed;

        audioSource.clip = balloonPopClips[Random.Range(0, balloonPopClips.Length)];
        audioSource.Play();
        explosion.Play();

        _timeBeforeIdle = 1.0f;
    }
    /// <summary>
    /// Minus one means no countdown is running, and a pop sets it to one second.
    /// </summary>
    private float _timeBeforeIdle = -1.0f;

    private void FeedBackBallonOutOfTime()
    {
        if(balloonState != State.Trap)
            wallManager.score_balloonMissed++;
        Debug.Log("Out of time : " + balloonState.ToString() + "(" + (Time.time - _changeStateTime) + ") [Missed : " + wallManager.score_balloonMissed + "]");
        // An expired balloon returns straight to Idle, with no pop sound or explosion.
        balloonState = State.Idle;
        wallManager.WaitAndSelectNextBalloon();
    }
}
