using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on each stage prefab and shows one enemy at a time. enemys are character prefabs whose
/// names are their character numbers; index 6 is the boss, 0 to 5 the normal enemies.
/// instantiateEnemys[i] is the shown copy of enemys[i].
/// </summary>
public class EnemyControl : MonoBehaviour {

	public string stageName;
	public GameObject[] enemys;
	public GameObject[] instantiateEnemys;
	// 巨大種の大きさ
	public float bigScale = 1.5f;

	private const int bossIndex = 6;
	private int enemyIndex;
	private Coroutine appearCoroutine;

	// 現在（または直前に倒した）敵の番号。次の敵が出るまで変わらない
	public int GetEnemyIndex(){
		return enemyIndex;
	}

	/// <summary>
	/// Removes the current enemy. With nextFlg the next one appears after
	/// stageControl.deleteSeconds; without it nothing follows, because the stage is about to
	/// change.
	/// </summary>
	public void ChangeEnemy(bool nextFlg){
		if(appearCoroutine != null){
			StopCoroutine(appearCoroutine);
			appearCoroutine = null;
		}
		DeleteEnemy();
		if(nextFlg){
			appearCoroutine = StartCoroutine(AppearEnemy());
		}
	}

	private void DeleteEnemy(){
		for(int i = 0; i < instantiateEnemys.Length; i++){
			if(instantiateEnemys[i] != null){
				Destroy(instantiateEnemys[i]);
				instantiateEnemys[i] = null;
			}
		}
	}

	/// <summary>
	/// The boss in a boss battle, otherwise a random normal enemy, bigger when the stage rolled a
	/// big enemy. Sets its HP, with TokuseiControl's total and boss/big/normal HP multipliers,
	/// shows its name and enables damage unless something that turns it off still covers the game.
	/// </summary>
	private IEnumerator AppearEnemy(){
		yield return new WaitForSeconds(GameControl.stageControl.deleteSeconds);
		bool bossFlg = GameControl.stageControl.GetBossFlg();
		bool bigFlg = !bossFlg && GameControl.stageControl.GetChesterFlg();
		if(bossFlg){
			enemyIndex = bossIndex;
		}else{
			enemyIndex = Random.Range(0, bossIndex);
		}

		GameObject enemy = (GameObject)Instantiate(enemys[enemyIndex]);
		enemy.transform.SetParent(this.transform, false);
		if(bigFlg){
			enemy.transform.localScale = enemy.transform.localScale * bigScale;
		}
		instantiateEnemys[enemyIndex] = enemy;

		// HP設定
		HPControl hpControl = GameControl.hpControl;
		TokuseiControl tc = GameControl.tokuseiControl;
		hpControl.SetDefaultHp();
		double multi = tc.totalHpMulti * (bossFlg ? tc.bossHpMulti : (bigFlg ? tc.chesterHpMulti : tc.enemyHpMulti));
		if(multi != 1){
			hpControl.SetHPMax(hpControl.GetHPMax() * multi);
			hpControl.SetHP(hpControl.GetHP() * multi);
			// 表示を更新するため0ダメージを与える（HPが1以下なら倒れてしまうので与えない）
			if(hpControl.GetHP() > 1){
				hpControl.Damage(0);
			}
		}

		hpControl.enemyText.text = enemy.GetComponent<Parameter>().characterName;
		// タップガード（オプション・ルーレット）、倉庫・合成の共通エリア、実績パネル、捕獲シーンが
		// 開いている間はダメージを戻さない（閉じたときにそれぞれが戻す）
		GameControl.damageControl.SetDamageEnabled(!GameControl.sceneControl.tapGuard.activeSelf
			&& !GameControl.menuControl.menuArea[4].activeSelf
			&& !GameControl.jissekiControl.jissekiPanel.activeSelf
			&& FindObjectOfType<GetAnimationControl>() == null);
		appearCoroutine = null;
	}
}
