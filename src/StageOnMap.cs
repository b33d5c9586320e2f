/*
 * Shows one stage marker on the map and opens its ritual on click. Start hides markers past stage
 * 0 unless Data.firstMap is set, turns on the shared music, and shows the villager's current form
 * and opening wish. It ticks the marker when the current form matches the goal. OnMouseDown stores
 * that stage's goal, wish and client sex in Data, then loads the ritual scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StageOnMap : MonoBehaviour
{
	public SpriteRenderer check;
	public Sprite good;
	public int StageNum;
	public Villager villager;
	/// <summary>
	/// Static, so the named lookup for the music object is shared by every marker and done only
	/// while it is unset.
	/// </summary>
	static PersistMusic pAudio;
	public TextMesh wishText;

	void Start()
	{
		if (!Data.firstMap && StageNum > 0) {
			gameObject.SetActive (false);
		}
		if (pAudio == null) {
			GameObject g = GameObject.Find ("AudioSource");
			if (g != null) {
				pAudio = g.GetComponent<PersistMusic> ();
				pAudio.SetEnabled (true);
			} else
				Debug.Log ("1");
		} else {
			pAudio.SetEnabled (true);
		}

		if (villager != null) {
			villager.setSex (Data.AllTransformations [StageNum].male);
			// Passing true swaps the sprite at once instead of playing the puff animation.
			villager.transformInto (Data.TCurrent [StageNum], true);
		}

		if (wishText != null) {
			wishText.text = Data.TGoalInitWishes [StageNum];
		}

		if (Data.TGoals [StageNum] == Data.TCurrent [StageNum]) {
			check.sprite = good;
		}
	}


	void Update()
	{
			

	}

	public void OnMouseDown()
	{
		Data.currentTransfGoal = Data.TGoals [StageNum];
		Data.currentWish = Data.TGoalInitWishes [StageNum];
		Data.currentMaleClient = Data.AllTransformations [StageNum].male;
		Data.currentStageIndex = StageNum;
		SceneManager.LoadScene (Data.RITUALNAME);
		Debug.Log ("Click!!!!");
	}
}
