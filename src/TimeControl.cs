/*
 * Grants exp for time spent paused. The pause time is stored, and on resume the gap becomes a
 * number of kills at half DPS, each worth one kill's exp. The reward waits behind an icon until
 * GetRewardExp adds it, and canGetFlg blocks new measurements in the meantime.
 */
using UnityEngine;
using System.Collections;

public class TimeControl : MonoBehaviour {

	public GameObject ExpRewardsIcon;

	private System.DateTime fromTime;
	private System.TimeSpan diffTime;
	private double destroyNum;
	private float waitTime = 3f;

	private int maxDestroyNum = 50000;
	private double baseExp;
	public double rewardExp;

	private bool canGetFlg = true;

	void OnApplicationPause(bool pauseStatus) {
		if(canGetFlg){
			if (pauseStatus) {
				SetFromTime (System.DateTime.Now);
			} else {
				GetExp();
			}
		}
	}
	public void GetExp(){
		if(canGetFlg){
			canGetFlg = false;
			StartCoroutine(GetExpCoroutine());
		}
	}

	private IEnumerator GetExpCoroutine() {
		yield return new WaitForSeconds (waitTime);
		// The gap includes the waitTime delay. If fromTime was never set, it is the default
		// DateTime, so the gap exceeds a day.
		diffTime = System.DateTime.Now - fromTime;
		if (diffTime.TotalSeconds > waitTime) {
			// HPは取得し直す
			baseExp = Calc.CalcExp(false,false,GameControl.hpControl.GetHPMax(),GameControl.stageControl.GetStageIndex()+1);
			rewardExp = DestroyEnemyNum(diffTime.TotalSeconds) * baseExp;
			if(rewardExp >= 1){
				ExpRewardsIcon.SetActive(true);
			}else{
				canGetFlg = true;
			}
		}else{
			canGetFlg = true;
		}
	}
	private double DestroyEnemyNum(double seconds){
		if(seconds >= 86400){
			// For example, DPS 200 against HP 1000 for 3600 seconds gives 100 * 3600 / 1000 = 360
			// kills. The time is capped at 86400 seconds and the result at maxDestroyNum.
			destroyNum = GameControl.damageControl.GetDpsDamage()/2 * 86400 / GameControl.hpControl.GetHPMax();
		}else{
			destroyNum = GameControl.damageControl.GetDpsDamage()/2 * seconds / GameControl.hpControl.GetHPMax();
		}
		if (destroyNum < maxDestroyNum)
			return System.Math.Floor (destroyNum);
		else
			return maxDestroyNum;
	}

	public void GetRewardExp(){
		GameControl.expControl.AddExp(rewardExp);
		rewardExp = 0;
		canGetFlg = true;
		ExpRewardsIcon.SetActive(false);
	}

	public System.DateTime GetFromTime(){
		return fromTime;
	}
	public void SetFromTime(System.DateTime from){
		fromTime = from;
	}
	public void SetTimeScale(float val){
		Time.timeScale = val;
	}

}
