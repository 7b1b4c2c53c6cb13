using UnityEngine;
using DG.Tweening;

public class CameraScript : MonoBehaviour {

[SerializeField] private Vector3 m_IndentFromPlayer;
[SerializeField] private Vector3 m_CameraRotation;
private Transform m_Player;
private bool m_IsFollowPlayer;

// Use this for initialization
private void Start () {

m_Player = GameController.Instance.GetPlayer;
MoveCameraToStart();
}

private void MoveCameraToStart()
{
 Sequence camSeq = DOTween.Sequence(); 
		camSeq.Append(transform.DORotate(m_CameraRotation,1));
		camSeq.Join(transform.DOMove(CalculateIndentPosition(),1,false)).OnComplete(()=> 
		{ 
			m_IsFollowPlayer = true;
		});

}



// Update is called once per frame
private void Update () {
// Following waits for the intro tween's OnComplete, because setting the position each frame would
// override the running DOMove.
if(m_IsFollowPlayer == false) return;
 
	transform.position = CalculateIndentPosition();
}// Update

//Calculate camera position to folow player
private Vector3 CalculateIndentPosition()
{
	// Height stays fixed at the offset's y, so only x and z track the player and the camera
	// ignores jumps.
	return new Vector3(m_Player.position.x + m_IndentFromPlayer.x,m_IndentFromPlayer.y,m_Player.position.z + m_IndentFromPlayer.z);
} // CalculateIndentPosition

}//class CameraScript
