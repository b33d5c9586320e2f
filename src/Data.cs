/*
 * Holds static session state shared across scenes. Init deals the ten non-Normal transformations
 * at random onto ten stage goals. Each goal becomes a recipe that maps a count of Bear, Hawk and
 * Wolf totem heads to a result. Each goal also gets one wish text and a random sex. Everything
 * here must be initialised before use; callers check initiated, and calling Init again rerolls
 * everything and clears TCurrent.
 */
using UnityEngine;
using System.Collections.Generic;

public class Data {

	public static bool firstMap = false;

	public enum DancerType{Bear,Hawk,Wolf}
	public enum TRANSFS {Normal,Adorable,Frog,Chicken,Zombie,Demon,Lamp,Robot,Et,Sandwitch,Ghost}

	/// <summary>
	/// A recipe: the head counts that produce transformation, plus whether the player has performed
	/// it yet.
	/// </summary>
	public class DanceTypeXTransform{
		
		//Males are true, females false.
		public bool male;
		public bool known;
		public TRANSFS result;
		public TRANSFS transformation;
		public Dictionary<DancerType,int> requirement = new Dictionary<DancerType,int>(){
			{DancerType.Bear,0},
			{DancerType.Hawk,0},
			{DancerType.Wolf,0}
		};
		
		public DanceTypeXTransform(int Bear,int Hawk,int Wolf,TRANSFS tran,bool male){
			requirement[DancerType.Bear] = Bear;
			requirement[DancerType.Hawk] = Hawk;
			requirement[DancerType.Wolf] = Wolf;			
			transformation = tran;
			this.male = male;
		}
		
		/// <summary>
		/// Matches only when all three counts are equal to the required counts, so order of heads
		/// does not matter.
		/// </summary>
		public bool Check(int Bear,int Hawk,int Wolf){
			if(requirement[DancerType.Bear] != Bear)
				return false;
			if(requirement[DancerType.Hawk] != Hawk)
				return false;
			if(requirement[DancerType.Wolf] != Wolf)
				return false;
			
			return true;
		}
		
	}

	public static bool initiated = false;
	
	public static DanceTypeXTransform[] AllTransformations = new DanceTypeXTransform[10];

	public static string MAPNAME = "map";
	public static string RITUALNAME = "ritual";

	public static float StageTime = 90;

	/// <summary>
	/// Init looks up every drawn transformation here, so every value except Normal needs at least
	/// one wish.
	/// </summary>
	public static Dictionary<TRANSFS,string[]> InitialWish = new Dictionary<TRANSFS, string[]>(){
		{TRANSFS.Adorable,new string[]{
				"I want to\nbe irresistible",
				"I want to\nbe beautiful"
			}
		},
		{TRANSFS.Frog,new string[]{ 
				"I want to\nbe a prince", 
				"I want to\njump higher", 
			}
		},
		{TRANSFS.Chicken,new string[]{ 
				"I want to be \na chicks magnet", 
				"I want to\nbe free as a bird", 
			}
		},
		{TRANSFS.Zombie,new string[]{ 
				"I want to make\npeople be like me", 
				"I want to\nbe contagious", 
			}
		},
		{TRANSFS.Demon,new string[]{ 
				"I want to\nbe hot", 
				"I want to\nbe powerful", 
			}
		},
		{TRANSFS.Lamp,new string[]{ 
				"I want to\nbe bright", 
				"I want to\nbe iluminated", 
			}
		},
		{TRANSFS.Robot,new string[]{ 
				"I want to\nbe a sex machine", 
				"I want to\nbe good at math", 
			}
		},
		{TRANSFS.Et,new string[]{ 
				"I want to be\nout of this world", 
				"I want to have\n big eyes", 
			}
		},
		{TRANSFS.Sandwitch,new string[]{ 
				"Go make me\na sandwitch", 
				"I want to\nbe delicious", 
			}
		},
		{TRANSFS.Ghost,new string[]{ 
				"Make me\nuntouchable", 
				"I want to talk\nto spirits", 
			}
		},

	};

	public static TRANSFS[] TGoals = new TRANSFS[10];
	public static string[] TGoalInitWishes = new string[10];
	
	public static TRANSFS[] TCurrent = new TRANSFS[10];
	
	public static TRANSFS currentTransfGoal;
	public static string currentWish;
	public static bool currentMaleClient;
	public static int currentStageIndex;

	public static void Init(){

		initiated = true;

		// These rows are all ten ways to split three heads among three types; each row sums to 3,
		// so any full totem matches exactly one recipe.
		int[][] level = new int[][]{
			new int[]{0,0,3},
			new int[]{1,0,2},
			new int[]{0,1,2},
			new int[]{2,0,1},
			new int[]{0,2,1},
			new int[]{3,0,0},
			new int[]{2,1,0},
			new int[]{1,2,0},
			new int[]{0,3,0},
			new int[]{1,1,1}
		};

		// TCurrent records the result actually produced at each stage; Normal means not yet done.
		for(int i = 0; i<TCurrent.Length;i++){
			TCurrent[i] = TRANSFS.Normal;
		}

		List<TRANSFS> remainingTransformations = new List<TRANSFS>();
		foreach(TRANSFS tran in System.Enum.GetValues(typeof(TRANSFS))){
			remainingTransformations.Add(tran);
		}
		// Removing Normal leaves exactly ten values for the ten goals, and RemoveAt below stops
		// any value from being drawn twice.
		remainingTransformations.Remove(TRANSFS.Normal);

		for(int i = 0;i<TGoals.Length;i++){

			// The integer overload of Random.Range excludes its upper bound, giving 0..Count-1.
			int rand = Random.Range(0,remainingTransformations.Count);
			TGoals[i] = remainingTransformations[rand];
			bool male = true;
			// Range(0,2) yields 0 or 1, so each client is equally likely to be male or female.
			if(Random.Range(0,2)>0){
				male = false;
			}
			// Recipe i and TGoals[i] share the same transformation, so stage i's goal is made by
			// the head counts in level[i].
			AllTransformations[i] = new DanceTypeXTransform(level[i][0],level[i][1],level[i][2],remainingTransformations[rand],male);

			string[] options = InitialWish[remainingTransformations[rand]];
			TGoalInitWishes[i] = options[Random.Range(0,options.Length)];


			remainingTransformations.RemoveAt(rand);

		}

	}

}
