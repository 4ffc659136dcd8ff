/*
 * Holds one owned monster's saved levels and favourite flag, together with the Parameter component
 * taken from its character prefab. Skill use is forwarded to that Parameter.
 */
using UnityEngine;

public class SoukoLevelManagement {		
	public int soukoIndex;			//Soukous element number
	public int paramManIndex;
	public int baseLevel;			//lower level limit
	public int skillLevel;			//skill level
	public int tokuseiLevel;		//tokusei level
	public int tenseiLevel;			// ascend
	public bool favorite;
	public Parameter paramMan;

	//--Generate monster information from the save information.--
	public SoukoLevelManagement(int soukoid, int paramid, int baselv, int skilllv, int tokuseilv, int tenseilv, bool fav){		
		this.soukoIndex = soukoid;
		this.paramManIndex = paramid;
		this.baseLevel = baselv;
		this.skillLevel = skilllv;
		this.tokuseiLevel = tokuseilv;	
		this.tenseiLevel = tenseilv;
		this.favorite = fav;
		// Loads the prefab Character/<paramid>. The Parameter found there is what UseSkill and
		// GetParameterManagement return or use.
		paramMan = ((GameObject)Resources.Load ("Character/" + paramid)).GetComponent<Parameter>();
	}

	/// <summary>
	/// Copies every field except favorite, and takes the other object's Parameter reference instead
	/// of loading the prefab again.
	/// </summary>
	public void SetSoukoLevelManagement(SoukoLevelManagement slm){
		this.soukoIndex = slm.soukoIndex;
		this.paramManIndex = slm.paramManIndex;
		this.baseLevel = slm.baseLevel;
		this.skillLevel = slm.skillLevel;
		this.tokuseiLevel = slm.tokuseiLevel;	
		this.tenseiLevel = slm.tenseiLevel;
		this.paramMan = slm.paramMan;
	}

	public void BaseLevelUp(){
		baseLevel++;
	}
	public int UseSkill(int i){
		// Passes member slot i through, and returns whatever the Parameter's UseSkill returns.
		return paramMan.UseSkill (i);
	}

	public Parameter GetParameterManagement(){
		return paramMan;
	}

	public void SetParameterManagement(Parameter pm){
		this.paramMan = pm;
	}
}
