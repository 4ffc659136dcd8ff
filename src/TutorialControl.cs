/*
 * Tracks which tutorial steps are done and opens each tutorial scene additively once, when its
 * kill or stage threshold is met. A coroutine waits one second, then hides menu buttons and zeroes
 * the monster get chance for features not yet reached. It then polls every half second,
 * re-enabling each feature as its scene opens. Steps 9 and 10 are not polled; CheckSkillDialog and
 * CheckTokuseiDialog show their panels once, on request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class TutorialControl : MonoBehaviour {

	public bool[] doneFlgs;
	public GameObject[] menuButtons;
	public GameObject skillInfoPanel;
	public GameObject tokuseiInfoPanel;

	private JissekiControl jc;
	private float defaultGetValue;
	//	0 : TutorialSwipe
	//	1 : TutorialTap
	//	2 : TutorialExp
	//	3 : TutorialBoss
	//	4 : TutorialLevelUp
	//	5 : TutorialGet
	//	6 : TutorialGatya
	//	7 : TutorialGousei
	//	8 : TutorialPrestage
	//	9 : TutorialSkill
	//	10:	TutorialTokusei
	//	11: Ending
	void Awake () {
		StartCoroutine(CheckCoroutine());
	}

	private IEnumerator CheckCoroutine(){
		yield return new WaitForSeconds(1f);
		jc = GameControl.jissekiControl;
		EnableFunctions();
		// The loop ends once steps 2 to 8 and 11 are done. Several steps can fire in the same
		// pass.
		while(!doneFlgs[2] || !doneFlgs[3] || !doneFlgs[4] || !doneFlgs[5] || !doneFlgs[6] || !doneFlgs[7] || !doneFlgs[8] || !doneFlgs[11]){
			yield return new WaitForSeconds(0.5f);
			// EXP
			if(!doneFlgs[2] && jc.enemyNum > 0){
				SceneManager.LoadScene("TutorialExp",LoadSceneMode.Additive);
				doneFlgs[2] = true;
			}
			// BOSS
			if(!doneFlgs[3] && jc.enemyNum > 9){
				SceneManager.LoadScene("TutorialBoss",LoadSceneMode.Additive);
				doneFlgs[3] = true;
			}
			// LevelUP
			if(!doneFlgs[4] && jc.maxStage > 1){
				SceneManager.LoadScene("TutorialLevelUp",LoadSceneMode.Additive);
				menuButtons[0].SetActive(true);
				doneFlgs[4] = true;
			}
			// Get
			if(!doneFlgs[5] && jc.maxStage > 3){
				SceneManager.LoadScene("TutorialGet",LoadSceneMode.Additive);
				menuButtons[1].SetActive(true);
				// Restores the chance saved in EnableFunctions before it was zeroed.
				GameControl.monsterGetControl.chanceValue = defaultGetValue;
				doneFlgs[5] = true;
			}
			// Gatya
			if(!doneFlgs[6] && jc.maxStage > 4){
				SceneManager.LoadScene("TutorialGatya",LoadSceneMode.Additive);
				menuButtons[3].SetActive(true);
				menuButtons[4].SetActive(true);
				doneFlgs[6] = true;
			}
			// Gousei
			if(!doneFlgs[7] && jc.maxStage > 14){
				SceneManager.LoadScene("TutorialGousei",LoadSceneMode.Additive);
				menuButtons[2].SetActive(true);
				doneFlgs[7] = true;
			}
			// Prestage
			if(!doneFlgs[8] && jc.maxStage > Index.prestageStageNum-1){
				SceneManager.LoadScene("TutorialPrestage",LoadSceneMode.Additive);
				doneFlgs[8] = true;
			}
			// Ending
			if(!doneFlgs[11] && jc.maxStage > Index.stageNum*Index.stageChangeNum-1){
				SceneManager.LoadScene("Ending",LoadSceneMode.Additive);
				doneFlgs[11] = true;
			}


		}
	}

	private void EnableFunctions(){
		// These thresholds mirror those in CheckCoroutine, so a button hidden here reappears when
		// its scene opens.
		if(!doneFlgs[4] && jc.maxStage <= 1){
			menuButtons[0].SetActive(false);
		}
		// Saved before the zeroing below, so the Get step can restore it.
		defaultGetValue = GameControl.monsterGetControl.chanceValue;
		if(!doneFlgs[5] && jc.maxStage <= 3){
			menuButtons[1].SetActive(false);
			GameControl.monsterGetControl.chanceValue = 0;
		}
		if(!doneFlgs[6] && jc.maxStage <= 4){
			menuButtons[3].SetActive(false);
			menuButtons[4].SetActive(false);
		}
		if(!doneFlgs[7] && jc.maxStage <= 14){
			menuButtons[2].SetActive(false);
		}
	}
	public void CheckSkillDialog(){
		if(doneFlgs[9]) return;
		doneFlgs[9] = true;
		skillInfoPanel.SetActive(true);
	}
	public void CheckTokuseiDialog(){
		if(doneFlgs[10]) return;
		doneFlgs[10] = true;
		tokuseiInfoPanel.SetActive(true);
	}
}
