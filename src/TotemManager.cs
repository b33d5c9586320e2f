/*
 * Runs a three-act timed ritual in which each act lasts a third of Data.StageTime. During an act,
 * a slider in the current dancer type's colour fills and time is added to that type's total. At
 * each act boundary the type with the most time wins that act's totem head. The head is shown,
 * reported to GameManager and, in the first two acts, a random animal sound plays after 0.3 s.
 * Nothing runs until setCurrentDancerT has been called once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Collections;

public class TotemManager : MonoBehaviour
{
	public AudioSource totemSoundEmitter;
	public AudioClip[] wolfSound;
	public AudioClip[] hawkSound;
	public AudioClip[] bearSound;

	public GameObject[] Acts = new GameObject[3];
	private int currAct;
	public float timer;
	public Image[] totemHeads = new Image[3];
	public GameObject[] totemHeadsMagic = new GameObject[3];
	public Sprite HawkTot;
	public Sprite BearTot;
	public Sprite WolfTot;
	public GameManager gm;

	public GameObject sliderBluePrefBot;
	public GameObject sliderBluePrefMid;
	public GameObject sliderBluePrefTop;
	public GameObject sliderRedPrefBot, sliderRedPrefMid, sliderRedPrefTop;
	public GameObject sliderGreenPrefBot, sliderGreenPrefMid, sliderGreenPrefTop;

	Dictionary<Data.DancerType, GameObject[]> SliderDic;

	Data.DancerType currentDancerT;
	bool finished;
	Dictionary<Data.DancerType, float> actColorTime = new Dictionary<Data.DancerType, float>() {
		{ Data.DancerType.Bear, 0f },
		{ Data.DancerType.Wolf, 0f},
		{ Data.DancerType.Hawk, 0f}
	};


	Dictionary<Data.DancerType, Sprite> TotemHeadSpriteDic;

	Slider currentSlider;
	/// <summary>
	/// Update does nothing until setCurrentDancerT sets this and creates a slider.
	/// </summary>
	private bool running; // еще не запускали - не запускаем

	void StartMe()
	{
		TotemHeadSpriteDic = new Dictionary<Data.DancerType, Sprite>(){
			{ Data.DancerType.Bear,  BearTot},
			{ Data.DancerType.Wolf,  WolfTot},
			{ Data.DancerType.Hawk, HawkTot}
		};

		SliderDic = new Dictionary<Data.DancerType, GameObject[]>() {
			{ Data.DancerType.Bear, new GameObject[] {sliderRedPrefBot, sliderRedPrefMid, sliderRedPrefTop} },
			{ Data.DancerType.Wolf, new GameObject[] {sliderBluePrefBot, sliderBluePrefMid, sliderBluePrefTop} },
			{ Data.DancerType.Hawk, new GameObject[] {sliderGreenPrefBot, sliderGreenPrefMid, sliderGreenPrefTop} }
		};
	}


	void Update()
	{
		if (finished)
			return;
		if (!running || currentSlider == null)
			return;
		
		// The last act is scored 0.1 s before StageTime and then everything stops.
		if (timer >= Data.StageTime - 0.1f) {
			calculateCurrentTotemHead ();
			finished = true;
			return;
		}

		// Если первое колесо полностью повернулось
		timer += Time.deltaTime;
		if (currAct == 0 && timer > Data.StageTime / 3) {
			calculateCurrentTotemHead ();

			currAct++;
			setCurrentDancerT (currentDancerT, true); //здесь true чтобы скорость пересоздавалась
		}

		if (currAct == 1 && timer > Data.StageTime * 2 / 3) {
			calculateCurrentTotemHead ();

			currAct++;
			setCurrentDancerT (currentDancerT, true);
		}

		if (timer > Data.StageTime) {
			Debug.Log ("Win");
		}

		actColorTime [currentDancerT] += Time.deltaTime;
		// Worked example with StageTime 30: each act is 10 s, so a timer of 14 gives 4 / 10 = 0.4
		// and the slider restarts every act.
		currentSlider.value = timer % (Data.StageTime / 3) / (Data.StageTime / 3); 

	}

	public void setCurrentDancerT(Data.DancerType newDT, bool first)
	{
		// Rebuilds both dictionaries on every call from the current prefab and sprite fields.
		StartMe ();
		//first - first launch
		if (!running || first || currentDancerT != newDT) {
			

			// Prefab index follows the act (0 Bot, 1 Mid, 2 Top). A new slider is created on each
			// type change, and earlier ones stay in place.
			GameObject inst = Instantiate (SliderDic[newDT] [currAct]);
			inst.transform.SetParent (Acts [currAct].transform, false);
			currentSlider = inst.GetComponent<Slider> ();
			// As the first child, the new slider is drawn behind its siblings.
			currentSlider.transform.SetSiblingIndex (0); 

			currentDancerT = newDT;
			currentSlider.value = 0;
		}
		running = true;
	}

	private void calculateCurrentTotemHead()
	{
		// считываем
		float maxColTime = Mathf.Max (actColorTime [Data.DancerType.Bear], actColorTime [Data.DancerType.Hawk], actColorTime [Data.DancerType.Wolf]);
		foreach (Data.DancerType DT in Enum.GetValues(typeof(Data.DancerType))) {
			// Ties within 0.01 s all count as winners, and each later one in enum order overwrites
			// the sprite and clip and calls gm.setTotemHead again.
			if (maxColTime <= actColorTime [DT] + 0.01f) {
				totemHeads [currAct].sprite = TotemHeadSpriteDic [DT];
				// The act index is passed by value because Update increments currAct right after
				// this method returns.
				StartCoroutine (TotemAppear (currAct));
				totemHeadsMagic [currAct].SetActive (true);
				totemHeads [currAct].gameObject.SetActive (true);
				gm.setTotemHead (currAct, DT);

				// звук если тотем победил
				if (currAct < 2) {
					if (DT == Data.DancerType.Bear)
					{
						totemSoundEmitter.clip = bearSound [UnityEngine.Random.Range (0, bearSound.Length)];

					}

					if (DT == Data.DancerType.Hawk)
					{
						totemSoundEmitter.clip = hawkSound [UnityEngine.Random.Range (0, hawkSound.Length)];
					}

					if (DT == Data.DancerType.Wolf)
					{
						totemSoundEmitter.clip = wolfSound [UnityEngine.Random.Range (0, wolfSound.Length)];
					}
				} else {
					totemSoundEmitter.clip = null;
				}
			}

			// Every type's total is reset, winner or not, so the next act starts from zero.
			actColorTime [DT] = 0;
		}
	}

	private IEnumerator TotemAppear(int locCurrAct)
	{
		yield return new WaitForSeconds (0.3f);
		if (currAct < 3) {

			// Plays whichever clip calculateCurrentTotemHead left on the emitter.
			totemSoundEmitter.Play ();
		}
		totemHeads [locCurrAct].GetComponent<Image> ().enabled = true;
	}
}
