/*
 * Fills one catalog entry from the Parameter on the Character/<characterNo> resource. It shows the
 * entry lit or darkened depending on whether GameControl.zukanControl reports that number as
 * registered. OnEnable refreshes the entry each time it is shown. DetailButton refreshes it again,
 * writes the same monster into the detail panel's image and labels, and then shows that panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One catalog entry. A discovered monster shows its icon and name, and DetailButton opens its
/// detail (level 1 figures); an undiscovered one shows "???" and a dark icon.
/// </summary>
public class ZukanItemIcon : MonoBehaviour {

	// キャラクター番号
	public int characterNo;
	public Image iconImage;
	public Text nameText;

	// 図鑑の詳細パネル
	public GameObject detailPanel;
	public Image detailImage;
	public Text detailNameText;
	public Text detailRarityText;
	public Text detailSkillText;
	public Text detailTokuseiText;

	/// <summary>
	/// The three-argument Color has alpha 1, so the icon stays opaque and is only darkened.
	/// </summary>
	private Color darkColor = new Color(0.1f, 0.1f, 0.1f);

	void OnEnable () {
		ReloadItem();
	}

	private void ReloadItem(){
		Parameter pm = GetParameter();
		// The sprite is set even for an undiscovered monster; only the dark tint hides it.
		iconImage.sprite = pm.image;
		if(CheckZukan()){
			iconImage.color = Color.white;
			nameText.text = pm.characterName;
		}else{
			iconImage.color = darkColor;
			nameText.text = "???";
		}
	}

	// 詳細を表示（未発見なら???のまま）
	public void DetailButton(){
		Parameter pm = GetParameter();
		ReloadItem();
		detailImage.sprite = pm.image;
		if(CheckZukan()){
			detailImage.color = Color.white;
			detailNameText.text = pm.characterName;
			// The rarity number is turned into text and passed through UnitConversion.HanToZenNum
			// after the star.
			detailRarityText.text = "★" + UnitConversion.HanToZenNum(pm.rarity.ToString());
			// 番号 -1 はレベル1の説明
			detailSkillText.text = pm.GetSkillName() + "\n" + pm.GetSkillDescription(-1);
			detailTokuseiText.text = pm.GetTokuseiName() + "\n" + pm.GetTokuseiDescription(-1);
		}else{
			detailImage.color = darkColor;
			detailNameText.text = "???";
			detailRarityText.text = "???";
			detailSkillText.text = "???";
			detailTokuseiText.text = "???";
		}
		detailPanel.SetActive(true);
	}

	private bool CheckZukan(){
		// The key is the number as text, so entry 12 is looked up as "12".
		return GameControl.zukanControl.ExistsZukan(characterNo.ToString());
	}

	private Parameter GetParameter(){
		// The resource is loaded on every call. A missing Character/<no> gives null from
		// Resources.Load, and GetComponent on it then throws.
		return Resources.Load<GameObject>("Character/" + characterNo).GetComponent<Parameter>();
	}
}
