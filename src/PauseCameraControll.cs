/*
 * When the player enters this trigger, horizontal camera following stops, any linked mini boss
 * activates, and the trigger disables itself.
 */
using UnityEngine;
using DG.Tweening;
public class PauseCameraControll : MonoBehaviour
{
	public EMiniBossController EMiniBossController;
    void OnTriggerEnter2D(Collider2D other){
		if (other.CompareTag (TagAndPrefaps.PlayerTag)) {
			GameData.Instance.ProCamera2D.FollowHorizontal = false;
			if (this.EMiniBossController != null) {
				this.EMiniBossController.Active = true;
			}
			gameObject.SetActive (false);
		}
	}
	void OnDisable(){
		// Stops any DOTween tweens still running on this transform once the object is disabled.
		this.transform.DOKill ();
	}

}
