/*
 * PlayOpen shows the object, which then counts as playing for duration seconds of level time.
 */
using UnityEngine;

public class UiPanelAnimator : MonoBehaviour
{
	public float duration = 1;
	float mEndTime;

	public bool isPlaying {
		get {
			return Time.timeSinceLevelLoad < mEndTime;
		}
	}

	public void PlayOpen ()
	{
		gameObject.SetActive (true);
		mEndTime = Time.timeSinceLevelLoad + duration;
	}
}
