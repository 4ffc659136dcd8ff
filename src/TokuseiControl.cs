/*
 * Holds the multipliers, chances and effect levels applied by equipped members, and drives the
 * camera image effects. InitTokuseiControl reapplies each equipped member's effects through its
 * ParameterManagement. ReloadEffect maps each effect level onto a Unity image effect component on
 * GameControl.mainCam, and turns all of them off when imageEffectFlg is 0.
 */
using UnityEngine;

public class TokuseiControl : MonoBehaviour {
	// 固有要素
	public double allDamageMulti = 1;
	public double tapDamageMulti = 1; 
	public double dpsDamageMulti = 1;
	public double totalExpMulti = 1;
	public double enemyExpMulti = 1;
	public double bossExpMulti = 1;
	public double chesterExpMulti = 1;
	/// <summary>
	/// Compared with Random.value in StageControl.DestroyEnemy, so 0.001 is a 0.1% chance per kill
	/// of nine extra exp drops.
	/// </summary>
	public double randomExpChance = 0.001;
	public double criticalDamageMulti = 1;
	public double criticalChance; //クリティカルになる確率（％）
	/// <summary>
	/// Percentage points added to the base 2% chester roll in StageControl.DestroyEnemy.
	/// </summary>
	public double chesterChance; // チェスターが現れる確率（％）
	public double ticketMulti = 1;
	public double enemyGetMulti = 1;
	/// <summary>
	/// Multiplies bossDefaultTime for both the boss timer and its bar.
	/// </summary>
	public double bossTimeMulti = 1;

	// 解放して報酬
	public bool adBonus;
	public double levelBaseFree;
	public double levelSkillFree;
	public bool tapDiamondFlg;
	public bool tapTicketFlg;
	public bool tapEffectFlg;
	public double tapDiamond = 10000;
	public double tapTicket = 10000;
	/// <summary>
	/// 0 turns every image effect off; any other value lets each effect follow its level.
	/// </summary>
	public int imageEffectFlg = 1;

	/// <summary>
	/// A level above zero enables the matching effect in ReloadEffect, and some levels also scale
	/// its strength.
	/// </summary>
	public int effectSepia;
	public int effectBackLight;
	public int effectBloom;
	public int effectMotion;
	public int effectNoise;
	public int effectTwirl;
	public int effectGray;

	// 敵HPに関する効果
	public double totalHpMulti = 1;
	public double enemyHpMulti = 1;
	public double bossHpMulti = 1;
	public double chesterHpMulti = 1;
	public double upgradeBaseMulti = 1; // 強化コスト・効果軽減
	public double upgradeSkillMulti = 1;
	public double upgradeTokuseiMulti = 1;


	public UnityEngine.UI.Image toggleImage;
	public Sprite toggleImageOn;
	public Sprite toggleImageOff;

	public void InitTokuseiControl(bool firstFlg){
		// 装備中の人員の能力設定をリロード
		if(!firstFlg){
			foreach(int index in GameControl.memberSoukoControl.membersIndex){
				// Negative indices are empty slots. If no entry has that soukoIndex, Find returns
				// null and the call throws.
				if(index >= 0){
					GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).GetParameterManagement().DisableTokusei(index);
				}
			}
			foreach(int index in GameControl.memberSoukoControl.quickIndex){
				if(index >= 0){
					GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).GetParameterManagement().DisableTokusei(index);
				}
			}
		}
		foreach(int index in GameControl.memberSoukoControl.membersIndex){
			if(index >= 0){
				GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).GetParameterManagement().EnableTokusei(index);
			}
		}
		foreach(int index in GameControl.memberSoukoControl.quickIndex){
			if(index >= 0){
				GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).GetParameterManagement().EnableTokusei(index);
			}
		}
	}

	public void SetImageEffectFlg(int i){
		// 0 shows the off sprite; any other value shows the on sprite.
		if(i == 0){
			toggleImage.sprite = toggleImageOff;
		}else{ 
			toggleImage.sprite = toggleImageOn;
		}
		imageEffectFlg = i;
		ReloadEffect();
	}
	public void SwitchImageEffectFlg(){
		// Toggles between 0 and 1; any non-zero value goes to 0.
		if(imageEffectFlg == 0){
			SetImageEffectFlg(1);
		}else{ 
			SetImageEffectFlg(0);
		}
	}

	public void ReloadEffect(){
		// Disables all seven effects regardless of their levels. Each component must exist on
		// mainCam, because GetComponent otherwise returns null.
		if(GameControl.tokuseiControl.imageEffectFlg == 0){
			GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.SepiaTone>().enabled = false;
			GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.SunShafts>().enabled = false;
			GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled = false;
			GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = false;
			GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndGrain>().enabled = false;
			GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.Twirl>().enabled = false;
			GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>().enabled = false;
		}else{
			if(GameControl.tokuseiControl.effectSepia > 0)
				GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.SepiaTone>().enabled = true;
			else
				GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.SepiaTone>().enabled = false;

			if(GameControl.tokuseiControl.effectBackLight > 0){
				// Intensity is 1.15 per level, for example level 2 gives 2.3.
				GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.SunShafts>().sunShaftIntensity = GameControl.tokuseiControl.effectBackLight*1.15f;
				GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.SunShafts>().enabled = true;
			}else{
				GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.SunShafts>().enabled = false;
			}

			if(GameControl.tokuseiControl.effectBloom > 0){
				// Intensity is 0.42 per level, for example level 3 gives 1.26.
				GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().intensity = GameControl.tokuseiControl.effectBloom*0.42f;
				GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled = true;
			}else{
				GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled = false;
			}

			// Sepia, motion blur and grayscale only switch on or off, with no strength setting.
			if(GameControl.tokuseiControl.effectMotion > 0)
				GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = true;
			else
				GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = false;

			if(GameControl.tokuseiControl.effectNoise > 0){
				// Multiplier is 1.66 per level, for example level 2 gives 3.32.
				GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndGrain>().intensityMultiplier = GameControl.tokuseiControl.effectNoise*1.66f;
				GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndGrain>().enabled = true;
			
			}else{
				GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndGrain>().enabled = false;
			}

			if(GameControl.tokuseiControl.effectTwirl > 0){
				// Angle is 50 per level, for example level 3 gives 150.
				GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.Twirl>().angle = GameControl.tokuseiControl.effectTwirl * 50;
				GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.Twirl>().enabled = true;
			}else{
				GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.Twirl>().enabled = false;
			}

			if(GameControl.tokuseiControl.effectGray > 0)
				GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>().enabled = true;
			else
				GameControl.mainCam.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>().enabled = false;
		}
	}
}
