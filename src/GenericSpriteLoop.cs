/*
 * Steps through myAnimSprites every rithm seconds, drawing on the SpriteRenderer or, when none
 * exists, on a UI Image. The GameManager swaps the array and resets currFrame at runtime. With
 * onceAndDestroy set, the object is destroyed as currFrame reaches the last index, before that
 * frame is drawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericSpriteLoop : MonoBehaviour {


	public bool pinpon;
	public bool onceAndDestroy;
	public Sprite[] myAnimSprites;



	private SpriteRenderer mySpriteRenderer;
	private Image myImage;

	private float timer;
	public int currFrame;
	public float rithm = 0.1f;
	private int dir = 1;

	// Use this for initialization
	void Start () {
		mySpriteRenderer = GetComponent<SpriteRenderer>();
		myImage = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if(timer >= rithm){
			currFrame += dir;
			if(onceAndDestroy && currFrame == myAnimSprites.Length-1)
				Destroy(gameObject);
			if(pinpon && currFrame == myAnimSprites.Length-1){					
				dir--;
			}

			// The modulo wraps past the end: with 4 sprites, a frame value of 4 becomes 0.
			currFrame %= myAnimSprites.Length;
			if(currFrame < 0){ 					
				dir = 1;
				currFrame = 0;
			}			
			if(mySpriteRenderer == null){
				myImage.sprite = myAnimSprites[currFrame];
			}else {
				mySpriteRenderer.sprite = myAnimSprites[currFrame];
			}
			timer = 0;
		}
	}
}
