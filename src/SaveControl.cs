/*
 * Writes the game's state to ten ES2 keys and reads it back. Save gathers values from the
 * controllers reached through GameControl and stores each group under its own key, mostly as flat
 * int, double, string or DateTime lists. Each Load method reads the same key and pushes the values
 * back by position, so the order of the Add calls in a save method is the format its load method
 * depends on. Start launches a coroutine that saves on a fixed cycle unless
 * GameControl.restoreData is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SaveControl : MonoBehaviour {

    /// <summary>
    /// Buffers shared by the matching save and load methods; every save assigns a fresh list before
    /// filling it.
    /// </summary>
    List<int> soukoData;
    List<int> memberData;
    List<int> quickData;
    List<int> etcData;
    List<System.DateTime> dateTime;
    List<int> jissekiData;
    List<double> doubleData;
    List<string> zukanData;

    /// <summary>
    /// Stride of one warehouse record in soukoData: seven ints per entry, in the order
    /// SaveSoukoData writes them. With two entries the list holds 14 values, and LoadSoukoData
    /// reads records starting at 0 and 7.
    /// </summary>
    int soukoDataNum = 7;

    //セーブデータのファイル名
    string soukoDataFileName = "soukoData";
    string memberDataFileName = "memberData";
    string quickDataFileName = "quickData";
    string expDataFileName = "expData";
    string etcDataFileName = "etcData";
    string savedDateFileName = "savedDate";
    string jissekiDataFileName = "jissekiData";
    string doubleDataFileName = "doubleData";
    string zukanDataFileName = "zukanData";
    string tutorialDataFileName = "tutorialData";

    //セーブデータがあったかどうか
    bool saveExists;

    /// <summary>
    /// Anchor time read by LoadSavedDate. Before any load it holds DateTime's default minimum
    /// value, so the future-time check in SaveSavedDate falls through to the current time.
    /// </summary>
    System.DateTime tempDateTime;

    /// <summary>
    /// Periodic saving starts only when GameControl.restoreData is false; otherwise data is written
    /// only through direct calls to Save.
    /// </summary>
    public void Start() {
        if (!GameControl.restoreData) {
            StartCoroutine(SaveCoroutine());
        }
    }

    IEnumerator SaveCoroutine() {
        // The loop waits before each save, so the first save comes after Index.saveDelaySec plus
        // one Index.saveCycleSec; the loop itself has no exit.
        yield return new WaitForSeconds(Index.saveDelaySec);
        while (true) {
            yield return new WaitForSeconds(Index.saveCycleSec);
            Save();
        }
    }

    /// <summary>
    /// Each call rewrites every key, whether or not its data changed.
    /// </summary>
    public void Save() {
        SaveSoukoData();
        SaveMemberData();
        SaveQuickData();
        SaveExpData();
        SaveEtcData();
        SaveSavedDate();
        SaveJissekiData();
        SaveDoubleData();
        SaveZukanData();
        SaveTutorialData();
    }

    /// <summary>
    /// Seven values per entry, with favorite stored as 1 or 0. Changing this order or count needs
    /// the same change in LoadSoukoData and soukoDataNum.
    /// </summary>
    public void SaveSoukoData() {
        soukoData = new List<int>();
        foreach (var souko in GameControl.memberSoukoControl.soukoList) {
            soukoData.Add(souko.soukoIndex);
            soukoData.Add(souko.paramManIndex);
            soukoData.Add(souko.baseLevel);
            soukoData.Add(souko.skillLevel);
            soukoData.Add(souko.tokuseiLevel);
            soukoData.Add(souko.tenseiLevel);
            soukoData.Add(souko.favorite ? 1 : 0);
        }
        ES2.Save(soukoData, soukoDataFileName);
    }
    public void SaveMemberData() {
        memberData = new List<int>();
        foreach (var index in GameControl.memberSoukoControl.membersIndex) {
            memberData.Add(index);
        }
        ES2.Save(memberData, memberDataFileName);
    }
    public void SaveQuickData() {
        quickData = new List<int>();
        foreach (var index in GameControl.memberSoukoControl.quickIndex) {
            quickData.Add(index);
        }
        ES2.Save(quickData, quickDataFileName);
    }
    public void SaveExpData() {
        ES2.Save(GameControl.expControl.GetExp(), expDataFileName);
    }
    /// <summary>
    /// Positional layout read by LoadEtcData: 0 stage index, 1 destroyed-enemy count, 2 diamonds, 3
    /// connect flag, 4 BGM and 5 SE volume in percent, 6 tickets, 7 soukoMaxNo, 8 plv, 9 image
    /// effect flag, 10 payHistory flag. New values belong at the end so the existing indexes keep
    /// their meaning.
    /// </summary>
    public void SaveEtcData() {
        etcData = new List<int>();
        etcData.Add(GameControl.stageControl.GetStageIndex());
        etcData.Add(GameControl.stageControl.GetDestroyEnemyNum());
        etcData.Add(GameControl.diamondControl.GetDiamond());
        if (GameControl.googlePlayControl.connectAllow) {
            etcData.Add(1);
        }
        else{
            etcData.Add(0);
        }
        // Slider values are stored as whole percents. 0.734 becomes 73 after rounding, and
        // LoadEtcData divides by 100 to get 0.73 back, so precision below one percent is lost.
        etcData.Add((int)System.Math.Round(GameControl.soundControl.bgmSlider.value * 100));
        etcData.Add((int)System.Math.Round(GameControl.soundControl.seSlider.value * 100));
        etcData.Add(GameControl.ticketControl.GetTicket());
        etcData.Add(GameControl.memberSoukoControl.soukoMaxNo);
        etcData.Add(GameControl.playerLevelControl.plv);
        etcData.Add(GameControl.tokuseiControl.imageEffectFlg);
        etcData.Add(GameControl.adControl.payHistory?1:0);
        ES2.Save(etcData, etcDataFileName);
    }
    /// <summary>
    /// Entry 0 is the anchor time, followed by the six last-used times and then the six usable
    /// times: 13 entries when both skill arrays have the six slots SkillControl.Awake creates.
    /// </summary>
    public void SaveSavedDate() {
        dateTime = new List<System.DateTime>();
        //経験値受取りボタンが表示されている場合
        if (GameControl.timeControl.ExpRewardsIcon.activeSelf || tempDateTime >= System.DateTime.Now) {
            dateTime.Add(GameControl.timeControl.ExpRewardsIcon.activeSelf ? GameControl.timeControl.GetFromTime() : tempDateTime);
        }
        else {
            dateTime.Add(System.DateTime.Now);
        }
        foreach (var date in GameControl.skillControl.lastSkillUsedTime) {
            dateTime.Add(date);
        }
        foreach (var date in GameControl.skillControl.skillUsableTime) {
            dateTime.Add(date);
        }

        if (!ES2.Exists(savedDateFileName)) {
            ES2.Save(dateTime, savedDateFileName);
        }
        else {
            ES2.Save(dateTime, savedDateFileName);
        }
    }
    /// <summary>
    /// The List constructor copies the elements, so later changes to indexes do not touch this
    /// buffer.
    /// </summary>
    public void SaveJissekiData() {
        jissekiData = new List<int>(GameControl.jissekiControl.indexes);
        ES2.Save(jissekiData, jissekiDataFileName);
    }
    public void SaveDoubleData() {
        doubleData = new List<double>();
        doubleData.Add(GameControl.jissekiControl.maxStage);
        doubleData.Add(GameControl.jissekiControl.enemyNum);
        doubleData.Add(GameControl.jissekiControl.bossNum);
        doubleData.Add(GameControl.jissekiControl.tenseiNum);
        doubleData.Add(GameControl.jissekiControl.maxTapDamage);
        doubleData.Add(GameControl.jissekiControl.maxCurrentDps);
        doubleData.Add(GameControl.jissekiControl.tapNum);
        doubleData.Add(GameControl.jissekiControl.skillUseNum);
        doubleData.Add(GameControl.jissekiControl.levelUpNum);
        doubleData.Add(GameControl.jissekiControl.bigEnemyNum);
        doubleData.Add(GameControl.jissekiControl.criticalDamageNum);
        doubleData.Add(GameControl.jissekiControl.gouseiNum);
        doubleData.Add(GameControl.jissekiControl.gatyaNum);
        doubleData.Add(GameControl.jissekiControl.adPlayNum);
        ES2.Save(doubleData, doubleDataFileName);
    }
    public void SaveZukanData() {
        // Stored directly without a buffer; LoadZukanData reads it back as a string list.
        ES2.Save(GameControl.zukanControl.getList,zukanDataFileName);
    }
    public void SaveTutorialData() {
        ES2.Save(GameControl.tutorialControl.doneFlgs, tutorialDataFileName);
    }

    /// <summary>
    /// Loaders run in a fixed order, and each one returns early when its key is absent, so a
    /// partial save restores only the groups it has. The result is true once any loader has found
    /// its key.
    /// </summary>
    public bool Load() {
        LoadSoukoData();
        LoadMemberData();
        LoadQuickData();
        LoadExpData();
        LoadEtcData();
        LoadSavedDate();
        LoadJissekiData();
        LoadDoubleData();
        LoadZukanData();
        LoadTutorialData();
        return saveExists;
    }

    public void LoadSoukoData() {
        if (!ES2.Exists("soukoData")) {
            return;
        }
        saveExists = true;

        // The list is replaced, not appended to, before entries are added through AddSoukoList.
        // The stored count must be a multiple of soukoDataNum, or the last record reads past the
        // end.
        GameControl.memberSoukoControl.soukoList = new List<SoukoLevelManagement>();
        soukoData = ES2.LoadList<int>(soukoDataFileName);
        for (int i = 0; i < soukoData.Count; i += soukoDataNum) {
            SoukoLevelManagement souko = new SoukoLevelManagement(soukoData[i], soukoData[i + 1], soukoData[i + 2], soukoData[i + 3], soukoData[i + 4], soukoData[i + 5], soukoData[i + 6] == 1 ? true : false);
            GameControl.memberSoukoControl.AddSoukoList(souko);
        }
    }
    public void LoadMemberData() {
        if (!ES2.Exists("memberData")) {
            return;
        }
        saveExists = true;

        memberData = ES2.LoadList<int>(memberDataFileName);
        // Values are written by position into the existing membersIndex array and the matching
        // icon objects, so the stored list cannot be longer than either. SetMemberInfo runs only
        // after all slots are filled.
        for (int i = 0; i < memberData.Count; i++) {
            GameControl.memberSoukoControl.membersIndex[i] = memberData[i];
            GameControl.membersIconObject[i].GetComponent<SoukoIconControl>().index = memberData[i];
        }
        GameControl.memberSoukoControl.SetMemberInfo();
    }
    public void LoadQuickData() {
        if (!ES2.Exists("quickData")) {
            return;
        }
        saveExists = true;

        quickData = ES2.LoadList<int>(quickDataFileName);
        for (int i = 0; i < quickData.Count; i++) {
            // Written by position into the existing quickIndex array, so the stored count must fit
            // its length.
            GameControl.memberSoukoControl.quickIndex[i] = quickData[i];
        }
    }
    public void LoadExpData() {
        if (!ES2.Exists("expData")) {
            return;
        }
        saveExists = true;
        GameControl.expControl.SetExp(ES2.Load<double>(expDataFileName));
    }
    public void LoadEtcData() {
        if (!ES2.Exists("etcData")) {
            return;
        }
        saveExists = true;

        etcData = ES2.LoadList<int>(etcDataFileName);
        // Indexes follow the layout written by SaveEtcData, so a list shorter than eleven entries
        // fails partway through.
        GameControl.stageControl.SetStageIndex(etcData[0]);
        GameControl.stageControl.SetDestroyEnemyNum(etcData[1]);
        // Both the before value and the current value of diamonds are set to the stored count.
        GameControl.diamondControl.SetBeforeDiamond(etcData[2]);
        GameControl.diamondControl.SetDiamond(etcData[2]);
        // Only a stored 1 connects and sets connectAllow; any other value leaves connectAllow as
        // it was.
        if (etcData[3]==1){
            GameControl.googlePlayControl.ConnectGooglePlay();
            GameControl.googlePlayControl.connectAllow = true;
        }
        // A stored 50 restores 0.5 to both the slider and the mixer volume.
        GameControl.soundControl.bgmSlider.value = etcData[4] / 100f;
        GameControl.soundControl.SetBGMVolume(etcData[4] / 100f);
        GameControl.soundControl.seSlider.value = etcData[5] / 100f;
        GameControl.soundControl.SetSEVolume(etcData[5] / 100f);
        GameControl.ticketControl.SetTicket(etcData[6]);
        GameControl.memberSoukoControl.soukoMaxNo = etcData[7];
        GameControl.playerLevelControl.plv = etcData[8];
        GameControl.tokuseiControl.SetImageEffectFlg(etcData[9]);
        // Only a stored 1 marks the player as paying and hides the banner; 0 leaves payHistory
        // unchanged.
        if (etcData[10]==1) {
            GameControl.adControl.payHistory = true;
            GameControl.adControl.HideBanner();
        }
    }
    public void LoadSavedDate() {
        if (!ES2.Exists("savedDate")) {
            return;
        }
        saveExists = true;

        dateTime = ES2.LoadList<System.DateTime>(savedDateFileName);
        // Kept so the next save can retain this time while it lies ahead of the clock.
        tempDateTime = dateTime[0];
        // GetExp is called right after the anchor is set, so it runs against the loaded time.
        GameControl.timeControl.SetFromTime(dateTime[0]);
        GameControl.timeControl.GetExp();
        // Entries 1–6 go to lastSkillUsedTime[0–5] and entries 7–12 go to skillUsableTime[0–5],
        // matching SaveSavedDate's order, so the stored list needs 13 entries.
        for (int i = 1; i < 7; i++) {
            GameControl.skillControl.lastSkillUsedTime[i - 1] = dateTime[i];
        }
        for (int i = 7; i < 13; i++) {
            GameControl.skillControl.skillUsableTime[i - 7] = dateTime[i];
        }

    }
    public void LoadJissekiData() {
        if (!ES2.Exists(jissekiDataFileName)) {
            return;
        }
        saveExists = true;

        // ToArray replaces the whole array, so its length follows the stored list.
        GameControl.jissekiControl.indexes = ES2.LoadList<int>(jissekiDataFileName).ToArray();
    }
    public void LoadDoubleData() {
        if (!ES2.Exists(doubleDataFileName)) {
            return;
        }
        saveExists = true;

        // Indexes 0–13 follow the order of SaveDoubleData.
        doubleData = ES2.LoadList<double>(doubleDataFileName);
        GameControl.jissekiControl.maxStage = doubleData[0];
        GameControl.jissekiControl.enemyNum = doubleData[1];
        GameControl.jissekiControl.bossNum = doubleData[2];
        GameControl.jissekiControl.tenseiNum = doubleData[3];
        GameControl.jissekiControl.maxTapDamage = doubleData[4];
        GameControl.jissekiControl.maxCurrentDps = doubleData[5];
        GameControl.jissekiControl.tapNum = doubleData[6];
        GameControl.jissekiControl.skillUseNum = doubleData[7];
        GameControl.jissekiControl.levelUpNum = doubleData[8];
        GameControl.jissekiControl.bigEnemyNum = doubleData[9];
        GameControl.jissekiControl.criticalDamageNum = doubleData[10];
        GameControl.jissekiControl.gouseiNum = doubleData[11];
        GameControl.jissekiControl.gatyaNum = doubleData[12];
        GameControl.jissekiControl.adPlayNum = doubleData[13];
    }
    public void LoadZukanData() {
        if (!ES2.Exists(zukanDataFileName)) {
            return;
        }
        saveExists = true;

        zukanData = ES2.LoadList<string>(zukanDataFileName);
        // Names are added through AddZukan on top of whatever the zukan control already holds; the
        // list is not cleared first.
        foreach (var zukan in zukanData) {
            GameControl.zukanControl.AddZukan(zukan);
        }
    }
    public void LoadTutorialData() {
        if (!ES2.Exists(tutorialDataFileName)) {
            return;
        }
        saveExists = true;

        // The flag array is replaced as a whole, taking the stored length.
        GameControl.tutorialControl.doneFlgs = ES2.LoadArray<bool>(tutorialDataFileName);
    }
}
