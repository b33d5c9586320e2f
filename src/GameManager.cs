/*
 * Runs one ritual scene. Awake pauses time, makes sure Data is set up, spawns the dancers and
 * starts the heartbeat that drains them. Update resumes time once the spell book is closed and
 * deals new keys every 9 s. Dancers report themselves through setHypedDancer, and the hyped type
 * is passed to the totem; setTotemHead receives the chosen heads. The third head, or a GameOver,
 * starts End and then End2, which reveal the result panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	private float changeAllRithm = 9f;
	private float timerChangeAll = 0f;
	public int numberOfDancers = 3;
	public Data.DancerType[] danType = new Data.DancerType[]{Data.DancerType.Bear,Data.DancerType.Hawk,Data.DancerType.Wolf};
	public Data.DancerType[] TotemHeads = new Data.DancerType[3];
	public int heartBeatDancersTime = 1;
	/// <summary>
	/// Pool of letter keys; takenKeys keeps the three dancers' pairs disjoint, using six keys at a
	/// time.
	/// </summary>
	private List<char> keys = new List<char>(){'q','w','e','r','t','y','u','i','o','p','a','s','d','f','h','j','k','l','z','x','c','v','b','n','m'};
	private List<char> takenKeys = new List<char>();
	private System.Random rnd = new System.Random();
	public AudioSource[] music = new AudioSource[4];
	public GameObject initialWish;

	public GameObject DancingShaman;
	public Sprite Good;
	public Sprite BadShaman;
	public Sprite[] ShamanWin;
	public Sprite[] ShamanLose;

	public Image Shaman;
	public Image Ticket;
	public Image finalVillager;
	public Text WishFinal;
	
	public Text SpellLearned;
	public Text ClientSatisfaction;
	public GameObject EndingPlane;
	public bool spellWasKnown;
	

	public TotemManager totem;
	public Villager villager;

	private Dancer hypedDancer;

	public Text wish3dText;
	public GameObject charPrefab;
	public GameObject[] invocatorsPlaces; 
	private GameObject[] dancers;
	
	private bool finished = false;




	public GameObject SpellBook;

	private void Awake(){
		GameObject mus = GameObject.Find("AudioSource");
		if(mus != null){
			mus.GetComponent<PersistMusic>().SetEnabled(false);
		}
		// One random track is enabled from the music array.
		music[Random.Range(0,music.Length)].enabled = true;
		// With timeScale 0, deltaTime-based timers and WaitForSeconds stand still, so dancers and
		// the heartbeat freeze until Update restores time.
		Time.timeScale = 0;
		EndingPlane.SetActive(false);
		// When the scene starts without a prior Data setup, the first stage's goal and wish are
		// used.
		if(!Data.initiated){
			Data.Init();
			Data.currentTransfGoal = Data.TGoals[0];
			Data.currentWish = Data.TGoalInitWishes[0];
		}
		wish3dText.text = Data.currentWish.Replace('\n',' ');
		WishFinal.text = Data.currentWish.Replace('\n',' ');
		Debug.Log(Data.currentTransfGoal);
		dancers = new GameObject[numberOfDancers];
		createDancers();

		StartCoroutine(heartBeatDancers());

		villager.setSex(Data.currentMaleClient);
	}

	private void Update(){
		if(!SpellBook.activeInHierarchy){
			Time.timeScale = 1;
		}

		timerChangeAll += Time.deltaTime;
		if(timerChangeAll > changeAllRithm){
			// Each dancer frees its own keys before drawing, so it may draw its old pair again but
			// never another dancer's current pair.
			foreach(GameObject go in dancers){
				removeDancerKeysFromTaken(go);			
				setDancerKeys(go);			
			}
			timerChangeAll = 0f;
		}
	}




	private void createDancers(){
		for(int i=0;i<dancers.Length;i++){
			dancers[i] = instantiateDancers(i);
			// invocatorsPlaces[0] is the shared centre and entries from 1 on are home spots, so
			// the array needs numberOfDancers+1 entries.
			dancers[i].GetComponent<Dancer>().setPositions(invocatorsPlaces[i+1].transform.position,invocatorsPlaces[0].transform.position);
			setDancerKeys(dancers[i]);		
			dancers[i].GetComponent<Dancer>().setGameManager(this);
			// Types cycle Bear, Hawk, Wolf by index.
			dancers[i].GetComponent<Dancer>().setType(danType[i%3]);
		}
		GameObject randomDancer = dancers[Random.Range(0,dancers.Length)];
		// 90 keeps the starting dancer below the dance threshold, yet it is still made hyped and
		// moved to the centre.
		randomDancer.GetComponent<Dancer>().setHype(90);
		setHypedDancer(randomDancer.GetComponent<Dancer>());
	}

	

	private void removeDancerKeysFromTaken(GameObject dancer){
		for(int j = 0;j<2;j++){
			takenKeys.Remove(dancer.GetComponent<Dancer>().listeningKeys[j]);
		}
	}

	private void setDancerKeys(GameObject dancer){
		List<char> availableKeysForThisDancer = new List<char>();
		foreach(char availableKey in keys){
			if(!takenKeys.Contains(availableKey)){
				availableKeysForThisDancer.Add(availableKey);
			}
		}
		// Next(n) returns 0..n-1; the second draw comes from the list without the first key, so
		// both keys always differ.
		int keyIndex	 = rnd.Next(availableKeysForThisDancer.Count);
		char myKey1 = availableKeysForThisDancer[keyIndex];
		availableKeysForThisDancer.Remove(myKey1);
		
		keyIndex	 = rnd.Next(availableKeysForThisDancer.Count);
		char myKey2 = availableKeysForThisDancer[keyIndex];
		
		takenKeys.Add(myKey1);
		takenKeys.Add(myKey2);
		
		dancer.GetComponent<Dancer>().setListenKeys(myKey1,myKey2);

	}

	private GameObject instantiateDancers(int index){
		return Instantiate(charPrefab,invocatorsPlaces[index+1].transform.position,invocatorsPlaces[index+1].transform.rotation);
	}

	public void lockListenKeys(int dancerId){

	}
	/// <summary>
	/// Runs for the life of the scene; WaitForSeconds uses scaled time, so no beats occur while
	/// time is paused.
	/// </summary>
	private IEnumerator heartBeatDancers(){
		while(true){			
			foreach(GameObject currDancer in dancers){
				if(currDancer != null){
					currDancer.GetComponent<Dancer>().heartBeat();		
				}
			}
			yield return new WaitForSeconds(heartBeatDancersTime);
		}
	}


	/// <summary>
	/// The finished flag makes repeated calls do nothing, because every dancer below 0 health calls
	/// this method.
	/// </summary>
	public void GameOver(){
		if(!finished){
			Time.timeScale = 0;
			finished = true;
			SpellLearned.text = "You didn't complete the ritual";
			ClientSatisfaction.text = "Your client is not happy!";
			Shaman.sprite = BadShaman;
			StartCoroutine(End(false));
			villager.transformInto(Data.TRANSFS.Normal);
			finalVillager.sprite = villager.myAnim[0];
			foreach(GameObject g in dancers){
				g.GetComponent<Dancer>().End(false);
			}

		}
	}

	/// <summary>
	/// The old hyped dancer drops to 70, below 100, so it idles and walks home. Movement happens
	/// only on a real change, but the totem is updated on every call.
	/// </summary>
	public void setHypedDancer(Dancer newHypedDancer){
		if(hypedDancer != null && hypedDancer != newHypedDancer){
			hypedDancer.setHype(70);
			hypedDancer.SetGoToDefault();
		}
		if(hypedDancer != newHypedDancer)
			newHypedDancer.SetGoToCenter();
		hypedDancer = newHypedDancer;
		totem.setCurrentDancerT(newHypedDancer.myType,false);
	}

	/// <summary>
	/// The last index triggers evaluation. Heads Bear, Wolf, Wolf give counts 1, 0, 2, which match
	/// the {1,0,2} recipe.
	/// </summary>
	public void setTotemHead(int index,Data.DancerType type){
		TotemHeads[index] = type;
		
		if(index == TotemHeads.Length-1){
			//Check if its the right one
			finished = true;
			int Bear = 0;
			int Hawk = 0;
			int Wolf = 0;
			// Adorable is kept only if no recipe matches.
			Data.TRANSFS result = Data.TRANSFS.Adorable;
			for(int i = 0; i < TotemHeads.Length; i++){
				if(TotemHeads[i] == Data.DancerType.Bear)
					Bear++;
				if(TotemHeads[i] == Data.DancerType.Hawk)
					Hawk++;
				if(TotemHeads[i] == Data.DancerType.Wolf)
					Wolf++;
			}

			foreach(Data.DanceTypeXTransform tran in Data.AllTransformations){
				if(tran.Check(Bear,Hawk,Wolf)){
					result = tran.transformation;
					// known is read before being set, so only the first performance counts as
					// learning.
					if(!tran.known){
						spellWasKnown = false;
						SpellLearned.text = "You have just learned a new ritual!";
					}	else {
						spellWasKnown = true;
						SpellLearned.text = "You didn't learn anything new :(";
					}
					tran.known = true;
					Data.TCurrent[Data.currentStageIndex] = tran.transformation;
					break;
				}
			}


			if(result == Data.currentTransfGoal){
				ClientSatisfaction.text = "You have made your client happy!";	
				Ticket.sprite = Good;
				StartCoroutine(End(true));
			}	else {
				ClientSatisfaction.text = "Your client is not happy!";
				Shaman.sprite = BadShaman;
				StartCoroutine(End(false));
			}
			villager.transformInto(result);
		}
	}

	/// <summary>
	/// After 2 s the shaman plays a one-shot win or lose animation and the dancers take end poses;
	/// End2 then waits 2 s more before showing the ending panel.
	/// </summary>
	private IEnumerator End(bool success){

		yield return new WaitForSeconds(2f);
		if(success){
			Data.firstMap = true;
			DancingShaman.GetComponent<GenericSpriteLoop>().currFrame = 0;
			DancingShaman.GetComponent<GenericSpriteLoop>().myAnimSprites = ShamanWin;
			DancingShaman.GetComponent<GenericSpriteLoop>().onceAndDestroy = true;
		} else {
			DancingShaman.GetComponent<GenericSpriteLoop>().currFrame = 0;
			DancingShaman.GetComponent<GenericSpriteLoop>().myAnimSprites = ShamanLose;
			DancingShaman.GetComponent<GenericSpriteLoop>().onceAndDestroy = true;
		}
			
		foreach(GameObject go in dancers){
			go.GetComponent<Dancer>().End(success);
		}
		StartCoroutine(End2());
	}

	private IEnumerator End2(){
		yield return new WaitForSeconds(2f);
		EndingPlane.SetActive(true);
		// Shows the sprite left by the transformInto call above.
		finalVillager.sprite = villager.myTransformSprite;
		initialWish.SetActive(false);
	}

}
