/*
 * Tracks the shown panel. OpenPanel may hide the previous one, then plays the new panel's
 * UiPanelAnimator, which must be on the panel's object.
 */
using UnityEngine;

public class PanelManager : MonoBehaviour
{
	public static PanelManager Inst;
	UiPanel mCurrent;

	void Awake ()
	{
		// Inst stays null until the first frame runs Awake.
		Inst = this;
	}

	public void OpenPanel (UiPanel panel, bool closeCurrent)
	{
		if (closeCurrent && mCurrent != null)
			mCurrent.gameObject.SetActive (false);

		panel.GetComponent<UiPanelAnimator> ().PlayOpen ();
		mCurrent = panel;
	}
}
