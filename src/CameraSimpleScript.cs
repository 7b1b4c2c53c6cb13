using UnityEngine;

#region HELP_TXT
//easy folow script
#endregion
public class CameraSimpleScript : MonoBehaviour {

/// <summary>
/// Must be assigned in the inspector, otherwise Update throws every frame.
/// </summary>
[SerializeField] private Transform m_FolowObjectCube;
[SerializeField] private Vector3 m_IndentFromPlayer;

// Update is called once per frame
private void Update () {
	transform.position = CalculateIndentPosition();
	}// Update

#region HELP_TXT
//solving problem of calculating the position (slide the cube strongly when it jumps from tower to tower, and not standing in the middle)
#endregion
private Vector3 CalculateIndentPosition()
{
 	// Unlike CameraScript, y also follows the cube, so the camera rises and falls with every jump.
 	return new Vector3
	 (m_FolowObjectCube.position.x + m_IndentFromPlayer.x,
	  m_FolowObjectCube.position.y + m_IndentFromPlayer.y,
	  m_FolowObjectCube.position.z + m_IndentFromPlayer.z);

} // CalculateIndentPosition

}//class CameraSimpleScript
