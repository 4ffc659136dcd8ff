/*
 * Records collected entry IDs without duplicates, shows the count out of 560, and reports
 * achievements at 100 to 500 entries. Achievement checks are held back for one second after Awake,
 * then run once and again on each later addition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ZukanControl : MonoBehaviour {

	public GameObject zukanPanel;
	public List<string> getList;
	private bool zukanCheckFlg;

	public Text zukanNum;

	void Awake(){
		// Replaces any list set beforehand with an empty one.
		getList = new List<string> ();
		StartCoroutine(ZukanCheckCoroutine());
	}
	public bool AddZukan(string no){
		if(ExistsZukan(no)){
			return false;
		}
		getList.Add(no);
		// Counts are matched exactly. Adding one entry at a time reaches every milestone, but a
		// list first checked at 150 reports nothing for 100.
		if(zukanCheckFlg) CheckZukanJisseki();
		return true;
	}

	public bool ExistsZukan(string no){
		return getList.Exists (x => x == no);
	}

	public void ReloadNum(){
		zukanNum.text = getList.Count + " / 560";
	}

	public void ActiveZukanPanel(bool tf){
		zukanPanel.SetActive(tf);
		if(tf){
			ReloadNum();
		}
	}

	private IEnumerator ZukanCheckCoroutine(){
		yield return new WaitForSeconds(1f);
		zukanCheckFlg = true;
		CheckZukanJisseki();
	}
	private void CheckZukanJisseki(){
		switch(getList.Count){
		case 100:
			GameControl.googlePlayControl.Jisseki("ACHIEVEMENT_ID_ZUKAN_100");
			break;
		case 200:
			GameControl.googlePlayControl.Jisseki("ACHIEVEMENT_ID_ZUKAN_200");
			break;
		case 300:
			GameControl.googlePlayControl.Jisseki("ACHIEVEMENT_ID_ZUKAN_300");
			break;
		case 400:
			GameControl.googlePlayControl.Jisseki("ACHIEVEMENT_ID_ZUKAN_400");
			break;
		case 500:
			GameControl.googlePlayControl.Jisseki("ACHIEVEMENT_ID_ZUKAN_500");
			break;
		default:
			break;
		}
	}
}
