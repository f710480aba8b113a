/*
 * Holds public audio clip fields and plays the deal, fold and level-up clips through
 * NGUITools.PlaySound.
 */
using UnityEngine;

public class SoundMgr : MonoBehaviour {
  public AudioClip ShuffleCard;
  public AudioClip UncoverCard;
  public AudioClip DealCard;
  public AudioClip Fold;
  public AudioClip LevelsUp;
		
        
  void Start () {
    
  }
  
	public void PlayDealCardSound(){
		NGUITools.PlaySound(DealCard);
	}
	
	public void PlayFoldSound(){
		NGUITools.PlaySound(Fold);
	}
	
	public void PlayLevelUpSound(){
		NGUITools.PlaySound(LevelsUp);
	}
}
