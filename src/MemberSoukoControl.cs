/*
 * Keeps the list of stored monsters and two slot arrays that point into it by soukoIndex:
 * membersIndex for the party and quickIndex for the quick row. AddSoukoList files a new monster
 * into a party slot, then a quick slot, according to the running number soukoMaxNo. It then
 * refreshes party damage and the storage page. The storage panel shows one box at a time:
 * ButtonBoxChange wraps the box number and makes every icon reload. SoukoSort reorders the list,
 * then relabels icons through ChangeIconText, and beforeSortNum carries the last key so later page
 * changes keep the same labels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class MemberSoukoControl : MonoBehaviour
{
    public List<SoukoLevelManagement> soukoList;
    /// <summary>
    /// Running count of added monsters. The callers shown increment it and use the new value as the
    /// soukoIndex, and AddSoukoList reads it to pick a slot. RemoveSoukoList leaves it unchanged.
    /// </summary>
    public int soukoMaxNo;
    /// <summary>
    /// Party slots, each holding a soukoIndex. A slot's position in the array is the position of
    /// its damage entry and of its icon in GameControl.membersIconObject.
    /// </summary>
    public int[] membersIndex;
    public int[] quickIndex;
    public bool memberSelectEnabled = false;
    /// <summary>
    /// Party icon that SetMemberColor leaves at full brightness while the others are dimmed.
    /// </summary>
    public int selectedMember = 0;
    /// <summary>
    /// Storage box currently shown, kept between 0 and the box count minus one by ButtonBoxChange.
    /// </summary>
    public int selectBoxNo = 0;
    /// <summary>
    /// Box limit used for storage capacity in SoukoMaxCheck. ButtonBoxChange uses a local of the
    /// same name that counts boxes in use.
    /// </summary>
    public int maxBoxNo = 24;
    public GameObject soukoPanelObject;
    public GameObject quickPanelObject;
    public Image iconImage;
    public Text[] soukoText;
    public Button[] sortButtons;
    public GameObject soukoAlert;
    /// <summary>
    /// Last sort key pressed, -1 until the first sort. -1 matches no case in ChangeIconText, so
    /// labels are left as they are.
    /// </summary>
    private int beforeSortNum = -1;
    /// <summary>
    /// True means descending: the list is sorted ascending and then reversed.
    /// </summary>
    private bool sortDownFlg = false;

    private void Awake()
    {
        // The list is created here, so AddSoukoList and every lookup on soukoList need Awake to
        // have run first.
        soukoList = new List<SoukoLevelManagement>();
    }

    public void AddSoukoList(SoukoLevelManagement slm)
    {
        soukoList.Add(slm);
        // Example with 5 party slots and 3 quick slots: soukoMaxNo 3 sets membersIndex[3] = 3,
        // soukoMaxNo 6 sets quickIndex[1] = 6, and soukoMaxNo 8 gets no slot and is only stored in
        // the list.
        if (soukoMaxNo < membersIndex.Length)
        {
            membersIndex[soukoMaxNo] = soukoMaxNo;
            // Tells the party icon at this position which stored monster it shows.
            GameControl.membersIconObject[soukoMaxNo].GetComponent<SoukoIconControl>().index = soukoMaxNo;
            SetMemberInfo();
        }
        else if(soukoMaxNo < membersIndex.Length + quickIndex.Length)
        {
            quickIndex[soukoMaxNo - membersIndex.Length] = soukoMaxNo;
            ReloadQuick();
        }
        // Refreshes the current storage page without moving it, which also reapplies the current
        // sort labels. Adding a monster can raise the box count by one.
        ButtonBoxChange(0);
        GameControl.zukanControl.AddZukan(slm.paramManIndex.ToString());
    }

    public void RemoveSoukoList(int index)
    {
        // Removes every entry with this soukoIndex. The slot arrays and soukoMaxNo are left
        // unchanged by this method.
        soukoList.RemoveAll(x => x.soukoIndex == index);
    }

    public void SetMemberInfo()
    {
        int count = 0;
        // count is the party position and advances for every slot, so a skipped slot keeps the
        // later positions aligned.
        foreach (int m in membersIndex)
        {
            // Slots below zero, or slots pointing at a monster no longer in the list, are skipped,
            // and that position's damage and icon keep their old values.
            if (m>=0 && GameControl.memberSoukoControl.soukoList.Exists(x => x.soukoIndex == m))
            {
                GameControl.damageControl.SetTapDamage(count, Calc.CalcTapDamage(GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == m)));
                GameControl.damageControl.SetDpsDamage(count, Calc.CalcDpsDamage(GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == m)));
                GameControl.membersIconObject[count].GetComponent<SoukoIconControl>().changeFlg = true;
            }
            count++;
        }
    }

    public void SetMemberColor(bool tf)
    {
        // With tf true, every party icon except selectedMember is dimmed to a grey of value
        // Index.brightness / 255 (a brightness of 128 gives about 0.5). With tf false, all icons
        // go back to white.
        for(int i=0; i< GameControl.membersIconObject.Length; i++)
        {
            if(tf && i != selectedMember)
            {
                GameControl.membersIconObject[i].GetComponent<Image>().color = Color.HSVToRGB(0, 0, Index.brightness / 255f);
            }
            else
            {
                GameControl.membersIconObject[i].GetComponent<Image>().color = Color.HSVToRGB(0, 0, 1);
            }
        }
    }

    public void ButtonBoxChange(int i)
    {
        selectBoxNo += i;
        // The box count comes from the list size. For example, with 20 per box, 45 monsters give
        // 45 / 20 + 1 = 3 boxes, and 40 monsters also give 3.
        int maxBoxNo = (soukoList.Count / Index.monsterPerBox) + 1;
        // The wrap adds or subtracts the box count once, so with 3 boxes a step of +1 from box 2
        // gives 0 and a step of -1 from box 0 gives 2.
        if (selectBoxNo < 0)
        {
            selectBoxNo += maxBoxNo;
        }else if(selectBoxNo >= maxBoxNo)
        {
            selectBoxNo -= maxBoxNo;
        }
        // After the box change, every icon in the storage panel re-reads which monster it shows.
        foreach (Transform child in soukoPanelObject.transform)
        {
            child.gameObject.GetComponent<SoukoIconControl>().ReloadIndex();
        }
        // Reapplies the labels of the last sort key to the reloaded icons.
        ChangeIconText(beforeSortNum);
    }

    public void ReloadQuick()
    {
        foreach (Transform child in quickPanelObject.transform)
        {
            child.gameObject.GetComponent<SoukoIconControl>().ReloadIndex();
        }
    }

    public void ReloadCharacterInfo(SoukoLevelManagement slm)
    {
        Parameter pm = slm.GetParameterManagement();
        iconImage.sprite = pm.image;
        soukoText[0].text = pm.characterName;
        // Damage values use the same Calc functions as SetMemberInfo, so the detail panel matches
        // the party damage figures.
        soukoText[1].text = UnitConversion.ManSenConversion(Calc.CalcTapDamage(slm));
        soukoText[2].text = UnitConversion.ManSenConversion(Calc.CalcDpsDamage(slm));
        // A tensei level of 0 shows nothing, and 3 shows "+3".
        soukoText[3].text = slm.tenseiLevel == 0 ? string.Empty : "+" + slm.tenseiLevel.ToString();
        // The rarity number is passed through HanToZenNum and shown after a star.
        soukoText[4].text = "★" + UnitConversion.HanToZenNum(pm.rarity.ToString());
        soukoText[5].text = slm.baseLevel.ToString();
        soukoText[6].text = slm.skillLevel.ToString();
        soukoText[7].text = slm.tokuseiLevel.ToString();
    }

    public bool SoukoMaxCheck()
    {
        // Capacity is the box limit times monsters per box. With the default 24 and 20 per box,
        // the 480th monster fills storage and any further check shows the alert and returns false.
        if (soukoList.Count >= (maxBoxNo * Index.monsterPerBox))
        {
            soukoAlert.SetActive(true);
            return false;
        }
        else
        {
            return true;
        }
    }

    public bool CheckMember(int index)
    {
        // Linear scan of the party slots that returns true if any slot holds this index.
        foreach (int m in membersIndex)
        {
            if(index == m)
            {
                return true;
            }
        }
        return false;
    }

    public bool CheckQuick(int index)
    {
        foreach (int m in quickIndex)
        {
            if (index == m)
            {
                return true;
            }
        }
        return false;
    }

    public void SoukoSort(int i)
    {
        ColorBlock cb = sortButtons[i].colors;
        // A new key starts descending, and pressing the same key again flips the direction.
        if (i != beforeSortNum)
        {
            sortDownFlg = true;
        }
        else
        {
            sortDownFlg = !sortDownFlg;
        }
        switch (i)
        {
            case 0:
                // Each case sorts ascending by its key, and the reverse below turns that into
                // descending when sortDownFlg is set.
                soukoList.Sort((a, b) => a.baseLevel - b.baseLevel);
                break;
            case 1:
                // The key is base tap damage times the tensei rate, the same figure ChangeIconText
                // prints for key 1.
                soukoList.Sort((a, b) => (a.GetParameterManagement().tapDamage * Calc.CalcTenseiRate(a.tenseiLevel, a.paramManIndex)).CompareTo(b.GetParameterManagement().tapDamage * Calc.CalcTenseiRate(b.tenseiLevel, b.paramManIndex)));
                break;
            case 2:
                soukoList.Sort((a, b) => (a.GetParameterManagement().dpsDamage * Calc.CalcTenseiRate(a.tenseiLevel, a.paramManIndex)).CompareTo(b.GetParameterManagement().dpsDamage * Calc.CalcTenseiRate(b.tenseiLevel, b.paramManIndex)));
                break;
            case 3:
                soukoList.Sort((a, b) => a.soukoIndex - b.soukoIndex);
                break;
            case 4:
                soukoList.Sort((a, b) => a.tenseiLevel - b.tenseiLevel);
                break;
            case 5:
                // Sorts by rarity, and entries with equal rarity are grouped by character index.
                soukoList.Sort((x, y) => CompareRarity(x,y));
                break;
            case 6:
                // Ascending puts non-favourites first, so the descending default shows favourites
                // first.
                soukoList.Sort((a, b) => (a.favorite ? 1 : 0) - (b.favorite ? 1 : 0));
                break;
        }
        // The highlight colour of the pressed button shows the direction: reddish for descending,
        // cyan for ascending.
        if (sortDownFlg)
        {
            cb.highlightedColor = new Color(1f, 0.59f, 0.5f);
        }
        else
        {
            cb.highlightedColor = new Color(0.5f, 1f, 1f);
        }
        sortButtons[i].colors = cb;
        if (sortDownFlg)
        {
            soukoList.Reverse();
        }
        // The page refresh still uses the old key's labels. ChangeIconText(i) then overwrites
        // them, and storing i last makes later page changes keep the new key.
        ButtonBoxChange(0);
        ChangeIconText(i);
        beforeSortNum = i;
    }

    private static int CompareRarity(SoukoLevelManagement x, SoukoLevelManagement y)
    {
        // Rarity difference, e.g. 3 against 5 gives -2 and puts x first. Equal rarity falls back
        // to the character index.
        int tmp = x.GetParameterManagement().rarity - y.GetParameterManagement().rarity;
        if (tmp == 0)
        {
            if (x.paramManIndex > y.paramManIndex) return 1;
            if (x.paramManIndex < y.paramManIndex) return -1;
            return 0;
        }

        return tmp;
    }

    public void ChangeIconText(int i)
    {
        SoukoIconControl sic;
        // Each key writes its own label on every storage icon. Any key outside 0 to 6, such as the
        // starting -1, leaves every label unchanged.
        switch (i)
        {
            case 0:
                foreach (Transform child in soukoPanelObject.transform)
                {
                    sic = child.gameObject.GetComponent<SoukoIconControl>();
                    // An icon with a negative index or no matching monster gets an empty label.
                    if (sic.index >= 0 && GameControl.memberSoukoControl.soukoList.Exists(x => x.soukoIndex == sic.index))
                    {
                        sic.sortText.GetComponent<Text>().text = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == sic.index).baseLevel.ToString();
                    }
                    else
                    {
                        sic.sortText.GetComponent<Text>().text = string.Empty;
                    }
                }
                break;
            case 1:
                foreach (Transform child in soukoPanelObject.transform)
                {
                    sic = child.gameObject.GetComponent<SoukoIconControl>();
                    if (sic.index >= 0 && GameControl.memberSoukoControl.soukoList.Exists(x => x.soukoIndex == sic.index))
                    {
                        SoukoLevelManagement slm = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == sic.index);
                        // Loads the character prefab by paramManIndex for each icon to read its
                        // base tap damage.
                        sic.sortText.GetComponent<Text>().text = (Resources.Load<GameObject>("Character/" + slm.paramManIndex).GetComponent<Parameter>().tapDamage * Calc.CalcTenseiRate(slm.tenseiLevel, slm.paramManIndex)).ToString();
                    }
                    else
                    {
                        sic.sortText.GetComponent<Text>().text = string.Empty;
                    }
                }
                break;
            case 2:
                foreach (Transform child in soukoPanelObject.transform)
                {
                    sic = child.gameObject.GetComponent<SoukoIconControl>();
                    if (sic.index >= 0 && GameControl.memberSoukoControl.soukoList.Exists(x => x.soukoIndex == sic.index))
                    {
                        SoukoLevelManagement slm = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == sic.index);
                        sic.sortText.GetComponent<Text>().text = (Resources.Load<GameObject>("Character/" + slm.paramManIndex).GetComponent<Parameter>().dpsDamage * Calc.CalcTenseiRate(slm.tenseiLevel, slm.paramManIndex)).ToString();
                    }
                    else
                    {
                        sic.sortText.GetComponent<Text>().text = string.Empty;
                    }
                }
                break;
            case 3:
                foreach (Transform child in soukoPanelObject.transform)
                {
                    sic = child.gameObject.GetComponent<SoukoIconControl>();
                    if (sic.index >= 0 && GameControl.memberSoukoControl.soukoList.Exists(x => x.soukoIndex == sic.index))
                    {
                        // Shows the storage number counted from one, so soukoIndex 0 shows as 1.
                        sic.sortText.GetComponent<Text>().text = (GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == sic.index).soukoIndex + 1).ToString();
                    }
                    else
                    {
                        sic.sortText.GetComponent<Text>().text = string.Empty;
                    }
                }
                break;
            case 4:
                foreach (Transform child in soukoPanelObject.transform)
                {
                    sic = child.gameObject.GetComponent<SoukoIconControl>();
                    if (sic.index >= 0 && GameControl.memberSoukoControl.soukoList.Exists(x => x.soukoIndex == sic.index))
                    {
                        // A tensei level of 0 also shows, as "+0".
                        sic.sortText.GetComponent<Text>().text = "+" + GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == sic.index).tenseiLevel.ToString();
                    }
                    else
                    {
                        sic.sortText.GetComponent<Text>().text = string.Empty;
                    }
                }
                break;
            case 5:
                foreach (Transform child in soukoPanelObject.transform)
                {
                    sic = child.gameObject.GetComponent<SoukoIconControl>();
                    if (sic.index >= 0 && GameControl.memberSoukoControl.soukoList.Exists(x => x.soukoIndex == sic.index))
                    {
                        sic.sortText.GetComponent<Text>().text = "★";
                        // Starts from one star and adds rarity minus one more, so rarity 3 shows
                        // three stars. A rarity of 1 or less still shows one.
                        for (int j = 1; j < Resources.Load<GameObject>("Character/" + GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == sic.index).paramManIndex).GetComponent<Parameter>().rarity; j++)
                        {
                            sic.sortText.GetComponent<Text>().text += "★";
                        }
                    }
                    else
                    {
                        sic.sortText.GetComponent<Text>().text = string.Empty;
                    }
                }
                break;
            case 6:
                foreach (Transform child in soukoPanelObject.transform)
                {
                    sic = child.gameObject.GetComponent<SoukoIconControl>();
                    if (sic.index >= 0 && GameControl.memberSoukoControl.soukoList.Exists(x => x.soukoIndex == sic.index))
                    {
                        // Favourites show a heart, and all others are blank.
                        sic.sortText.GetComponent<Text>().text = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == sic.index).favorite ? "♥" : string.Empty;
                    }
                    else
                    {
                        sic.sortText.GetComponent<Text>().text = string.Empty;
                    }
                }
                break;
        }
        
    }

}
