/*
 * Measures frames per second in unscaled real time, averaging frame counts over windows of at
 * least half a second.
 */
using UnityEngine;

public class FPSManager : SingleObject<FPSManager>
{
    private const float INTERVAL = 0.5f;
    private float oldTime;
    private int frame;
    private float frameRate;

    public float FrameRate
    {
        get { return frameRate; }
    }

    void Awake()
    { 
    }

	// Use this for initialization
	void Start ()
    {
        oldTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () 
    {
        frame++;
        float dt = Time.realtimeSinceStartup - oldTime;
        if (dt >= INTERVAL)
        {
            // For example, 30 frames over 0.52 seconds gives about 57.7.
            frameRate = frame / dt;
            oldTime = Time.realtimeSinceStartup;
            frame = 0;
        }
	}
}
