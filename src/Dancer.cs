/*
 * Drives one dancer. Presses on two alternating keys raise stamina, and the GameManager heartbeat
 * lowers it. Crossing 100 switches to the dance animation and reports this dancer as hyped, which
 * slides it toward the centre. The GameManager must call setGameManager, setType, setPositions and
 * setListenKeys right after spawning, because Update reads gm, currentAnim and the key texts.
 * Falling below 0 ends the game through gm.GameOver.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dancer : MonoBehaviour {
	
	public SpriteRenderer mySprite;
	public Data.DancerType myType;
	private State currentState;
	private Sprite[] idleFrames;
	private Sprite[] danceFrames;
	private Sprite winFrame;
	private Sprite loseFrame;
	public Sprite[] currentAnim; 
	public Sprite[] bearIdle;
	public Sprite[] hawkIdle;
	public Sprite[] wolfIdle;
	public Sprite[] bearDance;
	public Sprite[] hawkDance;
	public Sprite[] wolfDance;
	public Sprite bearWin;
	public Sprite hawkWin;
	public Sprite wolfWin;
	public Sprite bearLose;
	public Sprite hawkLose;
	public Sprite wolfLose;
	private GameManager gm;
	public Color redColor;
	public Color greenColor;
	public Color blueColor;
	public GameObject staminaBar;
	public GameObject charSprite;
	public int dancerId;
	private int currFrame = 1;
	private int currDirAnim = 1;
	private int index = 0;
	public Text[] keysText = new Text[2];
	public bool isListeningKeys = false;
	private float maxHealth = 100;
	private float currHealth = 90;
	public Vector3 defPos;
	public Vector3 centerPos;
	public float deltaHealth = 3;
	public float deltaMinusHealth = 3;
	private float multiHealth = 1;
	private float timer = 0;
	private float animTime;
	public char[] listeningKeys = new char[2];
	private bool isFirstKeyPressed = true;
	private float minTime = 0.2f;
	private float maxTime = 1f;
	private float animRithm = 0.1f; 
	private float timerTC = 0f;
	private float timerTD = 0f;
	private float maxTimeToCenter = 0.3f; 

	// Use this for initialization
	void Start () {
		keysText[0].color = redColor;
		keysText[1].color = redColor;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		animTime += Time.deltaTime;

		if(timerTC > 0){
			timerTC -= Time.deltaTime;
			if(timerTC < 0){
				timerTC = 0;
			}
			// Linear blend while timerTC counts down from maxTimeToCenter: with 0.3 left the
			// dancer sits at defPos, and with 0.15 left it sits halfway to centerPos.
			transform.position = defPos*(timerTC)/maxTimeToCenter + centerPos*(maxTimeToCenter-timerTC)/maxTimeToCenter;

		}

		if(timerTD > 0){
			timerTD -= Time.deltaTime;
			if(timerTD < 0){
				timerTD = 0;
			}
			transform.position = centerPos*(timerTD)/maxTimeToCenter + defPos*(maxTimeToCenter-timerTD)/maxTimeToCenter;
		}

		// Health of exactly 100 matches neither branch, so the state stays as it is; every switch
		// into dance calls setHypedDancer again.
		if(currHealth > maxHealth && currentState != State.dance){
			currFrame = 1;

			currentAnim = danceFrames;
			currentState = State.dance;	
			gm.setHypedDancer(this);
		} else if(currHealth < maxHealth && currentState != State.idle){
			currFrame = 0;

			currentAnim = idleFrames;
			currentState = State.idle;		
		}

		if(animTime > animRithm){


			// Ping-pong playback flips direction at either end, and the clamps keep the index
			// valid. For the one-frame arrays from End, Length-1 is 0, so the index stays at 0.
			if(currFrame == 0 || currFrame == currentAnim.Length-1){				
				currDirAnim *= -1;
			}
			currFrame += currDirAnim;
			if(currFrame < 0){
				currFrame = 0;
			}
			if(currFrame >= currentAnim.Length){
				currFrame = currentAnim.Length -1;
			}
			mySprite.sprite = currentAnim[currFrame];
			animTime = 0;
		}
		

		// The current key text turns green once a press would count (after 0.2 s) and blue after 1
		// s, when it is too late.
		if(timer > minTime){
			keysText[index].color = greenColor;
		}

		if(timer > maxTime){
			keysText[index].color = blueColor;
		}

		if(isListeningKeys){			
			// Only the expected key of the pair counts, and pressing it advances index, so the two
			// keys must be struck alternately.
			if(Input.GetKeyDown(listeningKeys[index]+"")){
				keysText[index].color = redColor;
				isFirstKeyPressed = true;
				index++;
				index %= 2;
				// A press inside the window adds deltaHealth times the current multiplier, then
				// raises the multiplier by 10% up to 3. With deltaHealth 3, good presses give +3,
				// then +3.3, then +3.63.
				if(timer > minTime && timer < maxTime){
					Debug.Log("Yes");
					increaseHealth();
					multiHealth *= 1.1f;
					if(multiHealth > 3){
						multiHealth = 3;
					}
				}
				timer = 0;
				keysText[index].color = redColor;
			} else if(timer > maxTime){
				// On each frame once the window has passed without the expected press the
				// multiplier shrinks by 1%, never below 1.
				multiHealth /= 1.01f;
				if(multiHealth < 1){
					multiHealth = 1;
				}
			}
		}


	}

	/// <summary>
	/// The bar scale is clamped to 0..1 while health itself may run above 100 or below 0; only a
	/// value below 0 triggers GameOver.
	/// </summary>
	private void decreaseHealth(){
		currHealth -= deltaMinusHealth;
		float healthPerc = currHealth / maxHealth;
		staminaBar.transform.localScale = new Vector3(Mathf.Clamp(healthPerc,0,1), staminaBar.transform.localScale.y, staminaBar.transform.localScale.z);
		if(currHealth < 0){
			gm.GameOver();
		}
	}

	private void increaseHealth(){
		currHealth += deltaHealth*multiHealth;
		float healthPerc = currHealth / maxHealth;
		staminaBar.transform.localScale = new Vector3(Mathf.Clamp(healthPerc,0,1), staminaBar.transform.localScale.y, staminaBar.transform.localScale.z);
	}

	/// <summary>
	/// Called by the GameManager heartbeat coroutine once per interval.
	/// </summary>
	public void heartBeat(){		
		decreaseHealth();
	}

	public void setListenKeys(char key1, char key2){
		listeningKeys[0] = key1;
		listeningKeys[1] = key2;
		keysText[0].text = (key1+"").ToUpper();
		keysText[1].text = (key2+"").ToUpper();
	}

	public void setGameManager(GameManager newGM){
		gm = newGM;
	}

	public void setType(Data.DancerType newType){
		myType = newType;

		if(myType == Data.DancerType.Bear){
			setAnimations(bearIdle,bearDance,bearWin,bearLose);
		}
		if(myType == Data.DancerType.Hawk){
			setAnimations(hawkIdle,hawkDance,hawkWin,hawkLose);
		}
		if(myType == Data.DancerType.Wolf){
			setAnimations(wolfIdle,wolfDance,wolfWin,wolfLose);
		}

		currentAnim = idleFrames;
	}

	private void setAnimations(Sprite[] idles, Sprite[] dances, Sprite Win, Sprite Lose){
		idleFrames = idles;
		danceFrames = dances;
		winFrame = Win;
		loseFrame = Lose;
	}
	
	/// <summary>
	/// Sets stamina directly: the GameManager uses 90 to start a dancer below the dance threshold
	/// and 70 to demote the previous hyped dancer.
	/// </summary>
	public void setHype(int newHealth){
		currHealth = newHealth;
	}

	public void setPositions(Vector3 newDefPos, Vector3 newCenterPos){
		defPos = newDefPos;
		centerPos = newCenterPos;
	}

	/// <summary>
	/// Starts from wherever the opposite move stopped. If 0.1 s of the return remained, the dancer
	/// was two-thirds of the way home; the new timerTC of 0.2 gives that same point, so there is no
	/// jump.
	/// </summary>
	public void SetGoToCenter(){
		timerTC = maxTimeToCenter-timerTD;
		timerTD = 0;

	}

	public void SetGoToDefault(){
		timerTD = maxTimeToCenter-timerTC;
		timerTC = 0;

	}

	/// <summary>
	/// Replaces the animation with a single pose; a later state change in Update would assign
	/// currentAnim again.
	/// </summary>
	public void End(bool win){
		if(win){
			currentAnim = new Sprite[]{winFrame};
		} else {
			currentAnim = new Sprite[]{loseFrame};
		}
	}

	private enum State{idle,dance,win,lose}

}
