// Placeholder prefabs for Resources.Load: Character/N for every number the game can reach, and the
// stage prefabs StageEnemy/Stage1 … Stage42. Each monster carries one Skill and one Tokusei class,
// taken in turn so that every class in src/ is carried by some monster. Placeholder content only.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;

public static class Prefabs
{
    static readonly Type[] skills = Classes(typeof(Skill));
    static readonly Type[] tokuseis = Classes(typeof(Tokusei));

    static Type[] Classes(Type baseType)
    {
        return baseType.Assembly.GetTypes().Where(t => t.IsSubclassOf(baseType) && !t.IsAbstract).OrderBy(t => t.Name).ToArray();
    }

    /// <summary>Every character number: 1–252, the special negatives, 1001–1250.</summary>
    public static IEnumerable<int> Numbers()
    {
        return Enumerable.Range(1, 252).Concat(Enumerable.Range(1, 42).Select(i => -i))
            .Concat(new[] { -50, -60, -70, -99 }).Concat(Enumerable.Range(1001, 250));
    }

    public static void Register()
    {
        int turn = 0;
        foreach (int no in Numbers())
        {
            int n = no, k = turn++;
            Engine.RegisterResource("Character/" + n, () => Character(n, k));
        }
        for (int s = 1; s <= Index.stageNum; s++)
        {
            int stage = s;
            Engine.RegisterResource("StageEnemy/Stage" + stage, () => Stage(stage));
        }
    }

    /// <summary>The monster's skill and trait classes, by its turn among all numbers.</summary>
    public static Type SkillOf(int turn) { return skills[turn % skills.Length]; }
    public static Type TokuseiOf(int turn) { return tokuseis[turn % tokuseis.Length]; }

    static GameObject Character(int no, int turn)
    {
        var go = new GameObject(no.ToString());
        var p = go.AddComponent<Parameter>();
        int rarity = 1 + (Math.Abs(no) + 2) % 6;
        p.characterName = "モンスター" + no;
        p.image = new Sprite { name = "chara_" + no };
        p.rarity = rarity;
        p.tapDamage = 5 * rarity;
        p.dpsDamage = 2 * rarity;
        p.reqSkillLvExp = 10;
        p.expSkillLvExp = 1;
        p.multiTokuseiLvExp = 1;
        p.expTokuseiLvExp = 1;
        Configure(go.AddComponent(SkillOf(turn)), no);
        go.AddComponent(TokuseiOf(turn));
        p.skillName = "スキル：" + SkillOf(turn).Name;
        p.tokuseiName = "特性：" + TokuseiOf(turn).Name;
        go.AddComponent<SpriteRenderer>().sprite = p.image;
        return go;
    }

    /// <summary>Skill settings that the prefabs' inspector would hold, where the class's own
    /// defaults do nothing: a tap buff, an evolution target in 1001–1250, all slots' cooldowns, all enemies' experience.</summary>
    static void Configure(Component skill, int no)
    {
        if (skill is SkillDoubleRush rush) rush.tapTimes = 50f;
        if (skill is SkillEvolution evolution) { evolution.fromNo = no; evolution.toNo = 1001 + Math.Abs(no) % 250; }
        if (skill is SkillReduceCooldown reduce) reduce.all = true;
        if (skill is SkillExpUp up) up.allFlg = true;
    }

    static GameObject Stage(int stage)
    {
        var go = new GameObject("Stage" + stage);
        var enemy = go.AddComponent<EnemyControl>();
        enemy.stageName = "ステージ" + stage;
        enemy.enemys = Enumerable.Range(0, 6).Select(i => (GameObject)Resources.Load("Character/" + (((stage - 1) * 6 + i) % 252 + 1)))
            .Concat(new[] { (GameObject)Resources.Load("Character/" + -stage) }).ToArray();
        enemy.instantiateEnemys = new GameObject[7];
        var background = new GameObject("BackGround");
        background.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "stage_bg_" + stage };
        background.transform.SetParent(go.transform, false);
        return go;
    }
}
