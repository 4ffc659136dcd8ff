using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Holds the gem count and shows it. beforeDiamond is the count last shown, so a rise can play
/// the gem sound; loading sets both to the same value, so loading plays nothing.
/// </summary>
public class DiamondControl : MonoBehaviour {

	public Text diamondNum;
	public Animator diamondAnim;
	// ダイヤ表示を出したままにする（メニュー・確認ダイアログ表示中）
	public bool panelOpen;

	private int diamond;
	private int beforeDiamond;
	// ガチャに使ったダイヤの合計
	private int gatyaDiamond;

	/// <summary>
	/// Negative d spends gems. If the total would drop below zero, nothing changes and false is
	/// returned.
	/// </summary>
	public bool AddDiamond(int d){
		if(diamond + d < 0){
			return false;
		}
		SetDiamond(diamond + d);
		return true;
	}

	// ガチャで使ったダイヤを数える
	public void AddDiamondGatya(int d){
		gatyaDiamond += d;
	}

	public int GetDiamond(){
		return diamond;
	}

	/// <summary>
	/// Shows the new count for a few seconds; a rise over beforeDiamond plays the gem sound.
	/// </summary>
	public void SetDiamond(int d){
		diamond = d;
		diamondNum.text = diamond.ToString();
		if(diamond > beforeDiamond){
			GameControl.soundControl.PlayDiamondSE();
		}
		beforeDiamond = diamond;
		diamondAnim.SetBool("Appear",true);
		StartCoroutine(HideDiamond());
	}

	public void SetBeforeDiamond(int d){
		beforeDiamond = d;
	}

	/// <summary>
	/// Hides after 3 s unless a panel keeps the display open.
	/// </summary>
	private IEnumerator HideDiamond(){
		yield return new WaitForSeconds(3f);
		if(!panelOpen){
			diamondAnim.SetBool("Appear",false);
		}
	}
}
