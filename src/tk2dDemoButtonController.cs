using UnityEngine;

/// <summary>
/// A very simple controller for the buttons that spin the plane in the reload scenes.
/// </summary>
[AddComponentMenu("2D Toolkit/Demo/tk2dDemoButtonController")]
public class tk2dDemoButtonController : MonoBehaviour 
{
		// my spin speed (in values for rotate scale
		private float spinSpeed = 0;
		
		// rotates the transform.
		void Update ()
		{
			// just call Rotae with my spin speed and the elapsed time.
			transform.Rotate( Vector3.up, spinSpeed * Time.deltaTime );
		}
		
		void SpinLeft()
		{
			// Rotate takes degrees, so this is 4 degrees per second; a full turn takes 90 seconds.
			spinSpeed = 4;
		}
		
		void SpinRight()
		{
			// Same rate, opposite direction.
			spinSpeed = -4;
		}
		
		void StopSpinning()
		{
			spinSpeed = 0;
		}
}
