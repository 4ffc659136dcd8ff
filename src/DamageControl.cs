using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Deals the party's damage to the enemy through hpControl.Damage: a tap (mouse down above
/// outRange, while enabled and an enemy is shown; a held button keeps hitting while
/// SkillControl.swipeEnabled) hits for the party's tap damage, and the party's DPS hits once a
/// second. Also counts taps, criticals and the highest tap, and measures the real DPS every
/// Index.dpsCalcTime seconds.
/// </summary>
public class DamageControl : MonoBehaviour {

    // ダメージ数字のプレハブ（Text付き）
    public GameObject damageTextPrefab;
    // ダメージ数字が消えるまでの時間
    public float damageTextTime = 0.8f;
    public Color criticalColor = new Color(1f, 0.35f, 0.2f);

    // 画面下からこの高さまでのタップは敵に当たらない（パーティ・メニューの領域）
    public float outRange = 0f;

    private bool damageEnabled;
    // パーティ枠ごとの基本ダメージ（MemberSoukoControl.SetMemberInfo がセットする）
    private double[] tapDamage = new double[6];
    private double[] dpsDamage = new double[6];

    private float dpsTime;
    private float swipeTime;
    private float calcTime;
    private double calcDamage;
    private int tapDiamondCount;

    void Update() {
        // タップ（スワイプスキル中は押しっぱなしでも連続ダメージ）
        if (CheckDamage() && Input.mousePosition.y > outRange) {
            if (Input.GetMouseButtonDown(0)) {
                swipeTime = 0f;
                Tap();
            }
            else if (Input.GetMouseButton(0) && GameControl.skillControl.swipeEnabled) {
                swipeTime += Time.deltaTime;
                if (swipeTime >= Index.damageTime) {
                    swipeTime = 0f;
                    Tap();
                }
            }
        }

        // パーティのDPSを1秒ごとに与える
        dpsTime += Time.deltaTime;
        if (dpsTime >= 1f) {
            dpsTime -= 1f;
            double dps = GetDpsDamage();
            if (dps > 0) {
                Damage(dps, false);
            }
        }

        // 実際に与えたDPSを計測して実績に残す
        calcTime += Time.deltaTime;
        if (calcTime >= Index.dpsCalcTime) {
            double currentDps = calcDamage / calcTime;
            if (currentDps > GameControl.jissekiControl.maxCurrentDps) {
                GameControl.jissekiControl.maxCurrentDps = currentDps;
            }
            calcTime = 0f;
            calcDamage = 0;
        }
    }

    /// <summary>
    /// One tap; with the tap rush skill it counts as 1 + tapRushKeisuu taps (the fraction as a
    /// chance of one more).
    /// </summary>
    private void Tap() {
        int tapCount = 1;
        SkillControl sc = GameControl.skillControl;
        if (sc.tapRushEnabled) {
            float extra = sc.tapRushKeisuu;
            tapCount += (int)Mathf.Floor(extra);
            if (Random.value < extra - Mathf.Floor(extra)) {
                tapCount++;
            }
        }
        for (int i = 0; i < tapCount && damageEnabled; i++) {
            TapOnce();
        }
    }

    private void TapOnce() {
        JissekiControl jc = GameControl.jissekiControl;
        TokuseiControl tc = GameControl.tokuseiControl;
        SkillControl sc = GameControl.skillControl;

        double damage = GetTapDamage();
        bool critical = Random.value < GetCriticalChance();
        if (critical) {
            damage *= Index.baseCriticalTimes * tc.criticalDamageMulti;
            jc.criticalDamageNum++;
        }
        jc.tapNum++;
        if (damage > jc.maxTapDamage) {
            jc.maxTapDamage = damage;
        }

        // 経験値ラッシュ：タップごとに敵一体分の経験値の expRushKeisuu 倍
        if (sc.expRushEnabled) {
            StageControl stc = GameControl.stageControl;
            GameControl.expControl.AddExp(Calc.CalcExp(stc.GetBossFlg(), stc.GetChesterFlg(), GameControl.hpControl.GetHPMax(), stc.GetStageIndex() + 1) * sc.expRushKeisuu);
        }

        // 特性：tapDiamond 回タップごとにダイヤ1つ
        if (tc.tapDiamondFlg) {
            tapDiamondCount++;
            if (tapDiamondCount >= tc.tapDiamond) {
                tapDiamondCount = 0;
                GameControl.diamondControl.AddDiamond(1);
            }
        }

        Hit(damage, true, critical);
    }

