/*
 * Combines two stored entries, chosen by their soukoIndex slots, into one new result and previews
 * it before committing. ChangeResult validates the pair, fills the static paramIndex1/paramIndex2,
 * asks CalcResultIndex for the result index (which first tries the fixed pair table in
 * CheckTokusyuGousei), computes resultTensei and sets firstFlg and duplicateFlg. GouseiExecute
 * then reads those statics and the private tokuseiLvBonus, so it must follow a ChangeResult call
 * for the same selection. It either raises an existing entry's tenseiLevel or adds a new entry,
 * removes both inputs and saves. ReverseDefault puts the UI back to the sprites and text cached in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GouseiControl : MonoBehaviour {

    public Image resultImage;
    public Text resultText;
    public Image index1Image;
    public Image index2Image;
    public GameObject invalidDialog;
    /// <summary>
    /// Statics written by ChangeResult and read by CalcResultIndex and GouseiExecute, so their
    /// values are shared by every instance.
    /// </summary>
    public static int paramIndex1;  //配合パラメータ元
    public static int paramIndex2;  //配合パラメータ先
    public static int resultIndex;
    public static int resultTensei;
    /// <summary>
    /// True when the result index is not yet in zukanControl; the preview is then greyed and the
    /// name hidden.
    /// </summary>
    public static bool firstFlg;    //発見フラグ
    /// <summary>
    /// True only when paramIndex1 is above 1000 and another entry, not one of the two inputs,
    /// already has the result index; GouseiExecute then adds to that entry instead of creating one.
    /// </summary>
    public static bool duplicateFlg;    //作り直しフラグ（発見済みを作った場合）
    /// <summary>
    /// Set by CalcResultIndex and added to the new entry's tokusei level in GouseiExecute; it stays
    /// 0 for table results and plain averages.
    /// </summary>
    private int tokuseiLvBonus; //特性配合で得られるレベルと特性ポイントのボーナス
    /// <summary>
    /// A value of -1 marks an empty slot; ChangeResult and GouseiExecute do nothing while either
    /// slot is negative.
    /// </summary>
    public int soukoIndex1 = -1;
    public int soukoIndex2 = -1;
    public GameObject checkDialog;
    public Image[] gouseiIcon;
    public Text[] lvText;
    public Text[] tsText;
    public GameObject gouseiButon;
    private Sprite defaultImage;
    private string defaultText;
    private Sprite defaultIndexImage;
    private Color defaultColor;

	/// <summary>
	/// Caches the starting sprite, text and colour so ReverseDefault and the found-state branch can
	/// restore them; index1Image's sprite is reused as the empty picture for both slots.
	/// </summary>
	void Start () {
        this.defaultImage = resultImage.sprite;
        this.defaultText = resultText.text;
        this.defaultIndexImage = index1Image.sprite;
        this.defaultColor = resultImage.color;
	}
	
    //配合先の図鑑番号取得
	public void ChangeResult() {
        //空いている場合はreturn
        if (soukoIndex1 < 0 || soukoIndex2 < 0) return;

        //違うもの同士じゃなかったらreturn
        if (soukoIndex1 == soukoIndex2) {
            // Choosing the same slot twice clears both slots and shows invalidDialog.
            ReverseDefault(true);
            return;
        }

        // Find returns null when no entry has that index, and the next lines would then fail, so
        // both slots must refer to existing entries.
        SoukoLevelManagement sl1 = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == soukoIndex1);
        SoukoLevelManagement sl2 = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == soukoIndex2);
        paramIndex1 = sl1.paramManIndex;
        paramIndex2 = sl2.paramManIndex;

        // Rejects pairs that mix an index above 1000 with one below 1000, and any pair with a
        // favourite entry. An index of exactly 1000 passes this check.
        if (((paramIndex1 > 1000 && paramIndex2 < 1000) ||
            (paramIndex1 < 1000 && paramIndex2 > 1000)) ||
            (sl1.favorite || sl2.favorite)) {
            ReverseDefault(true);
            return;
        }
        // Must run after paramIndex1 and paramIndex2 are set, because CalcResultIndex reads the
        // statics rather than its arguments' indices.
        resultIndex = CalcResultIndex(sl1, sl2);
        // The third argument is true only when the first input's index is below 1000.
        resultTensei = Calc.CalcTensei(sl1.tenseiLevel, sl2.tenseiLevel, paramIndex1 < 1000);
        gouseiIcon[0].sprite = index1Image.sprite;
        gouseiIcon[1].sprite = index2Image.sprite;
        lvText[0].text = "Lv. " + sl1.baseLevel;
        lvText[1].text = "Lv. " + sl2.baseLevel;
        tsText[0].text = "+" + sl1.tenseiLevel;
        tsText[1].text = "+" + sl2.tenseiLevel;
        tsText[2].text = "+" + resultTensei;

        // Loads the prefab named after the result index, e.g. "Character/-5" for a table result; a
        // missing prefab would make the next line fail.
        GameObject prefab = Resources.Load<GameObject>("Character/" + resultIndex); 
        Parameter parameter = prefab.GetComponent<Parameter>();
        resultImage.sprite = parameter.image;

        //ローカル変数だから、個別にボタンインスペクタに登録しないといけない
        gouseiIcon[2].sprite = Resources.Load<Sprite>("Character/Images/Icon/" + parameter.image.name); 

        //発見判定
        if (GameControl.zukanControl.ExistsZukan(resultIndex.ToString())) {
            resultImage.color = defaultColor;
            gouseiIcon[2].color = defaultColor;
            resultText.text = parameter.characterName;
            firstFlg = false;

            // Duplicates are only checked for indices above 1000; below 1000 duplicateFlg is
            // always false, so a new entry is created.
            if (paramIndex1 > 1000) {
                //リストの中で同じものを探す（配合に使う2体は消えるので除く）
                if (GameControl.memberSoukoControl.soukoList.Exists(x => x.paramManIndex == resultIndex && x.soukoIndex != soukoIndex1 && x.soukoIndex != soukoIndex2)) {
                    duplicateFlg = true;
                } else {
                    duplicateFlg = false;
                }
            } else {
                duplicateFlg = false;
            }

        } else {
            //色グレーに
            Color col = defaultColor;
            // Only red, green and blue are lowered to 0.1, so the alpha of defaultColor is kept.
            col.r = 0.1f;
            col.g = 0.1f;
            col.b = 0.1f;
            resultImage.color = col;
            gouseiIcon[2].color = col;
            resultText.text = "???";
            firstFlg = true;
            duplicateFlg = false;
        }
        // The button is enabled only on this path; every rejected pair goes through
        // ReverseDefault, which disables it.
        EnableGouseiButton(true);
    }

    //配合結果のマンスIndexを計算する
    public int CalcResultIndex(SoukoLevelManagement slm1, SoukoLevelManagement slm2) {
        int resultIndex;
        //登録されていない特殊配合だったら、その値を返す
        resultIndex = CheckTokusyuGousei(paramIndex1, paramIndex2);
        // Reset after the table lookup, so a table result carries no bonus and a stale bonus from
        // an earlier call never leaks.
        tokuseiLvBonus = 0;
        if (resultIndex != 0)
            return resultIndex;

        //元の数字がマイナス（特異配合）ならパラメータ元のまま
        if (paramIndex1 < 0) {
            // For example, tokuseiLevel 3 gives a bonus of 2, and the new entry's tokusei level
            // becomes 1 + 2 = 3.
            tokuseiLvBonus = slm1.tokuseiLevel - 1; //レベルボーナス
            return paramIndex1;
        }

        //先の数字がマイナス（特異配合）なら送り先の数字のまま
        if (paramIndex2 < 0) {
            tokuseiLvBonus = slm2.tokuseiLevel - 1; //レベルボーナス
            return paramIndex2;
        }

        //配合結果の数字計算
        resultIndex = (paramIndex1 + paramIndex2) / 2 + 6;

        //メスラッシュチェック
        if ((paramIndex1 < 1000 && resultIndex > 252) || (paramIndex1 > 1000 && resultIndex > 1250)) {
            // Past the range's upper limit the +6 is undone: 250 and 252 give 251 + 6 = 257, above
            // 252, so 251 is returned.
            return resultIndex - 6;
        } else {
            return resultIndex;
        }
    }

    //配合実行
    public void GouseiExecute() {
        // The same guards as ChangeResult, because the button could be pressed after the slots
        // were cleared.
        if (soukoIndex1 < 0 || soukoIndex2 < 0) return;
        if (soukoIndex1 == soukoIndex2) return;

        //図鑑の中に、作り直しフラグがOnなら(実態は送ったのでそのまま)
        if (duplicateFlg) {
            //図鑑の中から該当者を見つけて天井
            SoukoLevelManagement tenjo = GameControl.memberSoukoControl.soukoList.Find(x => x.paramManIndex == resultIndex && x.soukoIndex != soukoIndex1 && x.soukoIndex != soukoIndex2);
            //新しく出来たものが1になることを考慮して＋1
            tenjo.tenseiLevel += resultTensei + 1;

        } else {
            //倉庫インデックスを+1
            GameControl.memberSoukoControl.soukoMaxNo++;
            //新規に作成する個体
            SoukoLevelManagement slmNew = new SoukoLevelManagement(GameControl.memberSoukoControl.soukoMaxNo, resultIndex,
                                                                1, 0, 1 + tokuseiLvBonus, resultTensei, false);
            //倉庫に追加
            GameControl.memberSoukoControl.AddSoukoList(slmNew);
            // The skill is enabled at once only when the new index is listed in the member or
            // quick lists.
            if (GameControl.memberSoukoControl.CheckMember(slmNew.soukoIndex) || GameControl.memberSoukoControl.CheckQuick(slmNew.soukoIndex)) slmNew.GetParameterManagement().EnableTokusei(slmNew.soukoIndex);
        }

        // The larger soukoIndex is always removed first.
        if (soukoIndex1 > soukoIndex2) {
            GameControl.memberSoukoControl.RemoveSoukoList(soukoIndex1);
            GameControl.memberSoukoControl.RemoveSoukoList(soukoIndex2);
        } else {
            GameControl.memberSoukoControl.RemoveSoukoList(soukoIndex2);
            GameControl.memberSoukoControl.RemoveSoukoList(soukoIndex1);
        }
        // Runs after both removals, so the button box is rebuilt from the updated list.
        GameControl.memberSoukoControl.ButtonBoxChange(0);

        //配合回数
        GameControl.jissekiControl.gouseiNum++;

        // Saves after the list and the count have changed, then clears the selection without
        // showing the alert.
        GameControl.saveControl.Save();
        ReverseDefault(false);
        // Uses soukoMaxNo, which only the new-entry branch advances.
        GameControl.detailDialogControl.soukoIndex = GameControl.memberSoukoControl.soukoMaxNo;
    }


    //配合チェックダイアログ
    public void EnableCheckDialog(bool tf) {
        // Opening sets panelOpen on diamondControl and closing clears it; closing goes through the
        // dialog's own CloseDialog rather than SetActive(false).
        if (tf) {
            checkDialog.SetActive(true);
            GameControl.diamondControl.panelOpen = true;
        } else {
            checkDialog.GetComponent<DialogControl>().CloseDialog();
            GameControl.diamondControl.panelOpen = false;
        }
    }

    /// <summary>
    /// An enabled button is fully opaque and a disabled one drops to alpha 0.7; the Button
    /// component is turned on or off with it.
    /// </summary>
    void EnableGouseiButton(bool tf) {
        Image i = gouseiButon.GetComponent<Image>();
        Color c = i.color;

        //選択可能かどうかでボタンの透明度を変える
        if (tf) {
            c.a = 1.0f;
        } else {
            c.a = 0.7f;
        }
        i.color = c;
        gouseiButon.GetComponent<Button>().enabled = tf;
    }

    /// <summary>
    /// Called with true for rejected pairs to show invalidDialog, and with false after a successful
    /// combine, which also hides it.
    /// </summary>
    public void ReverseDefault(bool alertFlg) {
        resultImage.sprite = defaultImage;
        resultText.text = defaultText;
        soukoIndex1 = -1;
        soukoIndex2 = -1;
        index1Image.sprite = defaultIndexImage;
        index2Image.sprite = defaultIndexImage;
        EnableGouseiButton(false);
        invalidDialog.SetActive(alertFlg);
    }

    //特性による配合結果
    int CheckTokusyuGousei(int index1, int index2) {

        //フェローチェ
        if ((index1 == 129 && index2 == 18) || (index2 == 129 && index1 == 18)) {
            return -1;
        //コロボックル
        }else if((index1 == 237 && index2 == 43) || (index2 == 237 && index1 == 43)){
            return - 2;
        //カブトニン
        } else if ((index1 == 180 && index2 == 106) || (index2 == 180 && index1 == 106)) {
            return -4;
        //ウユニ
        } else if ((index1 == 193 && index2 == 120) || (index2 == 193 && index1 == 120)) {
            return -5;
        //ナゾナジ
        } else if ((index1 == 223 && index2 == 33) || (index2 == 223 && index1 == 33)) {
            return -6;
        //ビーチパラ
        } else if ((index1 == 240 && index2 == 112) || (index2 == 240 && index1 == 112)) {
            return -7;
        //カマパラ
        } else if ((index1 == -7 && index2 == 216) || (index2 == -7 && index1 == 216)) {
            return -8;
        //遺テルミ
        } else if ((index1 == 247 && index2 == 242) || (index2 == 247 && index1 == 242)) {
            return -9;
        //自アニキ
        } else if ((index1 == 250 && index2 == 2) || (index2 == 250 && index1 == 2)) {
            return -10;
        //水テカテカ
        } else if ((index1 == 243 && index2 == 192) || (index2 == 243 && index1 == 192)) {
            return -11;
        //電ショッキー
        } else if ((index1 == 249 && index2 == 67) || (index2 == 249 && index1 == 67)) {
            return -12;
        //草チエチエ
        } else if ((index1 == 241 && index2 == 74) || (index2 == 241 && index1 == 74)) {
            return -13;
        //炎ナダタ
        } else if ((index1 == 248 && index2 == 58) || (index2 == 248 && index1 == 58)) {
            return -14;
        //岩ガメーラ
        } else if ((index1 == 226 && index2 == 159) || (index2 == 226 && index1 == 159)) {
            return -15;
        //氷ったもち
        } else if ((index1 == 251 && index2 == 92) || (index2 == 251 && index1 == 92)) {
            return -16;
        //水カブトニン
        } else if ((index1 == -4 && index2 == -16) || (index2 == -4 && index1 == -16)) {
            return -17;
        //ナゾアンモ
        } else if ((index1 == 233 && index2 == 138) || (index2 == 233 && index1 == 138)) {
            return -18;
        //ナゾレギ
        } else if ((index1 == 224 && index2 == 110) || (index2 == 224 && index1 == 110)) {
            return -19;
        //岩ガタリアル
        } else if ((index1 == -15 && index2 == 238) || (index2 == -15 && index1 == 238)) {
            return -20;
        //草自テチャミ
        } else if ((index1 == -12 && index2 == -1) || (index2 == -12 && index1 == -1)) {
            return -21;
        //草遺エルマイム
        } else if ((index1 == -13 && index2 == -10) || (index2 == -13 && index1 == -10)) {
            return -22;
        //炎自ゴリタ
        } else if ((index1 == -8 && index2 == -2) || (index2 == -8 && index1 == -2)) {
            return -23;
        //氷草ニャッフル
        } else if ((index1 == 252 && index2 == 239) || (index2 == 252 && index1 == 239)) {
            return -24;
        //カマハネレゲ
        }else if((index1 == -6 && index2 == 147) || (index2 == -6 && index1 == 147)){
            return -25;
        //チャマイル
        } else if ((index1 == -25 && index2 == -21) || (index2 == -25 && index1 == -21)) {
            return -26;
        //レゲマイム
        } else if ((index1 == -22 && index2 == -20) || (index2 == -22 && index1 == -20)) {
            return -27;
        //レゲリアル
        } else if ((index1 == -23 && index2 == -33) || (index2 == -23 && index1 == -33)) {
            return -28;
        //水テラメール
        } else if ((index1 == -14 && index2 == 170) || (index2 == -14 && index1 == 170)) {
            return -29;
        //カブアンブル
        } else if ((index1 == -18 && index2 == -17) || (index2 == -18 && index1 == -17)) {
            return -30;
        //テルニャンク
        } else if ((index1 == -5 && index2 == 244) || (index2 == -5 && index1 == 244)) {
            return -31;
        //レギタリアル
        } else if ((index1 == -19 && index2 == 113) || (index2 == -19 && index1 == 113)) {
            return -32;
        //チャルタル
        } else if ((index1 == -27 && index2 == -26) || (index2 == -27 && index1 == -26)) {
            return -33;
        //遺パラミサイズ
        } else if ((index1 == -11 && index2 == -9) || (index2 == -11 && index1 == -9)) {
            return -34;
        //イナズママイム
        } else if ((index1 == -31 && index2 == -30) || (index2 == -31 && index1 == -30)) {
            return -35;
        //ガップルレーゾン
        } else if ((index1 == -34 && index2 == -32) || (index2 == -34 && index1 == -32)) {
            return -36;
        //テラングルナ
        } else if ((index1 == -38 && index2 == -28) || (index2 == -38 && index1 == -28)) {
            return -37;
        //ボールアンモ
        } else if ((index1 == -36 && index2 == 230) || (index2 == -36 && index1 == 230)) {
            return -38;
        //ウユフル
        }else if((index1 == -29 && index2 == -24)  || (index2 == -29 && index1 == -24)){
            return -39;
        //メトメーター
        } else if ((index1 == -39 && index2 == -35) || (index2 == -39 && index1 == -35)) {
            return -40;
        //アームスター
        } else if ((index1 == -40 && index2 == -37) || (index2 == -40 && index1 == -37)) {
            return -41;
        //ミックスチロース
        } else if ((index1 == -41 && index2 == 246) || (index2 == -41 && index1 == 246)) {
            return -42;
        //ナゾタコ
        } else if ((index1 == 144 && index2 == 66) || (index2 == 144 && index1 == 66)) {
            return -50;
        //イグサメッサ
        } else if ((index1 == 169 && index2 == 142) || (index2 == 169 && index1 == 142)) {
            return -60;
        //トンタアジ
        } else if ((index1 == 134 && index2 == 45) || (index2 == 134 && index1 == 45)) {
            return -70;
        }
        
        else if((index1 == -42 && index2 == -42)){
         return -99;
        }

        // ChangeResult's guards and CalcResultIndex treat 0 as no table match and go on to the
        // negative and average rules.
        return 0;
    }

}
