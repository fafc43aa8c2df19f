using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Jitters and tilts its own transform around its rest position, so it moves the camera only when
/// placed on a child of the followed transform.
/// </summary>
public class CameraShake : MonoBehaviour 
{	
	// Transform of the camera to shake.
	private Transform camTransform;
	
	// How long the object should shake for.
	private float shakeDuration = 0f;
	
	// Amplitude of the shake. A larger value shakes the camera harder.
	private float shakeAmount = 0.7f;
	public float maxShakeAmount = 0.7f;

	Vector3 localPosition;
	private	void Awake()
	{
		camTransform = GetComponent(typeof(Transform)) as Transform;		
	}

	void OnEnable()
	{
		// Rest position is captured each time the component is enabled and restored when the shake
		// ends.
		localPosition = camTransform.localPosition;
	}

	private	void Update()
	{	
		// Shaking freezes while the game is paused.
		if (Time.timeScale == 0)
			return;
		
		if (shakeDuration > 0)
		{
			camTransform.localPosition = localPosition + Random.insideUnitSphere * shakeAmount;

			Vector3 newAngle = Vector3.zero;
			newAngle.z = Random.value * shakeAmount;
			camTransform.localEulerAngles = newAngle;

			shakeDuration -= Time.deltaTime;
			// Amplitude drops 2 per second, so 0.7 would reach zero after 0.35 s.
			shakeAmount -= Time.deltaTime * 2f;
		}
		else
		{
			shakeDuration = 0f;
			camTransform.localPosition = localPosition;
			camTransform.localEulerAngles = Vector3.zero;
		}
	}
  	
    public void Shake() {    	
    	shakeAmount = maxShakeAmount;
    	shakeDuration = 0.3f;
    }

    public void ShakeShort() {    	 
    	shakeAmount = maxShakeAmount/2;
    	shakeDuration = 0.15f;
    }
}
