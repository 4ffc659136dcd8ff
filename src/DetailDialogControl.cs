using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the detail panel of storage entry soukoIndex: name, image, rarity, rebirth level, tap
/// and DPS damage, and the skill and trait with their descriptions. The panel closes through its
/// own DialogControl.
/// </summary>
public class DetailDialogControl : MonoBehaviour {

    // 表示する倉庫番号
    public int soukoIndex;

    public GameObject detailPanel;
    public Image characterImage;
    public Text nameText;
    public Text rarityText;
    public Text tenseiText;
    public Text tapDamageText;
    public Text dpsDamageText;
    public Text skillNameText;
    public Text skillDescriptionText;
    public Text tokuseiNameText;
    public Text tokuseiDescriptionText;

    // 詳細パネルを表示する（倉庫に無い番号なら何もしない）
    public void EnableDetailPanel() {
        SoukoLevelManagement slm = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == soukoIndex);
        if (slm == null) {
            return;
        }
        Parameter pm = slm.GetParameterManagement();
        characterImage.sprite = pm.image;
        nameText.text = pm.characterName;
        rarityText.text = "★" + UnitConversion.HanToZenNum(pm.rarity.ToString());
        tenseiText.text = slm.tenseiLevel == 0 ? string.Empty : "+" + slm.tenseiLevel.ToString();
        tapDamageText.text = UnitConversion.ManSenConversion(Calc.CalcTapDamage(slm));
        dpsDamageText.text = UnitConversion.ManSenConversion(Calc.CalcDpsDamage(slm));
        skillNameText.text = pm.GetSkillName();
        skillDescriptionText.text = pm.GetSkillDescription(soukoIndex);
        tokuseiNameText.text = pm.GetTokuseiName();
        tokuseiDescriptionText.text = pm.GetTokuseiDescription(soukoIndex);
        detailPanel.SetActive(true);
    }
}
