/*
 * Builds and runs a reflex game. A wall of balloon objects is laid out on a cylinder arc or a flat
 * plane from the settings in NewReflexVRData.instance, in front of a mesh backdrop drawn twice
 * with opposite windings. Update rebuilds the wall whenever the geometry or material settings
 * differ from the snapshot taken at the last build, and it keeps height, yaw and hand colours in
 * step with those settings. While started, the _MainLoop coroutine lights one balloon at a time:
 * it waits until no balloon is alive, pauses, then picks a target. WaitAndSelectNextBalloon clears
 * balloonAlive to let the loop go on. Elapsed play time drives an optional session limit that
 * calls the quit manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewWallManager : MonoBehaviour
{
    public GameObject templateBalloon;
    /// <summary>
    /// World-space size of the template balloon's renderer bounds, measured once in Start. All
    /// spacing and wall sizes scale it by BalloonSize, which is a percent.
    /// </summary>
    private Vector3 _balloonBounds;
    public bool started;
    /// <summary>
    /// Value of started seen on the previous frame. A change in either direction resets every
    /// balloon in Update.
    /// </summary>
    bool _prev_started;
    /// <summary>
    /// True while a target balloon is showing. _MainLoop waits for it to turn false before choosing
    /// the next one.
    /// </summary>
    public bool balloonAlive;
    public int score_balloonsTouched, score_Errors, score_balloonMissed;

    public Material baseControllerMaterial;
    public Transform[] leftControlledObjects, rightControlledObjects;
    public MeshRenderer[] leftControlledObjectsRendered, rightControlledObjectsRendered;

    private float timeElapsed = 0;

    public NewQuitManager quitManager;

    /// <summary>
    /// Settings snapshot from the last GenerateWall call, compared every frame to detect when a
    /// rebuild is needed.
    /// </summary>
    private LastGeneratedWall _lastGeneratedWall;

    public SliderBlock Slider_ArrowLength, Slider_ArrowInclinaison;
    public UnityEngine.UI.Toggle Toggle_InvertedHands;

   

    void Start()
    {
        Random.InitState((int)Time.time);

        // Must run before GenerateWall, which sizes the balloons and the wall from these bounds.
        _balloonBounds = templateBalloon.GetComponent<Renderer>().bounds.size;

        // Building here also creates _lastGeneratedWall, which Update dereferences on its first
        // frame, so it must exist before then.
        GenerateWall();

        started = false;
        balloonAlive = false;
        score_balloonsTouched = 0;
        score_Errors = 0;
        score_balloonMissed = 0;

        timeElapsed = 0;

        // The coroutine runs for this object's lifetime and acts only while started is true.
        StartCoroutine(_MainLoop());
    }
    
    void Update()
    {
        //If changes, generate new wall
        if (!_lastGeneratedWall.Equals(NewReflexVRData.instance))
        {
            // This calls the NewReflexVRData overload of Equals, which also compares
            // materialIndex, so a material change alone rebuilds the wall.
            GenerateWall();
        }

        //update Parsing start
        if (_prev_started != started)
        {
            // Starting and stopping both reset every balloon to Idle and clear balloonAlive, so no
            // target survives across a start or a stop.
            _prev_started = started;
            foreach (var balloon in m_Balloons)
            {
                balloon.ChangeState(NewBalloon.State.Idle);
            }
            balloonAlive = false;
        }

        //Position
        transform.localPosition = new Vector3(transform.position.x, NewReflexVRData.instance.WallHeight, transform.position.z);
        // Height and yaw follow the settings every frame. The balloons and wall meshes are
        // children, so they move with this transform without a rebuild.
        transform.localEulerAngles = Vector3.up * NewReflexVRData.instance.HorizontalAngleOffset;

        var left_color = NewReflexVRData.instance.SequenceHandType == NewReflexVRData.HandType.SeparatedHands ? NewReflexVRData.instance.BalloonLeftColor : Color.black;
        var right_color = NewReflexVRData.instance.SequenceHandType == NewReflexVRData.HandType.SeparatedHands ? NewReflexVRData.instance.BalloonRightColor : Color.black;
        // With inverted hands, the right-side objects get the left colour and the other way round.
        // In the other modes both sides are black.
        foreach(var r in NewReflexVRData.instance.invertedHands ? rightControlledObjectsRendered : leftControlledObjectsRendered)
        {
            // Colours are written every frame, and renderer.material gives each renderer its own
            // material instance.
            r.material.color = left_color;
        }
        foreach (var r in NewReflexVRData.instance.invertedHands ? leftControlledObjectsRendered : rightControlledObjectsRendered)
        {
            r.material.color = right_color;
        }

        if (started)
        {
            // Play time accumulates only while started, so a stopped game pauses the session
            // clock.
            timeElapsed += Time.deltaTime;
        }

        if (GetTimeRemaining() <= 0 && LimitedDuration() && quitManager != null)
        {
            // Only a positive TotalDuration limits the session. Once the remaining time reaches
            // zero, Quit is called on every frame that this holds, and a null quitManager disables
            // the limit.
            quitManager.Quit();
        }
    }

    public void GenerateWall()
    {
        // Position and rotation are zeroed first because the balloon builders place children by
        // adding offsets to transform.position, which is only correct in an unrotated frame.
        // Height and yaw are reapplied at the end and carry the children with them.
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;

        //delete old balloons and wall
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            // Destroy takes effect at the end of the frame, so the old balloons and walls still
            // exist while the new ones are added.
            Destroy(transform.GetChild(i).gameObject);
        }

        //Apply new values
        m_Balloons = CreateBalloons();
        // Cleared so that _MainLoop does not keep waiting on a target that is being destroyed.
        balloonAlive = false;

        GameObject GO = new GameObject("Wall");
        GO.transform.SetParent(transform);
        GO.transform.localPosition = Vector3.zero;
        GO.transform.localEulerAngles = Vector3.zero;
        GO.transform.localScale = Vector3.one;

        GO.AddComponent<MeshFilter>().mesh = CreateWall();
        GO.AddComponent<MeshRenderer>().material = NewReflexVRData.instance.materials[NewReflexVRData.instance.materialIndex];

        var GO1 = new GameObject("Wall");
        GO1.transform.SetParent(transform);
        GO1.transform.localPosition = Vector3.zero;
        GO1.transform.localEulerAngles = Vector3.zero;
        GO1.transform.localScale = Vector3.one;

        // The second backdrop lists its triangles in reversed order, so it faces the other way.
        // Its own material copy gets half the alpha.
        GO1.AddComponent<MeshFilter>().mesh = CreateWall(true);
        var rend = GO1.AddComponent<MeshRenderer>();
        rend.material = NewReflexVRData.instance.materials[NewReflexVRData.instance.materialIndex];
        rend.material.color = new Color(rend.material.color.r, rend.material.color.g, rend.material.color.b, rend.material.color.a * 0.5f);

        transform.position = new Vector3(transform.position.x, NewReflexVRData.instance.WallHeight, transform.position.z);
        transform.localEulerAngles = Vector3.up * NewReflexVRData.instance.HorizontalAngleOffset;

        // The snapshot is taken last, from the same settings this build used.
        _lastGeneratedWall = new LastGeneratedWall(NewReflexVRData.instance);
    }

    public void StartGame()
    {
        started = true;
    }

    public void StopGame()
    {
        started = false;
    }

    /// <summary>
    /// Clearing balloonAlive releases the WaitWhile in _MainLoop, which then waits
    /// TimeBetweenTwoBalloons and picks the next target.
    /// </summary>
    public void WaitAndSelectNextBalloon()
    {
        balloonAlive = false;
    }

    public void ChooseANewBalloon()
    {
        // Set before picking, so _MainLoop holds until the chosen balloon is cleared through
        // WaitAndSelectNextBalloon.
        balloonAlive = true;
        switch (NewReflexVRData.instance.SequenceHandType)
        {
            case NewReflexVRData.HandType.SeparatedHands:
                // The side is a fair coin flip. With the inversion toggle on, each side draws from
                // the opposite half of the wall.
                var sequenceState = Random.value < 0.5f ? NewBalloon.State.Left : NewBalloon.State.Right;

                var subList = new List<NewBalloon>();
                if ((sequenceState == NewBalloon.State.Left && !Toggle_InvertedHands.isOn) || (sequenceState == NewBalloon.State.Right && Toggle_InvertedHands.isOn)) //sequence left
                {
                    // Negative balloon angles lie at negative local x. The left pool takes every
                    // balloon with an angle up to SequenceLeftAngleDelta, so a positive delta
                    // reaches past the centre. For example, angles 20, 0 and -20 with a delta of
                    // 10 give the 0 and -20 columns.
                    subList = m_Balloons.FindAll(x => x.angle <= NewReflexVRData.instance.SequenceLeftAngleDelta);
                }
                else //sequence right
                {
                    // The right pool mirrors this, taking angles from -SequenceRightAngleDelta
                    // upward. The two pools overlap when both deltas are positive.
                    subList = m_Balloons.FindAll(x => x.angle >= -NewReflexVRData.instance.SequenceRightAngleDelta);
                }
                // The pool must not be empty: Random.Range(0, 0) returns 0, and indexing an empty
                // list throws. Unlike the default branch, this branch does not avoid repeating the
                // previous balloon.
                subList[Random.Range(0, subList.Count)].ChangeState(BallonOrTrap(sequenceState));
                break;
            default:
                var l = new List<NewBalloon>(m_Balloons);
                // A copy is filtered so that the same balloon is not lit twice in a row, except
                // when only one balloon exists or traps are enabled.
                if (lastBalloon && l.Count > 1 && !NewReflexVRData.instance.EnableTraps)
                {
                    l.Remove(lastBalloon);
                }
                // The integer Random.Range excludes its upper bound, so every index of l can be
                // chosen.
                lastBalloon = l[Random.Range(0, l.Count)];
                lastBalloon.ChangeState(BallonOrTrap(NewBalloon.State.Both));
                break;
        }
    }

    public NewBalloon.State BallonOrTrap(NewBalloon.State defaultState)
    {
        // TrapsPercentage is a percent, clamped to the range 0 to 1 as a chance. For example, 25
        // turns about a quarter of targets into traps, and 150 turns every target into a trap.
        if (NewReflexVRData.instance.EnableTraps && Random.value < Mathf.Clamp01(NewReflexVRData.instance.TrapsPercentage / 100f))
        {
            return NewBalloon.State.Trap;
        }
        return defaultState;
    }

    IEnumerator _MainLoop()
    {
        while (true)
        {
            // Each round waits for the game to run, then for the current target to end, then
            // pauses in real time, so timeScale does not stretch the gap.
            yield return new WaitUntil(() => started);
            yield return new WaitWhile(() => balloonAlive);
            yield return new WaitForSecondsRealtime(NewReflexVRData.instance.TimeBetweenTwoBalloons);
            // started is checked again because the game may have stopped during the pause.
            if (started)
            {
                ChooseANewBalloon();
            }
        }
    }

    NewBalloon lastBalloon;
    List<NewBalloon> m_Balloons = new List<NewBalloon>();
    List<NewBalloon> CreateBalloons()
    {
        if (NewReflexVRData.instance.UseFlatWall)
        {
            return CreateFlatBalloonsWall();
        }
        return CreateCylinderBalloonsWall();
    }

    List<NewBalloon> CreateCylinderBalloonsWall()
    {
        List<NewBalloon> balloons = new List<NewBalloon>();

        // BalloonSize is a percent, so dividing by 200 gives half the scaled depth. Adding this to
        // DistanceToBalloons puts each balloon's near side at that distance.
        float halfBalloonDepth = _balloonBounds.z * NewReflexVRData.instance.BalloonSize / 200;
        float yPos;
        float horAngle;

        //Tinier angle => deeper the balloon should go
        float radius = NewReflexVRData.instance.DistanceToBalloons + halfBalloonDepth;

        float y = NewReflexVRData.instance.VerticalHeight;
        for (int x = 0; x < NewReflexVRData.instance.BallonsMatrix.x; x++)
        {
            for (int i = 0; i < NewReflexVRData.instance.BallonsMatrix.y; i++)
            {
                float percent_y;
                if (NewReflexVRData.instance.BallonsMatrix.y <= 1)
                {
                    percent_y = 0.5f;
                }
                else
                {
                    // Rows are spread evenly from bottom to top, both ends included. A single row
                    // sits at the middle height.
                    percent_y = (float)i / (NewReflexVRData.instance.BallonsMatrix.y - 1);
                }
                // Columns sit at the centres of equal slices of HorizontalAngle. For example, 60
                // degrees and 3 columns give -20, 0 and 20.
                horAngle = (x + 0.5f) * NewReflexVRData.instance.HorizontalAngle / NewReflexVRData.instance.BallonsMatrix.x - NewReflexVRData.instance.HorizontalAngle / 2f;
                yPos = Mathf.Lerp(-y / 2, y / 2, percent_y);

                Vector3 pos = new Vector3();
                // Angle 0 points along +z, and a positive angle swings toward -x, so balloon.angle
                // stores its negation.
                pos.x = radius * -Mathf.Sin(horAngle * Mathf.Deg2Rad);
                pos.y = yPos;
                pos.z = radius * Mathf.Cos(horAngle * Mathf.Deg2Rad);

                GameObject gos = Instantiate(templateBalloon, transform);
                // Adding transform.position is valid only because GenerateWall has zeroed this
                // object's rotation beforehand.
                gos.transform.position = pos + transform.position;
                // The scale is relative to this parent, with BalloonSize taken as a percent.
                gos.transform.localScale = Vector3.one * NewReflexVRData.instance.BalloonSize / 100;

                var balloon = gos.GetComponent<NewBalloon>();
                balloon.angle = -horAngle;
                balloon.wallManager = this;
                balloons.Add(balloon);
            }
        }
        return balloons;
    }

    List<NewBalloon> CreateFlatBalloonsWall()
    {
        List<NewBalloon> balloons = new List<NewBalloon>();

        float halfBalloonDepth = _balloonBounds.z * NewReflexVRData.instance.BalloonSize / 200;
        float yPos;
        float horPos;

        //Tinier angle => deeper the balloon should go
        float radius = NewReflexVRData.instance.DistanceToBalloons + halfBalloonDepth;
        float height = NewReflexVRData.instance.VerticalHeight;
        float angleOffset = NewReflexVRData.instance.HorizontalAngle + 15; //move 15 outside 60°
        // The flat wall is as wide as the arc that HorizontalAngle plus 15 degrees would cover at
        // this radius. For example, radius 1 and 60 degrees give 2·π·75/360 ≈ 1.31.
        float width = 2 * Mathf.PI * radius * (Mathf.Clamp(angleOffset, 0, 360) / 360);
        for (int x = 0; x < NewReflexVRData.instance.BallonsMatrix.x; x++)
        {
            // Unlike the cylinder, columns run edge to edge, with the first at -width/2 and the
            // last at +width/2.
            float percent_x = NewReflexVRData.instance.BallonsMatrix.x <= 1 ? 0.5f : (float)x / (NewReflexVRData.instance.BallonsMatrix.x - 1);
            for (int i = 0; i < NewReflexVRData.instance.BallonsMatrix.y; i++)
            {
                float percent_y = NewReflexVRData.instance.BallonsMatrix.y <= 1 ? 0.5f : (float)i / (NewReflexVRData.instance.BallonsMatrix.y - 1);

                horPos = Mathf.Lerp(-width / 2, width / 2, percent_x);
                yPos = Mathf.Lerp(-height / 2, height / 2, percent_y);

                Vector3 pos = new Vector3();
                pos.x = horPos;
                pos.y = yPos;
                // All balloons share one depth plane, so the outer ones lie farther from the
                // centre than they do on the cylinder.
                pos.z = radius;

                GameObject gos = Instantiate(templateBalloon, transform);
                gos.transform.position = pos + transform.position;
                gos.transform.localScale = Vector3.one * NewReflexVRData.instance.BalloonSize / 100;

                var balloon = gos.GetComponent<NewBalloon>();
                // The angle is spread linearly over ±HorizontalAngle/2 for the side selection in
                // ChooseANewBalloon. It is not computed from the actual position.
                balloon.angle = Mathf.Lerp(-NewReflexVRData.instance.HorizontalAngle / 2f, NewReflexVRData.instance.HorizontalAngle / 2f, percent_x);
                balloon.wallManager = this;
                balloons.Add(balloon);
            }
        }
        return balloons;

    }

    Mesh CreateWall(bool inverted = false)
    {
        var angleOffset = NewReflexVRData.instance.HorizontalAngle + 15; //move 15 outside 60°
        // Uses the full scaled depth, unlike the half depth the balloons use, so the backdrop sits
        // at the balloons' far side.
        float radius = NewReflexVRData.instance.DistanceToBalloons + _balloonBounds.z * NewReflexVRData.instance.BalloonSize / 100;
        // One scaled balloon height is added so the top and bottom rows, centred at
        // ±VerticalHeight/2, fit inside the wall.
        float height = NewReflexVRData.instance.VerticalHeight + NewReflexVRData.instance.BalloonSize / 100 * _balloonBounds.y;

        if (NewReflexVRData.instance.UseFlatWall)
        {
            // The clamp makes a full circle the widest possible wall.
            return CreateFlatWall(Mathf.Clamp(angleOffset, 0, 360), radius, height, inverted);
        }
        return CreateCylinderWall(Mathf.Clamp(angleOffset, 0, 360), radius, height, inverted);
    }

    Mesh CreateCylinderWall(float wallAngle, float distance, float height, bool inverted = false)
    {
        Mesh wallMesh = new Mesh();

        // Generate Vertices
        var vertices = new List<Vector3>();

        // The float step accumulates rounding, so the last sample may fall just short of k = 1.
        // Each sample adds a top vertex at an even index and a bottom vertex at the next odd
        // index.
        for (float k = 0; k <= 1; k += 0.01f)
        {
            var angle = Mathf.Lerp(-wallAngle / 2, wallAngle / 2, k) * Mathf.Deg2Rad;
            vertices.Add(new Vector3(distance * -Mathf.Sin(angle), height / 2, distance * Mathf.Cos(angle)));
            vertices.Add(new Vector3(distance * -Mathf.Sin(angle), -height / 2, distance * Mathf.Cos(angle)));
        }
        // Generate Triangles
        var triangles = new List<int>();

        // Each pair of neighbouring columns forms a quad of two triangles. The inverted branch
        // lists the same vertices in the opposite order, which flips the direction the face
        // points.
        for (int n = 0; n < vertices.Count - 2; n += 2)
        {
            if (!inverted)
            {
                triangles.Add(n);
                triangles.Add(n + 1);
                triangles.Add(n + 2);
                triangles.Add(n + 1);
                triangles.Add(n + 3);
                triangles.Add(n + 2);
            }
            else
            {
                triangles.Add(n);
                triangles.Add(n + 2);
                triangles.Add(n + 1);
                triangles.Add(n + 1);
                triangles.Add(n + 2);
                triangles.Add(n + 3);
            }
        }

        //uv
        var Verticals_UV = new List<Vector2>();
        // This is half the arc length. gTheta spans 2 across all columns, so u covers one full arc
        // length, and together with v at ±height/2 the texture tiles in world units.
        float tot_WallLength = Mathf.PI * distance * (wallAngle) / 360f;
        for (int g = 0; g < vertices.Count; g += 2)
        {
            float gTheta = g / (((float)(vertices.Count - 2)) / 2) - 0.5f;
            Verticals_UV.Add(new Vector2(gTheta * tot_WallLength, height / 2));
            Verticals_UV.Add(new Vector2(gTheta * tot_WallLength, -height / 2));
        }

        wallMesh.vertices = vertices.ToArray();
        wallMesh.triangles = triangles.ToArray();

        wallMesh.uv = Verticals_UV.ToArray();

        return wallMesh;
    }


    Mesh CreateFlatWall(float wallAngle, float distance, float height, bool inverted = false)
    {
        Mesh wallMesh = new Mesh();
        // Same width as the curved wall's arc at this distance, so switching shape keeps the
        // wall's size.
        float width = 2 * Mathf.PI * distance * (wallAngle) / 360f;

        // Generate Vertices
        var vertices = new List<Vector3>();
        vertices.Add(new Vector3(-width / 2, height / 2, distance));
        vertices.Add(new Vector3(-width / 2, -height / 2, distance));
        vertices.Add(new Vector3(width / 2, height / 2, distance));
        vertices.Add(new Vector3(width / 2, -height / 2, distance));

        // Generate Triangles
        var triangles = new List<int>();
        // The two branches list the corners in opposite orders, which gives opposite facing.
        if (inverted)
        {
            triangles.Add(0);
            triangles.Add(1);
            triangles.Add(2);
            triangles.Add(1);
            triangles.Add(3);
            triangles.Add(2);
        }
        else
        {
            triangles.Add(0);
            triangles.Add(2);
            triangles.Add(1);
            triangles.Add(1);
            triangles.Add(2);
            triangles.Add(3);
        }


        //uv
        var Verticals_UV = new List<Vector2>();
        // UVs equal the vertex positions in world units, matching the span the curved wall uses.
        Verticals_UV.Add(new Vector2(-width / 2, height / 2));
        Verticals_UV.Add(new Vector2(-width / 2, -height / 2));
        Verticals_UV.Add(new Vector2(width / 2, height / 2));
        Verticals_UV.Add(new Vector2(width / 2, -height / 2));

        wallMesh.vertices = vertices.ToArray();
        wallMesh.triangles = triangles.ToArray();
        wallMesh.uv = Verticals_UV.ToArray();

        return wallMesh;
    }

    public float GetTime()
    {
        return timeElapsed;
    }

    /// <summary>
    /// A TotalDuration of zero or less means there is no limit.
    /// </summary>
    public bool LimitedDuration()
    {
        return NewReflexVRData.instance.TotalDuration > 0;
    }

    public float GetTimeRemaining()
    {
        // Goes negative once the limit passes. With no limit set it is negative right away, so
        // callers also check LimitedDuration.
        return NewReflexVRData.instance.TotalDuration - timeElapsed;
    }

    public List<float> reflexesTime = new List<float>();
    /// <summary>
    /// Arithmetic mean of the recorded reaction times. When none are recorded, sum stays 0 and 0 is
    /// returned.
    /// </summary>
    public float GetReactionTimeAverage()
    {
        float sum = 0;
        foreach(var reflex in reflexesTime)
        {
            sum += reflex;
        }

        if (reflexesTime.Count > 0)
        {
            return sum / reflexesTime.Count;
        }
        return sum;
    }

    public Vector3 GetBalloonRealBounds()
    {
        // Template bounds scaled by the BalloonSize percent. For example, a bound of 0.4 at size
        // 50 gives 0.2.
        return _balloonBounds * NewReflexVRData.instance.BalloonSize / 100;
    }

    /// <summary>
    /// A snapshot of the settings that affect geometry and material, used to detect when the wall
    /// must be rebuilt.
    /// </summary>
    public class LastGeneratedWall
    {
        public int HorizontalAngle;
        public float VerticalHeight;
        public float DistanceToBalloons;
        public bool UseFlatWall;
        public Vector2Int BallonsMatrix;
        public float BalloonSize;
        /// <summary>
        /// Left at 0 by the six-argument constructor.
        /// </summary>
        public int materialIndex;

        public LastGeneratedWall(int horizontalAngle, float verticalHeight, float distanceToBalloons, bool useFlatWall, Vector2Int ballonsMatrix, float balloonSize)
        {
            HorizontalAngle = horizontalAngle;
            VerticalHeight = verticalHeight;
            DistanceToBalloons = distanceToBalloons;
            UseFlatWall = useFlatWall;
            BallonsMatrix = ballonsMatrix;
            BalloonSize = balloonSize;
        }

        public LastGeneratedWall(NewReflexVRData newReflexVRData)
        {
            HorizontalAngle = newReflexVRData.HorizontalAngle;
            VerticalHeight = newReflexVRData.VerticalHeight;
            DistanceToBalloons = newReflexVRData.DistanceToBalloons;
            UseFlatWall = newReflexVRData.UseFlatWall;
            BallonsMatrix = newReflexVRData.BallonsMatrix;
            BalloonSize = newReflexVRData.BalloonSize;
            materialIndex = newReflexVRData.materialIndex;
        }

        /// <summary>
        /// Compares the six geometry fields but not materialIndex. GetHashCode uses the same six
        /// fields, so equal snapshots hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            var x = obj as LastGeneratedWall;
            return x != null &&
                   HorizontalAngle == x.HorizontalAngle &&
                   VerticalHeight == x.VerticalHeight &&
                   DistanceToBalloons == x.DistanceToBalloons &&
                   UseFlatWall == x.UseFlatWall &&
                   BallonsMatrix.Equals(x.BallonsMatrix) &&
                   BalloonSize == x.BalloonSize;
        }

        /// <summary>
        /// Used by Update every frame. Unlike Equals(object), it includes materialIndex.
        /// </summary>
        public bool Equals(NewReflexVRData newReflexVRData)
        {
            return HorizontalAngle == newReflexVRData.HorizontalAngle &&
                   VerticalHeight == newReflexVRData.VerticalHeight &&
                   DistanceToBalloons == newReflexVRData.DistanceToBalloons &&
                   UseFlatWall == newReflexVRData.UseFlatWall &&
                   BallonsMatrix.Equals(newReflexVRData.BallonsMatrix) &&
                   BalloonSize == newReflexVRData.BalloonSize &&
                   materialIndex == newReflexVRData.materialIndex;
        }

        /// <summary>
        /// Combines the same fields as Equals(object) by repeated multiply-and-add.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 606704724;
            hashCode = hashCode * -1521134295 + HorizontalAngle.GetHashCode();
            hashCode = hashCode * -1521134295 + VerticalHeight.GetHashCode();
            hashCode = hashCode * -1521134295 + DistanceToBalloons.GetHashCode();
            hashCode = hashCode * -1521134295 + UseFlatWall.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<Vector2Int>.Default.GetHashCode(BallonsMatrix);
            hashCode = hashCode * -1521134295 + BalloonSize.GetHashCode();
            return hashCode;
        }
    }
}
