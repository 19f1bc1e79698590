/*
 * Drives the in-level HUD. Each frame it copies time, score and money from LevelManager into text
 * fields. It shows a floating score popup that follows a world position while its animators play,
 * tracks a combo multiplier, and opens the result panel when the level ends. The control mode is
 * kept in sync between the buttons panel, two toggles and MyData, because either toggle and the
 * saved value all route through one setter.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public enum ControllType { Buttons, Touch }

public class GamePlayUI : SingletonType<GamePlayUI>
{
	ControllType m_controllType;
	public ControllType controllType {
		get {
			return m_controllType;
		}
		set {
			// Setting isOn on both toggles re-enters this setter through their listeners. A Toggle
			// only fires onValueChanged when isOn actually changes, so this re-entry settles after
			// one round.
			buttonsPanel.SetActive (value == ControllType.Buttons);

			m_controllType = value;
			MyData.controllType = value;

			touchToggle.isOn = (value == ControllType.Touch);
			buttonsToggle.isOn = (value == ControllType.Buttons);
		}
	}

	[Header ("Screen Scores")]
	public Text timeText;
	public Text scoreText;
	public Text moneyText;
	public Text comboText;

	[Header ("New Score Animaton")]
	public RectTransform killedScores;
	public Text newScore;
	public Text newMoney;

	[Header ("Result Panel")]
	public UiPanel resultPanel;
	public Text resultDestroyed;
	public Text resultScore;
	public Text resultMoney;

	[Header ("Other")]
	public GameObject buttonsPanel;
	public Toggle touchToggle;
	public Toggle buttonsToggle;

	UiPanelAnimator[] newScoreAnims;
	RectTransform CanvasRect;


	int mCombo = 1;

	public int Combo {
		get {
			return mCombo;
		}
		set {
			// The value is clamped to 1..5, so setting 7 stores 5 and setting 0 stores 1. The open
			// animation plays only on a rise above 1: going from 2 to 3 animates, but 3 to 2 does
			// not. The label is hidden at 1.
			int newValue = Mathf.Clamp (value, 1, 5);

			if (newValue > 1 && newValue > mCombo) {
				comboAnimator.PlayOpen ();
			}

			mCombo = newValue;
			comboText.text = "COMBO " + mCombo + " X";
			comboText.gameObject.SetActive (mCombo > 1);
		}
	}

	UiPanelAnimator comboAnimator;

	void Awake ()
	{
		CanvasRect = GetComponent<RectTransform> ();
		newScoreAnims = killedScores.transform.GetComponentsInChildren<UiPanelAnimator> ();
		comboAnimator = comboText.GetComponent<UiPanelAnimator> ();
		Combo = 1;
		// Each toggle maps its state to one mode, so unticking Touch selects Buttons and the
		// reverse.
		touchToggle.onValueChanged.AddListener ((a) => {
			controllType = a ? ControllType.Touch : ControllType.Buttons;
		});
		buttonsToggle.onValueChanged.AddListener ((a) => {
			controllType = a ? ControllType.Buttons : ControllType.Touch;
		});
		// The saved mode is applied after the listeners exist, so both toggles and the panel
		// reflect it.
		controllType = MyData.controllType;
	}

	void Update ()
	{
		timeText.text = " Time : " + UtilityMethods.ToInt (LevelManager.Instance.levelTime);

		scoreText.text = " Score : " + LevelManager.Instance.levelScore;
		moneyText.text = " Money : " + LevelManager.Instance.levelMoney;
	}

	public void SetPause (bool val)
	{
		// A timeScale of 0 also stops Time.deltaTime-based countdowns such as the level timer.
		Time.timeScale = val ? 0 : 1;
	}

	bool isAnyAnimationPlaying {
		get {
			bool retval = false;

			for (int i = 0; i < newScoreAnims.Length; i++) {
				if (newScoreAnims [i].isPlaying) {
					retval = true;
				}
			}

			return retval;
		}
	}

	public void ShowNewScore (Vector3 deadPos, int score, int money)
	{
		newScore.text = score > 0 ? "+ " + score : "";
		newMoney.text = money > 0 ? "+ " + money + " $" : "";


		// A new kill restarts the popup, and the running coroutine is stopped so that two loops
		// never move killedScores at once.
		if (showNewScore != null)
			StopCoroutine (showNewScore);

		showNewScore = ShowScore (deadPos);
		StartCoroutine (showNewScore);
	}

	IEnumerator showNewScore;

	IEnumerator ShowScore (Vector3 deadPos)
	{
		for (int i = 0; i < newScoreAnims.Length; i++) {
			newScoreAnims [i].PlayOpen ();
		}
		

		// Each frame converts deadPos to viewport coordinates (0..1) and subtracts half the canvas
		// size to get an offset from the canvas centre. For example, viewport (0.5, 0.5) on a
		// 1920x1080 canvas gives (0, 0). The loop ends once no popup animator reports playing.
		while (isAnyAnimationPlaying) {
			Vector2 ViewPos = Camera.main.WorldToViewportPoint (deadPos);
			Vector2 WorldObject_ScreenPosition = new Vector2 (
				                                     ((ViewPos.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f)),
				                                     ((ViewPos.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f)));

			killedScores.anchoredPosition = WorldObject_ScreenPosition;

			yield return null;
		}
	}

	public void ShowResult ()
	{
		// The totals are read from LevelManager at call time, after UpdateLevel has finished the
		// level.
		resultDestroyed.text = UtilityMethods.Int2StringSorted (LevelManager.Instance.levelCarsDestroyed);
		resultScore.text = UtilityMethods.Int2StringSorted (LevelManager.Instance.levelScore);
		resultMoney.text = UtilityMethods.Int2StringSorted (LevelManager.Instance.levelMoney) + " $";

		PanelManager.Inst.OpenPanel (resultPanel, false);
	}
}
