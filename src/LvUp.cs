/*
 * Drives the level-up panel for the selected party member across three tracks: base, skill and
 * trait. ChangeText looks up the member's storage entry, writes names, damage, descriptions and
 * levels, and stores each track's cost in nextExp. LevelUp and CheckButtonEnable compare those
 * costs with experience, or with tickets for the trait track. Update refreshes the panel when the
 * selection changes or menuFlg is set, and repeats LevelUp while a button is held, with each
 * repeat coming sooner.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LvUp : MonoBehaviour {

    /// <summary>
    /// ON/OFFフラグ
    /// </summary>
    public bool menuFlg;

    /// <summary>
    /// 名前表示テキスト
    /// </summary>
    public Text[] nameText;

    /// <summary>
    /// ダメージ表示テキスト
    /// </summary>
    public Text[] damageText;

    /// 説明表示テキスト
    public Text[] descriptionText;

    /// <summary>
    /// Lv表示テキスト
    /// </summary>
    public Text[] lvText;

    /// <summary>
    /// 必要経験値表示テキスト
    /// </summary>
    public Text[] nextExpText;

    /// <summary>
    /// ボタン
    /// </summary>
    public GameObject[] lvUpButtons;

    /// <summary>
    /// Lvを保存しておく配列
    /// </summary>
    private int[] lv;

    /// <summary>
    /// 必要経験値を保存しておく配列
    /// </summary>
    private double[] nextExp;

    public Text cooldownText;

    // Use this for initialization
    void Start () {
        msc = GameControl.memberSoukoControl;
        selectedMember = 0;
        lv = new int[3];
        nextExp = new double[3];
        ChangeText ();
        CheckButtonEnable ();
        audioSource = GetComponent<AudioSource> ();
    }

    void OnEnable () {
        // OnEnable runs before Start, but the first check waits one second, by which time Start
        // has set nextExp and param.
        StartCoroutine (CheckButtonCoroutine ());
    }

    MemberSoukoControl msc;
    int selectedMember;
    SoukoLevelManagement slm;
    Parameter param;

    // Update is called once per frame
    void Update () {
        if (selectedMember != msc.selectedMember || menuFlg) {
            selectedMember = msc.selectedMember;
            ChangeText ();
            menuFlg = false;
            CheckButtonEnable ();
        }

        // While a button is held, LevelUp runs whenever kijunTime has passed, and each repeat
        // multiplies kijunTime by kasokuTime to shorten the next wait.
        keikaTime += Time.deltaTime;
        if (triger && keikaTime >= kijunTime) {
            keikaTime = 0f;
            LevelUp (lastSelect);
            kijunTime *= kasokuTime;
        }
    }
    /// <summary>
    /// レベルアップ
    /// </summary>
    /// <param name="i">０：基本、１：スキル、２：特性</param>
	public void LevelUp (int i) {
        if (i != 2) {
            // Base and skill levels cost experience; the trait level costs tickets.
            if (GameControl.expControl.GetExp () < nextExp[i]) {
                return;
            }
        } else {
            if (GameControl.ticketControl.GetTicket () < nextExp[i]) {
                return;
            }
        }

        // A roll below the matching free chance levels base or skill up without cost; the empty
        // branches skip the deduction.
        if (i == 0 && Random.value < GameControl.tokuseiControl.levelBaseFree) {
            
        } else if (i == 1 && Random.value < GameControl.tokuseiControl.levelSkillFree) {
            
        } else {
            if (i != 2) {
                GameControl.expControl.SetExp (GameControl.expControl.GetExp () - nextExp[i]);
            }
        }
        if (i == 2) {
            // The ticket total is truncated to int after the subtraction.
            GameControl.ticketControl.SetTicket ((int) (GameControl.ticketControl.GetTicket () - nextExp[i]));
        }
        switch (i) {
            case 0:
                msc.soukoList.Find (x => x.soukoIndex == msc.membersIndex[msc.selectedMember]).baseLevel++;
                break;
            case 1:
                GameControl.tutorialControl.CheckSkillDialog ();
                msc.soukoList.Find (x => x.soukoIndex == msc.membersIndex[msc.selectedMember]).skillLevel++;
                break;
            case 2:
                GameControl.tutorialControl.CheckTokuseiDialog ();
                // The trait is disabled before its level rises and enabled after, so its effect is
                // applied again at the new level.
                msc.soukoList.Find (x => x.soukoIndex == msc.membersIndex[msc.selectedMember]).GetParameterManagement ().DisableTokusei (msc.membersIndex[msc.selectedMember]);
                msc.soukoList.Find (x => x.soukoIndex == msc.membersIndex[msc.selectedMember]).tokuseiLevel++;
                msc.soukoList.Find (x => x.soukoIndex == msc.membersIndex[msc.selectedMember]).GetParameterManagement ().EnableTokusei (msc.membersIndex[msc.selectedMember]);
                break;
        }
        // Runs after the level change so costs and button states reflect the new level.
        msc.SetMemberInfo ();
        ChangeText ();
        CheckButtonEnable ();
        GameControl.jissekiControl.levelUpNum++;
        // Keeps the highest tap damage reached after any level-up.
        if (GameControl.jissekiControl.maxTapDamage < GameControl.damageControl.GetTapDamage ()) {
            GameControl.jissekiControl.maxTapDamage = GameControl.damageControl.GetTapDamage ();
        }
        audioSource.PlayOneShot (levelUpSound);
	}
	
    /// <summary>
    /// 子テキストを書き換える
    /// </summary>
	public void ChangeText(){
		// Finds the storage entry whose index matches the selected member's slot. slm and param
		// are kept for CheckButtonEnable.
		slm = msc.soukoList.Find( x => x.soukoIndex == msc.membersIndex[msc.selectedMember] );
		param = slm.GetParameterManagement ();
		nameText[0].text = param.characterName; 
        nameText[1].text = param.GetSkillName();
        nameText[2].text = param.GetTokuseiName();

        damageText[0].text = UnitConversion.ManSenConversion (Calc.CalcTapDamage (slm));
        damageText[1].text = UnitConversion.ManSenConversion (Calc.CalcDpsDamage (slm));
        damageText[2].text = slm.tenseiLevel.ToString ();

        descriptionText[0].text = param.GetSkillDescription (msc.membersIndex[msc.selectedMember]);
        descriptionText[1].text = param.GetTokuseiDescription (msc.membersIndex[msc.selectedMember]);

        for(int i = 0; i < lvText.Length; i++){
			switch(i){
			case 0:
				// baseLv
				lv [i] = slm.baseLevel;
				// Example: at base level 10 the cost is 1.075^10 × 50 ≈ 103, times
				// upgradeBaseMulti.
				nextExp [i] = Mathf.Pow (Index.baseLvExp, lv [i]) * Index.multiLvExp * GameControl.tokuseiControl.upgradeBaseMulti;
				break;
			case 1:
				// skillLv
				lv [i] = slm.skillLevel;
                // The exponent is reqSkillLvExp plus expSkillLvExp per level, so each character
                // sets its own cost growth.
                nextExp[i] = Mathf.Pow(Index.baseLvExp, param.reqSkillLvExp + param.expSkillLvExp * lv[i]) * Index.multiSkillLvExp * GameControl.tokuseiControl.upgradeSkillMulti;
				break;
			case 2:
				// tokuseiLv
				lv [i] = slm.tokuseiLevel;
                nextExp[i] = Mathf.Pow(lv[i] + 1, param.expTokuseiLvExp) * param.multiTokuseiLvExp * GameControl.tokuseiControl.upgradeTokuseiMulti;
                // A zero or negative cost, such as from a multiTokuseiLvExp of 0, becomes 1.
                if (nextExp[i] <= 0) {
                    nextExp[i] = 1;
                }
                break;
			}
            lvText[i].text = "Lv : " + lv[i];
            // A skill or trait named as none disables that button and shows "-" instead of a cost.
            if (i == 1 && param.skillName == "スキル：なし") {
                lvUpButtons[i].GetComponent<Button>().enabled = false;
                nextExpText[i].text = "-";
            } else if (i == 2 && param.tokuseiName == "特性：なし") {
                lvUpButtons[i].GetComponent<Button>().enabled = false;
                nextExpText[i].text = "-";
            } else {
                lvUpButtons[i].GetComponent<Button>().enabled = true;
                nextExpText[i].text = UnitConversion.ManSenConversion(nextExp[i]);
            }
            int cooldown = param.GetSkillCooldown();
            // Shows minutes and two-digit seconds, so 125 becomes "2 : 05"; a cooldown of 0 shows
            // "?".
            cooldownText.text = cooldown == 0 ? "?" : cooldown / 60 + " : " + (cooldown % 60).ToString("00");

		}
	}

    float keikaTime;
    int lastSelect;
    bool triger;

    public void PushDown(int select) {
        // Restarts the timer, so the first repeat comes kijunTime after the press (0.2 s before
        // any PushUp).
        keikaTime = 0f;
        lastSelect = select;
        triger = true;
    }

    float kijunTime = 0.2f;
    public float kasokuTime = 0.96f;

    public void PushUp() {
        // Resets the delay for the next hold. With kasokuTime 0.96 the waits run 0.3, 0.288, about
        // 0.276 s and so on.
        kijunTime = 0.3f;
        triger = false;
    }

    /// <summary>
    /// レベルアップ時、レベルアップボタンの表示を明るくする（押せるようにする）
    /// </summary>
    public void CheckButtonEnable ()
    {

        for (int i = 0; i < 3; i++) {
            Color color = lvUpButtons[i].GetComponent<Image> ().color;
            double exp;
            if (i != 2) {
                exp = GameControl.expControl.GetExp ();
            } else {
                exp = GameControl.ticketControl.GetTicket ();
            }
            // A button gets full opacity only when its track is affordable and its skill or trait
            // exists; otherwise alpha is 0.7.
            if (nextExp[i] <= exp && !(i == 1 && param.skillName == "スキル：なし") && !(i == 2 && param.tokuseiName == "特性：なし")) {
                color.a = 1f;
            } else {
                color.a = 0.7f;
            }
            lvUpButtons[i].GetComponent<Image> ().color = color;

        }
    }

    public IEnumerator CheckButtonCoroutine () {
        while (true) {
            yield return new WaitForSeconds (1f);
            // Checks only while menu 0 is open. The loop stops when this object is disabled, and
            // OnEnable starts it again.
            if (GameControl.menuControl.selectedMenu == 0 && GameControl.menuControl.menuOpen) {
                CheckButtonEnable ();
            }
        }
    }

    public AudioClip levelUpSound;
    AudioSource audioSource;
}
