using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Holds the experience and shows it. Each drop is a child object of this transform that pays its
/// experience after Index.appearTime; a drop destroyed before then (Prestage clears them) pays
/// nothing.
/// </summary>
public class ExpControl : MonoBehaviour {

	public Text expText;
	// 経験値クリスタル
	public GameObject expPrefab;

	private double exp;

	void Start () {
		ReloadExpText();
	}

	public double GetExp(){
		return exp;
	}
	public void SetExp(double exp){
		this.exp = exp;
		ReloadExpText();
	}
	public void AddExp(double add){
		SetExp(exp + add);
	}

	/// <summary>
	/// The amount is fixed at the kill, from the enemy's max HP and the stage counted from 1.
	/// </summary>
	public void DropExp(bool bossFlg, bool chesterFlg, double hpMax, int stage){
		double dropExp = Calc.CalcExp(bossFlg, chesterFlg, hpMax, stage);
		GameObject drop = (GameObject)Instantiate(expPrefab);
		drop.transform.SetParent(this.transform, false);
		drop.SetActive(true);
		StartCoroutine(DropCoroutine(drop, dropExp));
	}

	private IEnumerator DropCoroutine(GameObject drop, double dropExp){
		yield return new WaitForSeconds(Index.appearTime);
		// 先に消されたクリスタルは経験値にならない
		if(drop == null){
			yield break;
		}
		AddExp(dropExp);
		Destroy(drop);
	}

	private void ReloadExpText(){
		expText.text = UnitConversion.ManSenConversion(System.Math.Floor(exp));
	}
}
