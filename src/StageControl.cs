/*
 * Runs the stage loop: counting kills per stage, starting a timed boss fight once enemyPerStage
 * kills are reached, and moving between stages. LoadStage is the entry point. It resets the kill
 * count, starts FadeOutStage when a new stage prefab is needed, and starts StarAppear for the
 * progress stars. DestroyEnemy drives exp drops, the next enemy's chester roll, and the start and
 * end of the boss fight. Update ticks the boss timer and calls FailedBossBattle at zero. The
 * loaded stage's EnemyControl is published as GameControl.enemyControl, and the other methods
 * spawn enemies through it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StageControl : MonoBehaviour {

	public int enemyPerStage = 10;
	public float bossDefaultTime = 30.0f;
	/// <summary>
	/// Starts true, so GetTransitioning reports a transition until the first FadeOutStage finishes.
	/// </summary>
	private bool transitioning = true;

	public int chesterLv;
	public GameObject bossBattleObject;
	public GameObject bossNigeruButton;
	public GameObject bossRevengeButton;

	public GameObject usingStageObject;

	private int stageIndex;
	public int destroyEnemyNum;
	public float deleteSeconds = 0.2f;
	private bool chesterFlg;
	private bool bossFlg;
	public float bossTime;
	private Coroutine bossCoroutine;
	/// <summary>
	/// Set by FailedBossBattle. While it is true, kills at the cap spawn normal enemies instead of
	/// restarting the boss, until RevengeBossBattle clears it.
	/// </summary>
	private bool bossRevengeFlg;

	public Text stageIndexText;
	public Text destroyEnemyNumText;
	public Text stageEnemyNumText;

	public Image whiteOutImage;
	public Text bossTimeText;
	public Slider bossTimeBar;
	public GameObject stageNameObject;

	public GameObject[] stars;

	public bool bossStopFlg;
	public float chesterUp;

	/// <summary>
	/// When set, the next LoadStage reloads the stage prefab even in the middle of a group, then
	/// clears the flag.
	/// </summary>
	public bool stagePrev;

	void Start () {
		stageEnemyNumText.text = UnitConversion.HanToZenNum(enemyPerStage.ToString());
	}

	void Update () {
		// bossStopFlg pauses the countdown. FailedBossBattle clears bossFlg, so it runs once per
		// timeout.
		if(bossFlg && !bossStopFlg){
			bossTime -= Time.deltaTime;
			if(bossTime <= 0){
				FailedBossBattle();
			}
		}
	}


	public void LoadStage(int index){
		bool bamfFlg = false;
		// A null usingStageObject means nothing is loaded yet. In that case the kill count is
		// kept, and the stage number is shown at once rather than after StarAppear.
		if(usingStageObject != null){
			destroyEnemyNum = 0;
		}else{
			bamfFlg = true;
			stageIndexText.text = UnitConversion.HanToZenNum((index+1).ToString());
		}
		destroyEnemyNumText.text = UnitConversion.HanToZenNum(destroyEnemyNum.ToString());

		// A new prefab is loaded at the start of each group of stageChangeNum stages, on the first
		// load, or after stagePrev. For example, with a stageChangeNum of 10, index 20 fades but
		// index 21 does not.
		if (index % Index.stageChangeNum == 0 || usingStageObject == null || stagePrev) {
			transitioning = true;
			StartCoroutine (FadeOutStage (index));
			stagePrev = false;
		} 
		stageIndex = index;
		StartCoroutine (StarAppear (index,bamfFlg));
		GameControl.prestageControl.PrestageCheck (index);
	}

	public void NextStage(){
		LoadStage(++stageIndex);
		// maxStage only grows, and stage achievements are checked only the first time a stage at
		// or below 210 is reached.
		if(stageIndex > GameControl.jissekiControl.maxStage){
			GameControl.jissekiControl.maxStage = stageIndex;
			if(stageIndex <= 210) CheckStageJisseki();
		}
	}
	public void PrevStage(){
		if(stageIndex != 0){
			LoadStage(--stageIndex);
		}
	}

	public void DestroyEnemy(){
		// bossFlg is still set on the kill that ends a boss fight, so that kill counts toward
		// bossNum and drops boss exp.
		if(!bossFlg){
			GameControl.monsterGetControl.CheckAndGet();
			GameControl.jissekiControl.enemyNum += 1;
			if(chesterFlg){
				GameControl.jissekiControl.bigEnemyNum += 1;
			}
		}else{
			GameControl.jissekiControl.bossNum += 1;
		}
		GameControl.expControl.DropExp(bossFlg,chesterFlg,GameControl.hpControl.GetHPMax(),stageIndex+1);

		if(Random.value < GameControl.tokuseiControl.randomExpChance){
			for(int i = 0; i < 9; i++)
				GameControl.expControl.DropExp(bossFlg,chesterFlg,GameControl.hpControl.GetHPMax(),stageIndex+1);
		}

		// Rolls in percent whether the next enemy is a chester. For example, chesterLv 5 with no
		// other bonus gives 2 + 2 = 4, a 4% chance.
		chesterFlg = Random.Range(0,100f) < 2+chesterLv*0.4+GameControl.tokuseiControl.chesterChance+chesterUp;

		if(destroyEnemyNum < enemyPerStage){
			// ステージの敵を倒した数を加算
			destroyEnemyNum++;
		}
		// At the cap, an active boss means this kill ended the fight and the stage advances;
		// otherwise the boss fight begins.
		if(CheckGoBossBattle() && !bossRevengeFlg){
			if(bossFlg){
				// ボスバトル終了処理
				bossFlg = false;
				if(CheckChangeStage()){
					GameControl.enemyControl.ChangeEnemy(false);
				}else{
					GameControl.enemyControl.ChangeEnemy(true);
				}
				StopCoroutine(bossCoroutine);
				bossBattleObject.SetActive(false);
				bossNigeruButton.SetActive(false);
				bossRevengeButton.SetActive(false);
				NextStage();
			}else{
				// ボスバトル開始処理
				bossTime = (float)(bossDefaultTime * GameControl.tokuseiControl.bossTimeMulti);
				bossFlg = true;
				bossBattleObject.SetActive(true);
				bossNigeruButton.SetActive(true);
				bossCoroutine = StartCoroutine("BossBattle");
				GameControl.enemyControl.ChangeEnemy(true);
			}
		}else{
			GameControl.enemyControl.ChangeEnemy(true);
		}
		destroyEnemyNumText.text = UnitConversion.HanToZenNum(destroyEnemyNum.ToString());
	}

	public IEnumerator FadeOutStage(int index){
		Color changedColor = whiteOutImage.color;
		if(usingStageObject != null){
			// Fades the overlay in by 0.05 per step, swaps the prefab behind it, and shows the
			// stage name for 1.3 seconds before the music starts.
			while(changedColor.a < 1f){
				changedColor.a += 0.05f;
				yield return new WaitForSeconds(0.01f);
				whiteOutImage.color = changedColor;
			}
			Destroy(usingStageObject);
			// The prefab number is the stage group modulo stageNum, plus one. For example, with
			// stageChangeNum 10 and stageNum 6, index 73 gives 7 % 6 = 1 and loads Stage2.
			usingStageObject = (GameObject)Instantiate(Resources.Load<GameObject>("StageEnemy/Stage"+(((index/Index.stageChangeNum)%Index.stageNum)+1))) ;
			stageNameObject.GetComponent<Text>().text = usingStageObject.GetComponent<EnemyControl>().stageName;
			stageNameObject.SetActive(true);
			yield return new WaitForSeconds(1.3f);
			GameControl.soundControl.PlayBgm((index/Index.stageChangeNum)%Index.stageNum);
			yield return new WaitForSeconds(0.7f);
		}else{
			usingStageObject = (GameObject)Instantiate(Resources.Load<GameObject>("StageEnemy/Stage"+(((index/Index.stageChangeNum)%Index.stageNum)+1))) ;
			GameControl.soundControl.PlayBgm((index/Index.stageChangeNum)%Index.stageNum);
		}
		usingStageObject.transform.SetParent(this.transform,false);
		// Calls to ChangeEnemy elsewhere reach the new stage only from here on.
		GameControl.enemyControl = usingStageObject.GetComponent<EnemyControl>();
		GameControl.enemyControl.ChangeEnemy(true);
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		while(changedColor.a > 0){
			changedColor.a -= 0.1f;
			yield return new WaitForSeconds(0.01f);
			whiteOutImage.color = changedColor;
		}
		stageNameObject.SetActive(false);
		transitioning = false;
	}
	private IEnumerator BossBattle(){
		// Redraws about every 0.09 seconds. The bar shows remaining over full time, for example 9
		// of 45 seconds gives 0.2.
		while(bossFlg && bossTime >= 0){
			bossTimeText.text = bossTime.ToString("F1");
			bossTimeBar.value = bossTime/(float)(bossDefaultTime * GameControl.tokuseiControl.bossTimeMulti);
			yield return new WaitForSeconds(0.09f);
		}
		bossTimeText.text = "0.0";
	}
	public void FailedBossBattle(){
		bossFlg = false;
		// destroyEnemyNum stays at the cap, so a retry needs no new kills.
		bossRevengeFlg = true;
		StopCoroutine(bossCoroutine);
		bossBattleObject.SetActive(false);
		bossNigeruButton.SetActive(false);
		bossRevengeButton.SetActive(true);
		GameControl.enemyControl.ChangeEnemy(true);
	}
	public void RevengeBossBattle(){
		bossRevengeButton.SetActive(false);
		bossRevengeFlg = false;
		// ボスバトル開始処理
		bossTime = (float)(bossDefaultTime * GameControl.tokuseiControl.bossTimeMulti);
		bossFlg = true;
		bossBattleObject.SetActive(true);
		bossNigeruButton.SetActive(true);
		bossCoroutine = StartCoroutine("BossBattle");
		GameControl.enemyControl.ChangeEnemy(true);
	}

	public bool CheckGoBossBattle(){
		return destroyEnemyNum >= enemyPerStage ? true : false;
	}
	public bool CheckChangeStage(){
		// True on the last stage of a group. For example, with stageChangeNum 10, stageIndex 9
		// gives 10 % 10 = 0.
		return (stageIndex+1)%Index.stageChangeNum == 0 ? true : false;
	}

	private IEnumerator StarAppear(int index,bool firstFlg){
		// Lights one star per stage already passed in the group, so stars needs at least appearNum
		// entries.
		int appearNum = index%Index.stageChangeNum;
		if(appearNum == 0 && !firstFlg){
			yield return new WaitForSeconds(2.5f);
		}
		for(int i = 0; i < appearNum; i ++){
			stars[i].SetActive(true);
			yield return new WaitForSeconds(0.1f);
		}
		// 戻ったときは今のステージより先の星を消す
		if(appearNum > 0){
			for(int i = appearNum; i < stars.Length; i ++){
				stars[i].SetActive(false);
			}
		}
		// At the end of a group, lights the last star, deactivates and reactivates every star,
		// then clears them all.
		if(appearNum == 0 && !firstFlg){
			stars[stars.Length-1].SetActive(true);
			yield return new WaitForSeconds(0.7f);
			for(int i = 0; i < stars.Length; i ++){
				stars[i].SetActive(false);
				stars[i].SetActive(true);
			}
			yield return new WaitForSeconds(1.0f);
			for(int i = 0; i < stars.Length; i ++){
				stars[i].SetActive(false);
			}
		}
		// The stage number changes only after the star animation has finished.
		stageIndexText.text = UnitConversion.HanToZenNum((index+1).ToString());
	}

	private void CheckStageJisseki(){
		switch(stageIndex){
		case 30:
			GameControl.googlePlayControl.Jisseki("ACHIEVEMENT_ID_STAGE_30");
			break;
		case 60:
			GameControl.googlePlayControl.Jisseki("ACHIEVEMENT_ID_STAGE_60");
			break;
		case 90:
			GameControl.googlePlayControl.Jisseki("ACHIEVEMENT_ID_STAGE_90");
			break;
		case 120:
			GameControl.googlePlayControl.Jisseki("ACHIEVEMENT_ID_STAGE_120");
			break;
		case 150:
			GameControl.googlePlayControl.Jisseki("ACHIEVEMENT_ID_STAGE_150");
			break;
		case 180:
			GameControl.googlePlayControl.Jisseki("ACHIEVEMENT_ID_STAGE_180");
			break;
		case 210:
			GameControl.googlePlayControl.Jisseki("ACHIEVEMENT_ID_STAGE_210");
			break;
		default:
			break;
		}
	}

	public int GetStageIndex(){
		return stageIndex;
	}
	/// <summary>
	/// Sets only the field; no UI is redrawn.
	/// </summary>
	public void SetStageIndex(int index){
		stageIndex = index;
	}
	public int GetDestroyEnemyNum(){
		return destroyEnemyNum;
	}
	public void SetDestroyEnemyNum(int num){
		destroyEnemyNum = num;
	}
	public bool GetBossFlg(){
		return bossFlg;
	}
	public bool GetTransitioning(){
		return transitioning;
	}
	public bool GetChesterFlg(){
		return chesterFlg;
	}
}
