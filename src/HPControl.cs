/*
 * Holds one enemy's HP as a double, seeded from the current stage index, and refreshes the text
 * label and slider after each change. Damage kills the enemy, disables damage input and reports
 * true once HP would fall below one.
 */
using UnityEngine;
using UnityEngine.UI;

public class HPControl : MonoBehaviour{
    // HP管理(Control内で計算に使うHPはdouble。Text表示用のは万・千表示に変換する)
    private double hp, hpMax;
    public Text hpText;
    public Slider hpSlider;
    public Text enemyText;

    // HPをセットするメソッド
    public void SetDefaultHp(){
        hp = Calc.CalcHp(GameControl.stageControl.GetStageIndex());
        hpMax = hp;
        ReloadHpText();
    }
    // ダメージを受けるメソッド
    public bool Damage(double damage){
        bool killFlg = false;
        // A remainder under one counts as a kill: hp 10 and damage 9.5 gives 10 < 10.5.
        if(hp < damage + 1){
            hp = 0;
            GameControl.damageControl.SetDamageEnabled(false);
            GameControl.stageControl.DestroyEnemy();
            killFlg = true;
        }else if(hp - damage > hpMax){
            hp = hpMax;
        }else{
            hp -= damage;
        }
        ReloadHpText();
        return killFlg;
    }
    // HP表示を更新するメソッド
    private void ReloadHpText(){
        hpText.text =
            UnitConversion.HanToZenNum(
                UnitConversion.ManSenConversion(
                    System.Math.Floor(hp)
                )
            );
        hpSlider.value = (float)(hp/hpMax);
    }
    // Getter & Setter
    public double GetHP(){
        return hp;
    }
    /// <summary>
    /// The setters leave the display stale until the next refresh.
    /// </summary>
    public void SetHP(double hp){
        this.hp = hp;
    }
    public double GetHPMax(){
        return hpMax;
    }
    public void SetHPMax(double hpMax){
        this.hpMax = hpMax;
    }
}
