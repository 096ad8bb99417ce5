/*
 * Turns an on-screen touch steering wheel into steering for a car with four WheelColliders. Each
 * Update first applies the wheel angle left by the previous frame to both front colliders and
 * sends a clamped "Steering" message to this GameObject. It then spins the wheel meshes from
 * collider rpm and processes touches. A touch that begins inside the wheel captures its finger,
 * and that finger's change of angle turns the wheel. On release the wheel springs back toward
 * zero. OnGUI draws the wheel texture rotated by the same angle.
 */
using UnityEngine;

public class Control : MonoBehaviour 
{

public float ReverseTopSpeed = -30.0f;
public float TopSpeed = 80;
public float SteerMaxAngle = 500.0f;
public WheelCollider FL;
public WheelCollider FR;
public WheelCollider RL;
public WheelCollider RR;
public float CurrentSpeed;
public Transform FL_Transform;
public Transform FR_Transform;
public Transform RL_Transform;
public Transform RR_Transform;
public float steerAngle;
public GUITexture AccTexture;
public GUITexture BrakeTexture;
public bool Reverse;

	public Texture2D steeringWheelTexture ;
	private float SteerWheelAngle = 0;
	public bool WheelTouched = false;
	public float SteerWheelSize = 256;
	public Vector2 steeringWheelPivotPos = Vector2.zero;
	private int touchId= -1;
	private Rect SteerWheelRect;
	private Vector2 SteerWheelCenter;
	public float WheelBackSpeed = 200.0f;
	private float SteerWheelTempAngle = 0;
	private Vector2 touchPos;
	
	void Start () 
	{
		// Sets the center of mass to 0.5 units above the body's local origin, replacing the one
		// Unity derives from the colliders.
		rigidbody.centerOfMass = new Vector3(0.0f, 0.5f, 0.0f);
		WheelTouched = false;
		// The rect is in GUI coordinates, with the origin at top-left. With the default size of
		// 256, x is 26 and the wheel's bottom sits 40 pixels above the screen's bottom edge.
		SteerWheelRect       = new Rect( SteerWheelSize - 230, Screen.height - SteerWheelSize - 40,
                                        SteerWheelSize, SteerWheelSize );
                                        
        // The center is converted to touch coordinates, with the origin at bottom-left. On a
        // 720-high screen with size 256, rect.y is 424, so the center is (154, 720-424-128 = 168).
        SteerWheelCenter     = new Vector2( SteerWheelRect.x + SteerWheelRect.width * 0.5f,
                                           Screen.height - SteerWheelRect.y - SteerWheelRect.height * 0.5f );
                                           
        SteerWheelAngle = 0;
	
	}
	
	
	void Update () 
	{
		// Divides the wheel's rotation in degrees down to a collider steer angle. The 500 limit
		// gives about 1.43 degrees.
		steerAngle = SteerWheelAngle/350;
		FL.steerAngle = steerAngle;
		
		FR.steerAngle = FL.steerAngle;
		
		float steering = Mathf.Clamp(steerAngle, -1.0f, 1.0f);
		gameObject.SendMessage("Steering", steering);
		
		// rpm/60 gives revolutions per second, and ×360×deltaTime turns that into degrees this
		// frame. For example, 120 rpm at 0.02 s gives 14.4 degrees.
		FR_Transform.Rotate((FR.rpm/60)*360*Time.deltaTime,0,0);
		FL_Transform.Rotate((FL.rpm/60)*360*Time.deltaTime,0,0);
		
		RL_Transform.Rotate((RL.rpm/60)*360*Time.deltaTime,0,0);
		RR_Transform.Rotate((RR.rpm/60)*360*Time.deltaTime,0,0);
		
		// Sets the front meshes' local yaw from the steer angle and zeroes roll, while keeping the
		// x spin added above.
		FR_Transform.localEulerAngles =new Vector3(FR_Transform.localEulerAngles.x, (steerAngle - FR_Transform.localEulerAngles.z) ,0.0f);
		FL_Transform.localEulerAngles =new Vector3(FL_Transform.localEulerAngles.x, (steerAngle - FL_Transform.localEulerAngles.z) , 0.0f);

        if (WheelTouched)
        {
            foreach (Touch touch in Input.touches)
            {
                // Only the finger that took hold of the wheel moves or releases it.
                if (touch.fingerId != touchId)
                {
                    continue;
                }

                if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary)
                {
                    touchPos = touch.position;
                }

                // Releasing ends the capture, but the angle update below still runs once more this
                // frame with the last recorded position.
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                   WheelTouched = false;
                }
            }

            // Vector2.Angle is unsigned, from 0 to 180, so the side of the center decides the sign
            // below. A finger moving from straight up (0) to the right (90) adds 90 degrees.
            float touchAngle = Vector2.Angle(Vector2.up, (touchPos - SteerWheelCenter));

            // Inside 20 pixels of the center no rotation is applied, but SteerWheelTempAngle is
            // still updated.
            if (Vector2.Distance(touchPos, SteerWheelCenter) > 20.0f)
            {
                
                if (touchPos.x > SteerWheelCenter.x)
                {
                    SteerWheelAngle += touchAngle - SteerWheelTempAngle;
                }
                else
                {
                    SteerWheelAngle -= touchAngle - SteerWheelTempAngle;
                }
            }
            
            // Clamps the wheel to ±SteerMaxAngle. The default of 500 is more than one full turn.
            if (SteerWheelAngle > SteerMaxAngle)
            {
                SteerWheelAngle = SteerMaxAngle ;
            }
            else if (SteerWheelAngle < -SteerMaxAngle)
            {
                SteerWheelAngle = -SteerMaxAngle;
            }

            // Stores the baseline so the next frame applies only the new change in angle.
            SteerWheelTempAngle = touchAngle;
        }

        else
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    // The rect is in GUI coordinates, so the touch's y is flipped before the test.
                    if (SteerWheelRect.Contains(new Vector2(touch.position.x,(Screen.height - touch.position.y))))
                    {
                        WheelTouched = true;
                        // Taking the baseline at capture keeps the first move from jumping the
                        // wheel.
                        SteerWheelTempAngle = Vector2.Angle(Vector2.up, (touch.position - SteerWheelCenter));
                        touchId = touch.fingerId;
                    }
                }
            }

            if (!Mathf.Approximately(0.0f, SteerWheelAngle))
            {
                // The wheel returns at WheelBackSpeed degrees per second, for example 200 × 0.02 s
                // = 4 degrees per frame. A smaller remainder snaps straight to 0 so the wheel does
                // not overshoot.
                float deltaAngle = WheelBackSpeed * Time.deltaTime;
                if (Mathf.Abs(deltaAngle) > Mathf.Abs(SteerWheelAngle))
                {
                    SteerWheelAngle = 0;
                }
                else
                {
                    if (SteerWheelAngle > 0)
                    {
                        SteerWheelAngle -= deltaAngle;
                    }
                    else
                    {
                        SteerWheelAngle += deltaAngle;
                    }
                }
            }
        }
	}
	
	void OnGUI()
    {
        //Steering Wheel GUI
        Matrix4x4 oldMat   = GUI.matrix;
        // Rotates GUI.matrix around the rect center plus steeringWheelPivotPos. The matrix is
        // restored after drawing so later GUI is not rotated.
        GUIUtility.RotateAroundPivot(SteerWheelAngle, SteerWheelRect.center + steeringWheelPivotPos);
        GUI.DrawTexture(SteerWheelRect, steeringWheelTexture);
        GUI.matrix = oldMat;
        
        // End Steering
    }
}
