/*
 * Holds one static save record shared by the game. Load replaces it with stored data when some
 * exists and Save writes it back. GameController.Start calls Load before any state runs, and the
 * result state changes save_field and then calls Save.
 */
using System;
using UnityEngine;

public static class CustomSaveData
{
	
	public const int MAGZINE_INVITE_MAX = 10;
	public const int RESULT_COUNT_MAX = 2;
	
	public const int DISTANCE_MAX = 9999999;
	public const int COIN_MAX = 9999;

    [System.Serializable]
	public class SaveField {
		public int highScore;

		public int resultCount;
		public int localHighScore;
		public bool reviewFlag;
		public bool tutorialFlag;

		public int totalHighScore;

		public int [] magazineInvite = new int[MAGZINE_INVITE_MAX];
		public SaveField(){
				for(int i=0;i<MAGZINE_INVITE_MAX;i++){
					magazineInvite[i] = 0;
				}
		}
		
		
	}
	
	/// <summary>
	/// Load swaps in a new instance, so a reference kept from before a Load goes stale.
	/// </summary>
	public static SaveField save_field = new SaveField();
	
	public static bool Save(){
		SaveData.Save<SaveField>(save_field); 
		return true;
	}
	
	public static bool Load(){
		
		SaveField loadData = SaveData.Load<SaveField>();
		if(loadData != null){
			save_field = loadData;
		}
		// A record whose total is not positive is seeded from highScore. For example, a highScore
		// of 120 with a total of 0 gives a total of 120.
		if(save_field.totalHighScore <= 0){
			save_field.totalHighScore = save_field.highScore;
		}
		return true;
	}

	
}
