using UnityEngine;

/// <summary>
/// this is a really simple clas. It allows the reloading of the current sceen by assigning it to a button.
/// </summary>

[AddComponentMenu("2D Toolkit/Demo/tk2dDemoReloadController")]
public class tk2dDemoReloadController : MonoBehaviour 
{
	// just reload the scene. See the header for details.
	void Reload()
	{
		// Reloads the active scene by its build index, restarting it.
		Application.LoadLevel( Application.loadedLevel );
	}
}
