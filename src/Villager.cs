/*
 * Animates a villager drawn by a SpriteRenderer or, failing that, a UI Image. When idle, it steps
 * through myAnim every 0.3 s. transformInto either swaps the sprite at once when forced, or starts
 * the puff sequence. The puff steps through fartFrames every 0.1 s, and at frame 6 shows the
 * target sprite and plays a cry. setSex picks the male or female idle frames and which entry of
 * each transformation's sprite pair is used.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using UnityEngine.UI;


public class Villager : MonoBehaviour
{
	public AudioSource VillagerSound;
	public AudioSource PufSound;
	public AudioClip[] villagersCries;
	Data.TRANSFS myResult;
	public bool freeze;
	public Sprite[] myAnimMale;
	public Sprite[] myAnimFemale;
	public Sprite[] myAnim;
	public Sprite[] fartFrames;
	public Sprite myTransformSprite;
	public Sprite[] transformImagesMale;
	public Sprite[] transformImagesFemale;
	int sex = 0;



	int currTransAnim;
	float timeTrans;

	int transformFrame = 6;
	float transRithm = 0.1f;
	float animRithm = 0.3f;
	bool startTransform;

	Dictionary<Data.TRANSFS, Sprite[]> transfDict;

	SpriteRenderer mySprite;
	Image myImage;

	public SpriteRenderer magicFart;

	int currAnim;
	float timerAnim; 

	// Use this for initialization
	void Start () {
		// Maps each TRANSFS value except Normal, in enum order, to {male, female} sprites. Both
		// image arrays must follow that order and be at least that long.
		transfDict = new Dictionary<Data.TRANSFS,Sprite[]> ();
		List<Data.TRANSFS> transfs = new List<Data.TRANSFS> ();
		foreach (Data.TRANSFS transf in Enum.GetValues(typeof(Data.TRANSFS))) {
			transfs.Add (transf);
		}
		transfs.Remove (Data.TRANSFS.Normal) ;
        for (int i = 0; i < transfs.Count; i++)
        {
            transfDict.Add(transfs[i], new Sprite[] { transformImagesMale[i], transformImagesFemale[i] });
        }

        mySprite = GetComponent<SpriteRenderer> ();
		if (mySprite == null) {
			myImage = GetComponent<Image> ();
		}

		// Re-applies the stored sex, so a setSex call made before Start is kept.
		setSex (sex == 0);
	
	}
	

	void Update () {

		if (freeze) {
			return;
		}
			
		if (startTransform) {
			
			timeTrans += Time.deltaTime;

			if (timeTrans > transRithm) { 

				if (currTransAnim < fartFrames.Length) {

					magicFart.sprite = fartFrames[currTransAnim];
					currTransAnim++;
					timeTrans = 0;
				}

				// With transformFrame 6, the swap happens once six puff frames have been shown,
				// about 0.6 s in.
				if (currTransAnim == transformFrame) {
					
					if (mySprite != null)
						mySprite.sprite = myTransformSprite;
					else
						myImage.sprite = myTransformSprite;
					if (myResult > Data.TRANSFS.Normal)
						VillagerSound.PlayOneShot (villagersCries[(int)myResult - 1]);

				}
			}
		}
		else {
			timerAnim += Time.deltaTime;

			if (timerAnim > animRithm) { //ритм анимации
				currAnim ++;
				currAnim %= myAnim.Length;
				if (mySprite != null)
					mySprite.sprite = myAnim[currAnim];
				else
					myImage.sprite = myAnim[currAnim];

				timerAnim = 0;
			}
		}

	}

	public void transformInto(Data.TRANSFS tran)
	{
		transformInto (tran, false);
	}

	public void transformInto(Data.TRANSFS tran, bool force)
	{
		myResult = tran;


		// Forced Normal restores the look without animation. The renderer lookup is repeated here
		// because this can run before Start.
		if (force && tran == Data.TRANSFS.Normal) {
			if (mySprite == null) {
				
				mySprite = GetComponent<SpriteRenderer> ();
			}
			if (mySprite == null) {
				myImage = GetComponent<Image> ();
			}
			// Shows the last transformed sprite if there is one, otherwise the first idle frame.
			if (myTransformSprite == null) {
				
				if (mySprite != null) {
					mySprite.sprite = myAnim [0];
				} else {
					
					myImage.sprite = myAnim [0];
				}
			} else {
				if (mySprite != null) {
					mySprite.sprite = myTransformSprite;
				} else {
					myImage.sprite = myTransformSprite;
				}
			}
			return;
		} else if (force) {
			// transfDict only exists after Start, so it is built here if neither renderer has been
			// found yet.
			if (mySprite == null && myImage == null)
				Start ();
			if (mySprite != null)
				mySprite.sprite = transfDict [tran] [sex];
			else
				myImage.sprite = transfDict [tran] [sex];
			return;
		}


		if (tran == Data.TRANSFS.Normal) {
			// Unforced Normal reduces the idle loop to its first frame and makes that frame the
			// target sprite.
			myAnim = new Sprite[] {myAnim [0]};
			myTransformSprite = myAnim[0];

		} else {
			myTransformSprite = transfDict[tran][sex];
		}


		// Update plays the puff frames from now on, and the idle loop stops running.
		startTransform = true;
		PufSound.Play ();
		magicFart.gameObject.SetActive (true);
	}

	public void setSex(bool male)
	{
		if (male) {
			myAnim = myAnimMale;
			sex = 0;
		} else {
			myAnim = myAnimFemale;
			sex = 1;
		}
	}



}
