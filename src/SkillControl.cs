/*
 * Runs the six member skill slots. A tap on a slot either fires that member's skill, shows its
 * remaining cooldown, or selects the member, and a fired skill plays a sound plus a particle and
 * flash effect. Cooldowns are kept in two DateTime arrays that SaveControl stores and restores.
 * The class also shows a four-choice quiz, checks the answer, and opens a separate panel through
 * NothingStart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillControl : MonoBehaviour {
    //スキル使用可能かどうか
    public bool skillUseEnabled = true;
    public double skillAllTapTimes = 1;
    public double skillAllDpsTimes = 1;

    public float chesterUp = 1f;
    public float bossUp = 1f;
    public float allUp = 1f;

    //最後にスキルを使った時間
    public System.DateTime[] lastSkillUsedTime;
    //スキルが使用可能になる時間
    public System.DateTime[] skillUsableTime;
    //スキル使用可能までの時間を表示するスクリプトのリスト
    public SkillReuseTime[] skillReuseTime;

    //クイズ関係のオブジェクト
    public GameObject quizObject;
    public GameObject seikaiObject;
    public GameObject huseikaiObject;
    public Text[] quizText;

    //さんさんオブジェクト
    public GameObject nothingObject;

    //各スキル時間とその倍率の格納される場所
    public double[] skillTapTimes;
    public double[] skillDpsTimes;
    public bool swipeEnabled;
    public float skillCriticalChance;
    public bool expRushEnabled;
    //スキル効果：経験値獲得効果の倍率
    public float expRushKeisuu;
    public bool tapRushEnabled;
    public float tapRushKeisuu;
    //ランダムに反魂を合成する
    public bool randomColorFlg;

    //広告タイマーを２分減らすスキル
    public bool adShortFlg;

    //スキルのON/OFFを制御する際のパーティクル
    public SkillFlashAnimation sfa;

    [SerializeField] AudioClip skillSound;
    AudioSource audioSource;

    public GameObject[] particles;
    public Image[] flashes;

    void Awake() {
        // Both arrays are fixed at six slots and start at the current time, so each skill becomes
        // usable as soon as the clock passes Awake. LoadSavedDate overwrites them by position.
        lastSkillUsedTime = new System.DateTime[] { System.DateTime.Now, System.DateTime.Now, System.DateTime.Now, System.DateTime.Now, System.DateTime.Now, System.DateTime.Now };
        skillUsableTime = new System.DateTime[] { System.DateTime.Now, System.DateTime.Now, System.DateTime.Now, System.DateTime.Now, System.DateTime.Now, System.DateTime.Now };
        audioSource = GetComponent<AudioSource>();
    }

    public void UseSkill(int i) {
        // Nothing happens unless the member assigned to slot i appears in soukoList.
        if (GameControl.memberSoukoControl.soukoList.Exists(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i])) {
            // A member with skill level 0, or any member while skillUseEnabled is false, goes to
            // the selection branch instead.
            if (skillUseEnabled && GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel > 0) {
                if (skillUsableTime[i] < System.DateTime.Now) {
                    lastSkillUsedTime[i] = System.DateTime.Now;
                    // The cooldown length is the number of seconds returned by the member's
                    // UseSkill. A return of 30 makes the slot usable again 30 seconds from now.
                    skillUsableTime[i] = System.DateTime.Now.AddSeconds(GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).UseSkill(i));
                    GameControl.jissekiControl.skillUseNum++;
                    audioSource.PlayOneShot(skillSound);
                    StartCoroutine(EffectCoroutine(i));
                }
                else {
                    // During cooldown the tap only starts the remaining-time display for that
                    // slot.
                    skillReuseTime[i].StartCalcTime();
                }
            }
            else {
                if (GameControl.memberSoukoControl.memberSelectEnabled) {
                    GameControl.memberSoukoControl.selectedMember = i;
                    GameControl.memberSoukoControl.SetMemberColor(true);
                    GameControl.soundControl.PlayClickSE();
                }
            }
        }
    }

    //クイズ用
    string[,] quizStr = new string[,] { {"2009年に「単独でもっとも多くのキャラクター数を誇るアニメ」としてギネスにより世界記録に認定された作品は？","ドラえもん","ポケットモンスター","クレヨンしんちゃん","アンパンマン"},
        {"次のうち「週刊少年ジャンプ」のキーワードでないのは？","根性","友情","勝利","努力" },
        {"いわゆる「コナミコマンド」とよばれるのはどれ？","↑↑↓↓←→←→ＢＡ","↑↑↓↓→→←←ＢＡ","↑↑↓↓←←→→ＢＡ","↑↑↓↓→←→←ＢＡ" },
        {"ゲーム「メタルギア」シリーズを手掛けたゲームデザイナーは？","名越稔洋","桜井政博","小島秀夫","日野晃博" },
        {"ファミコン名人の高橋名人はどこの会社の名人だった？","テクモ","ハドソン","バンダイ","ナムコ" },
        {"カプコンの格闘ゲーム『ストリートファイター』第１作のラスボスといえば？","バルログ","サガット","豪鬼","ベガ" },
        {"ゲーム『テトリス』で落下してくるブロックピースは全部で何種類？","6種類","7種類","8種類","9種類" },
        {"漫画『ドラえもん』でドラえもんの元々の体の色は何色だった？","緑色","白色","赤色","黄色" },
        {"「テニスの王子様」の越前リョーマの学年はどれでしょう？","中学1年生","中学2年生","高校1年生","高校2年生" },
        {"初代「ポケモン」は日本では「赤緑」バージョンが発売されましたがアメリカで発売された色は？","赤緑","緑青","赤青","赤黄" },
        {"雑誌「週刊少年サンデー」の発売日は毎週何曜日？" ,"月曜日","水曜日","金曜日","日曜日" },
        {"次のうち、ジブリ史上で興業収入が最も多かったのは？","もののけ姫","風立ちぬ","千と千尋の神隠し","ハウルの動く城" },
    };
    int quizNum;
    /// <summary>
    /// Correct choice for each quiz row, 0-based among the four choices that follow the question in
    /// that row.
    /// </summary>
    int[] ansNum = new int[] { 3, 0, 0, 2, 1, 1, 1, 3, 0, 2, 1, 2 };
    string[] ansIndex = new string[] { "A ", "B ", "C ", "D " };

    public void QuizStart() {
        // The upper bound is exclusive, so every row of quizStr can be asked.
        quizNum = Random.Range(0, quizStr.GetLength(0));
        // Column 0 fills quizText[0] with the question, and columns 1–4 fill quizText[1–4] with
        // the choices. quizText[5] is kept for showing the correct answer after a miss.
        for (int i = 0; i < 5; i++) {
            quizText[i].text = quizStr[quizNum, i];
        }
        quizObject.SetActive(true);
    }

    public void QuizAnswer(int i) {
        // i is the 0-based choice, compared directly with ansNum.
        if (ansNum[quizNum] == i) {
            seikaiObject.SetActive(true);
        }
        else {
            // The answer text sits one column to the right of its choice index because column 0
            // holds the question. With answer 2, the line is ansIndex[2] followed by column 3.
            quizText[5].text = ansIndex[ansNum[quizNum]] + quizStr[quizNum, ansNum[quizNum] + 1];
            huseikaiObject.SetActive(true);
        }
    }

    public void NothingStart() {
        nothingObject.SetActive(true);
    }

    IEnumerator EffectCoroutine(int i) {
        particles[i].SetActive(true);

        // The particle plays alone for 0.4 seconds before the flash starts.
        yield return new WaitForSeconds(0.4f);

        // The fade starts from the image's current alpha and rises in steps of 0.1, each waiting
        // at least 0.01 seconds, until full opacity. It then turns the particle off and steps back
        // down to zero.
        Color changedColor = flashes[i].color;

        while (changedColor.a < 1.0f) {
            changedColor.a += 0.1f;
            yield return new WaitForSeconds(0.01f);
            flashes[i].color = changedColor;
        }

        particles[i].SetActive(false);

        while (changedColor.a > 0f) {
            changedColor.a -= 0.1f;
            yield return new WaitForSeconds(0.01f);
            flashes[i].color = changedColor;
        }
    }
}
