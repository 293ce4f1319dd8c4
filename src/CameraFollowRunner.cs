/*
 * Keeps a camera locked to a target's x/y movement while easing its depth toward a zoom level that
 * the target's MonsterRunner asks for. Start records the target's position and the camera's
 * starting z, then jumps the camera to InitialZoom times that depth. Each LateUpdate shifts the
 * camera by however far the target moved since the last frame and adds a depth step from
 * CalculateZDiff. StopFollowing freezes the camera where it is.
 */
using UnityEngine;

public class CameraFollowRunner : MonoBehaviour 
{
	//UI Configuration
	public GameObject Target;
	public float InitialZoom = 2.0f;
	public float MaxZoomSpeed = 0.1f;

	//Resources
	private MonsterRunner runner;

	//Variables
	private float targetLastPositionX;
	private float targetLastPositionY;
	private bool follow;
	private float originalPositionZ;

	/// <summary>
	/// Stop the camera from following the target
	/// </summary>
	public void StopFollowing() {
		follow = false;
	}

    /// <summary>
    /// Returns this frame's z step toward the wanted depth, which is a zoom factor times the
    /// starting z. It uses ZoomOverrideValue and ZoomOverrideSpeed when the runner sets
    /// ZoomOverride, else ZoomCurrent and MaxZoomSpeed. The step is capped at speed times
    /// Time.timeScale, so it is 0 while paused. For example, with starting z -10, factor 2 and the
    /// camera at -18, diff is -2 and MaxZoomSpeed 0.1 gives a step of -0.1. Returns 0 when there is
    /// no runner.
    /// </summary>
    private float CalculateZDiff()
    {
        float zDiff = 0;
        if (runner != null)
        {
            if (runner.ZoomOverride)
            {
                float overrideZoomValue =  runner.ZoomOverrideValue * originalPositionZ;
                if(overrideZoomValue != camera.transform.position.z)
                {
                    float diff = overrideZoomValue - camera.transform.position.z;
                    if (diff < 0)
                    {
                        zDiff = Mathf.Max(diff, -runner.ZoomOverrideSpeed * Time.timeScale); 
                    }
                    else if(diff > 0)
                    {
                        zDiff = Mathf.Min(diff, runner.ZoomOverrideSpeed * Time.timeScale);
                    }
                }
            }
            else
            {
                float zoomValue =  runner.ZoomCurrent * originalPositionZ;
                if(zoomValue != camera.transform.position.z)
                {
                    float diff = zoomValue - camera.transform.position.z;
                    if (diff < 0)
                    {
                        zDiff = Mathf.Max(diff, -MaxZoomSpeed * Time.timeScale);
                    }
                    else if (diff > 0)
                    {
                        zDiff = Mathf.Min(diff, MaxZoomSpeed * Time.timeScale);
                    }
                }
            }
        }
        return zDiff;
    }

	/// <summary>
	/// moves the camera the difference the target moved since last frame
	/// </summary>
	private void LateUpdate() 
    {
		if (Target != null && follow) 
		{
			float diffX = Target.transform.position.x - targetLastPositionX;
			float diffY = Target.transform.position.y - targetLastPositionY;
			targetLastPositionX = Target.transform.position.x;
			targetLastPositionY = Target.transform.position.y;

            float zDiff = CalculateZDiff(); 
			
			camera.transform.Translate(new Vector3(diffX, diffY, zDiff));
		}
	}

	/// <summary>
	/// Initialize fields
	/// </summary>
	private void Start() 
	{
		// Start reads Target with no null check, so Target must be assigned before the scene
		// starts.
		targetLastPositionX = Target.transform.position.x;
		targetLastPositionY = Target.transform.position.y;
		originalPositionZ = camera.transform.position.z;
		follow = true;
		runner = Target.GetComponent<MonsterRunner>();
		
		float startingZoom = InitialZoom * originalPositionZ;
		float zAdjust = startingZoom - camera.transform.position.z;
		camera.transform.Translate(new Vector3(0, 0,zAdjust));
	}
}