    /// <summary>
    /// Damage from a skill or the DPS, only while damage is enabled and an enemy is shown. labelFlg
    /// shows the number; criticalFlg lets it be a critical. A negative damage heals.
    /// </summary>
    public bool Damage(double damage, bool labelFlg) {
        return Damage(damage, labelFlg, false);
    }
    public bool Damage(double damage, bool labelFlg, bool criticalFlg) {
        if (!CheckDamage()) {
            return false;
        }
        bool critical = false;
        if (criticalFlg && damage > 0 && Random.value < GetCriticalChance()) {
            critical = true;
            damage *= Index.baseCriticalTimes * GameControl.tokuseiControl.criticalDamageMulti;
            GameControl.jissekiControl.criticalDamageNum++;
        }
        return Hit(damage, labelFlg, critical);
    }

    private bool Hit(double damage, bool labelFlg, bool critical) {
        if (damage > 0) {
            calcDamage += damage;
            if (labelFlg) {
                ShowDamageText(damage, critical);
            }
        }
        return GameControl.hpControl.Damage(damage);
    }

    // 会心率 = 基本 + 特性 + スキル
    private double GetCriticalChance() {
        return Index.baseCriticalChance + GameControl.tokuseiControl.criticalChance + GameControl.skillControl.skillCriticalChance;
    }

    /// <summary>
    /// The number appears at a random point of the d_x1…d_x2 × d_y1…d_y2 box under the damage
    /// label and goes away after damageTextTime.
    /// </summary>
    private void ShowDamageText(double damage, bool critical) {
        GameObject label = (GameObject)Instantiate(damageTextPrefab);
        label.transform.SetParent(GameControl.menuControl.damageLabel.transform, false);
        label.GetComponent<RectTransform>().anchoredPosition = new Vector2(Random.Range(Index.d_x1, Index.d_x2), Random.Range(Index.d_y1, Index.d_y2));
        Text text = label.GetComponent<Text>();
        text.text = UnitConversion.ManSenConversion(damage) + (critical ? "!" : string.Empty);
        if (critical) {
            text.color = criticalColor;
        }
        label.SetActive(true);
        Destroy(label, damageTextTime);
    }

    // ダメージは有効で、敵が出ている間だけ当たる（倒してから次の敵が出るまでやステージ切り替え中は当たらない）
    private bool CheckDamage() {
        EnemyControl ec = GameControl.enemyControl;
        return damageEnabled && ec.instantiateEnemys[ec.GetEnemyIndex()] != null;
    }

    public void SetDamageEnabled(bool tf) {
        damageEnabled = tf;
    }

    public void SetTapDamage(int slot, double damage) {
        tapDamage[slot] = damage;
    }
    public void SetDpsDamage(int slot, double damage) {
        dpsDamage[slot] = damage;
    }

    /// <summary>
    /// The party's tap damage with the skill (slot and all) and trait (tap and all) multipliers.
    /// </summary>
    public double GetTapDamage() {
        double sum = 0;
        for (int i = 0; i < tapDamage.Length; i++) {
            sum += GetTapDamage(i);
        }
        return sum;
    }

    // 枠 slot のメンバーのタップダメージ（空き枠は 0）
    public double GetTapDamage(int slot) {
        if (!CheckSlot(slot)) {
            return 0;
        }
        SkillControl sc = GameControl.skillControl;
        TokuseiControl tc = GameControl.tokuseiControl;
        return tapDamage[slot] * sc.skillTapTimes[slot] * sc.skillAllTapTimes * tc.tapDamageMulti * tc.allDamageMulti;
    }

    // パーティ全体のDPS（スキル・特性の倍率込み）
    public double GetDpsDamage() {
        SkillControl sc = GameControl.skillControl;
        TokuseiControl tc = GameControl.tokuseiControl;
        double sum = 0;
        for (int i = 0; i < dpsDamage.Length; i++) {
            if (CheckSlot(i)) {
                sum += dpsDamage[i] * sc.skillDpsTimes[i];
            }
        }
        return sum * sc.skillAllDpsTimes * tc.dpsDamageMulti * tc.allDamageMulti;
    }

    public float GetOutRange() {
        return outRange;
    }
    public void SetOutRange(float range) {
        outRange = range;
    }

    /// <summary>
    /// SetMemberInfo skips empty slots, so a slot emptied later keeps its old value here; only
    /// slots that still hold a stored member count.
    /// </summary>
    private bool CheckSlot(int slot) {
        MemberSoukoControl msc = GameControl.memberSoukoControl;
        int index = msc.membersIndex[slot];
        return index >= 0 && msc.soukoList.Exists(x => x.soukoIndex == index);
    }
}
