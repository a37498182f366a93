/*
 * Roots a level prefab. Awake reads the current level or endless map and configures every child
 * chain. Once all chains have rolled in it acts as the shooter: it picks current and next from
 * field colours and swaps on taps near the base, otherwise shoots or bombs the nearest visible
 * ball. Player_off steps from -1 through 0 to 1. The chains call AddScore and reachHole back.
 */
using System.Collections.Generic;
using UnityEngine;

//关卡根节点:读关卡数据,管理球链,也是发射器(当前球/下一个球)
public class ControlOfPl : MonoBehaviour
{
    [HideInInspector]
    public LevelData _levelData;
    [HideInInspector]
    public ControlOfLine[] SetOfLines;
    public ControlOfBoss boss;
    [HideInInspector]
    public int Player_off = -1;//-1 开场滚入中,0 可发射,1 结束
    [HideInInspector]
    public int Score;
    [HideInInspector]
    public Vector3 CanThrow;//z == 1 时不能发射
    [HideInInspector]
    public int current, next;//当前球与下一个球的颜色
    public bool isBomb;//当前球是炸弹
    public float bombRadius = 2f;
    public float swapRadius = 1f;//点在发射台多近算切换
    public float starPushTime = 1f;//大星星导致的后退时长(秒)

    Transform playerBase;
    bool isEnd;
    bool isStarPushed;

    void Awake()
    {
        // Registers with the camera's BonuseCenter, so props act on this level.
        GameObject cam = GameObject.Find("Main Camera");
        if (cam && cam.GetComponent<BonuseCenter>())
            cam.GetComponent<BonuseCenter>().currentCop = this;
        Player_off = -1;
        //新手关(-1)用第一关的数据
        int id = Mathf.Max(GameBean.currentLevelID, 0);
        // Endless indexes the endless maps and other modes the level list. An id past the end
        // throws.
        _levelData = GameBean.selectGameMode == GameMode.Endless ? GameData.instance.levelEndlessData[id] : GameData.instance.levelData[id];
        SetOfLines = GetComponentsInChildren<ControlOfLine>();
        for (int i = 0; i < SetOfLines.Length; i++)
        {
            ControlOfLine l = SetOfLines[i];
            l.GetOnce = this;
            int[] c2 = _levelData.levelColorList2;
            // Only the second chain uses levelColorList2, and only when it is non-empty.
            l.SetOfColorNum = (i == 1 && c2 != null && c2.Length > 0) ? c2 : _levelData.levelColorList1;
            l.continueSameBallPer = _levelData.continueSameBallPer;
            l.BaseSpeed = _levelData.BaseSpeed;
            l.EndSpeed = _levelData.EndSpeed;
            if (GameBean.skill_select_index == 2)
            {
                l.BaseSpeed = GameBean.getSkillValue(l.BaseSpeed, false);
                l.EndSpeed = GameBean.getSkillValue(l.EndSpeed, false);
            }
            // Recorded after the skill adjustment, so restoring the speed keeps the adjusted
            // value.
            l.saveBaseSpeed = l.BaseSpeed;
            l.slowdownProgressPer = _levelData.slowdownProgressPer;
            l.StartBalls = _levelData.StartBalls;
            // Ceiling-style split: ballNum 10 over 3 chains gives 4, 3 and 3, with earlier chains
            // taking the remainder.
            l.ballNum = (_levelData.ballNum + SetOfLines.Length - 1 - i) / SetOfLines.Length;//总数分给各条线
        }
    }

    void Start()
    {
        GameObject pb = GameObject.Find("Player_base");
        if (pb)
            playerBase = pb.transform;
    }

    void Update()
    {
        // With no chains, all returns true and play starts at once.
        if (Player_off == -1 && all(l => l.isRolledIn))
        {
            Player_off = 0;
            current = fieldColor();
            next = fieldColor();
            //球链进场后 HUD 才接受点击
            if (GameHUDControl.instance)
                GameHUDControl.instance.EnableGraphicRaycaster();
            //新手关:球链进场后开始引导
            if (GameBean.currentLevelID == -1 && GuideManange.instance && FrameworkInit.instance)
                GuideManange.instance.doGuide();
        }
        // Runs in every phase, so falls into the hole and debug wins are noticed.
        checkEnd();
        if (Player_off != 0)
            return;
        fixShooter();
        // One tap per mouse press, ignored while paused or while CanThrow.z is 1.
        if (!Input.GetMouseButtonDown(0) || GameHUDControl.isGamePause || CanThrow.z == 1)
            return;
        Vector3 p = Input.mousePosition;
        if (Camera.main)
            p = Camera.main.ScreenToWorldPoint(p);
        // Only x and y are compared, so the z from ScreenToWorldPoint does not matter.
        if (playerBase && ((Vector2)(p - playerBase.position)).magnitude <= swapRadius)
        {
            if (!guideAllows((int)GuideIndex.guide_4))
                return;
            int t = current;
            current = next;
            next = t;
            guideNext((int)GuideIndex.guide_4);
        }
        else if (guideAllows((int)GuideIndex.guide_2) && shoot(p))
        {
            guideNext((int)GuideIndex.guide_2);
        }
    }

    //新手引导:guide_2 只能发射,guide_4 只能切换,guide_11 起随意
    bool guideAllows(int step)
    {
        // During guide_2 only shooting is allowed, during guide_4 only swapping, and from guide_11
        // on both.
        return !GuideManange.isDoGuide || GuideManange.guideIndex >= (int)GuideIndex.guide_11 || GuideManange.guideIndex == step;
    }

    void guideNext(int step)
    {
        if (GuideManange.isDoGuide && GuideManange.guideIndex == step)
            GuideManange.nextStep();
    }

    bool all(System.Func<ControlOfLine, bool> f)
    {
        foreach (ControlOfLine l in SetOfLines)
            if (!f(l))
                return false;
        return true;
    }

    //胜负:关卡球全部进场并消完 -> 胜利;放弃后球全部滚进洞口 -> 失败(无尽模式结算)
    void checkEnd()
    {
        GameHUDControl h = GameHUDControl.instance;
        //调试按钮直接胜利:本局结束,球链不再前进
        if (!isEnd && Player_off == 0 && h && (h.p_win.activeSelf || h.p_winEndless.activeSelf))
        {
            isEnd = true;
            Player_off = 1;
            CanThrow.z = 1;
        }
        // Nothing is decided until every chain is empty.
        if (isEnd || Player_off == -1 || !all(l => l.balls.Count == 0))
            return;
        // Empty after Player_off became 1 means the chain fell into the hole: endless shows its
        // result screen, and levels show a loss.
        if (Player_off == 1)
        {
            isEnd = true;
            if (h && GameBean.selectGameMode == GameMode.Endless)
                h.showWinEndless();
            else if (h)
                h.showLose();
        }
        else if (all(l => l.isFedAll))
        {
            // The win path. It never triggers in endless mode, because isFedAll is false there.
            isEnd = true;
            Player_off = 1;
            CanThrow.z = 1;
            if (h)
                h.Invoke("showWin", 1f);//等分数滚动完再显示胜利界面
        }
    }

    //射向离点击点最近的(可见)球
    bool shoot(Vector3 p)
    {
        ControlOfLine line = null;
        int hit = -1;
        float best = float.MaxValue;
        foreach (ControlOfLine l in SetOfLines)
        {
            for (int i = 0; i < l.balls.Count; i++)
            {
                float s = ((Vector2)(l.WorldAt(l.balls[i].d) - p)).sqrMagnitude;
                // Every ball is measured, but only visible ones, with d of 0 or more, can be hit.
                if (l.balls[i].d >= 0 && s < best)
                {
                    best = s;
                    line = l;
                    hit = i;
                }
            }
        }
        // With no visible ball nothing changes: the colours stay, and the guide step does not
        // advance.
        if (line == null)
            return false;
        if (isBomb)
        {
            //炸弹:落点 bombRadius 内的(可见)球全部消除
            isBomb = false;
            Vector3 at = line.WorldAt(line.balls[hit].d);
            foreach (ControlOfLine l in SetOfLines)
                l.Clear(b => b.d >= 0 && ((Vector2)(l.WorldAt(b.d) - at)).magnitude <= bombRadius);
        }
        else
        {
            line.Shoot(hit, p, current);
        }
        current = next;
        // next is drawn after the shot, from the colours still on the field.
        next = fieldColor();
        return true;
    }

    List<int> fieldColors()
    {
        List<int> cs = new List<int>();
        foreach (ControlOfLine l in SetOfLines)
            foreach (ControlOfLine.Ball b in l.balls)
                if (!cs.Contains(b.color))
                    cs.Add(b.color);
        return cs;
    }

    //场上的颜色之一(场上没球时用配置颜色)
    int fieldColor()
    {
        List<int> cs = fieldColors();
        if (cs.Count == 0)
            cs.AddRange(SetOfLines[0].SetOfColorNum);
        return cs[Random.Range(0, cs.Count)];
    }

    //c 不在 cs 里就随机换一个
    int keep(List<int> cs, int c)
    {
        // An empty list keeps c unchanged.
        return cs.Count == 0 || cs.Contains(c) ? c : cs[Random.Range(0, cs.Count)];
    }

    //场上已没有的颜色换掉
    void fixShooter()
    {
        List<int> cs = fieldColors();
        current = keep(cs, current);
        next = keep(cs, next);
    }

    //得分:每球 Score_OneBall;第 k 次连击(k>=2)另加 Score_Bonuse*(1+Score_Combo*(k-2)),四舍五入
    public void AddScore(int n, int combo)
    {
        GameHUDControl h = GameHUDControl.instance;
        if (!h)
            return;
        // Example: Score_OneBall 10, n 3, combo 3, Score_Bonuse 50 and Score_Combo 0.5 give 30 +
        // round(75) = 105. Without a HUD no score is kept.
        Score += n * h.Score_OneBall;
        if (combo >= 2)
            Score += Mathf.RoundToInt(h.Score_Bonuse * (1 + h.Score_Combo * (combo - 2)));
        h.setScores(Score);
        //关卡:分数进度(Score / star3)第一次到达大星星位置,球链后退一会儿
        if (!isStarPushed && GameBean.selectGameMode != GameMode.Endless && Score >= _levelData.starProgressPer * _levelData.star3)
        {
            isStarPushed = true;
            foreach (ControlOfLine l in SetOfLines)
                l.RollBack(starPushTime, _levelData.starPushSpeed);
        }
    }

    //球链到达洞口
    public void reachHole()
    {
        if (GameHUDControl.instance)
        {
            // With a HUD the reborn screen decides what happens; without one the round ends at
            // once.
            GameHUDControl.instance.showReborn();
        }
        else
        {
            Player_off = 1;
            CanThrow.z = 1;
        }
    }

    //无尽模式换难度后:场上与发射器里不再允许的颜色换掉
    public void resetBallColorNum()
    {
        List<int> cs = new List<int>();
        foreach (ControlOfLine l in SetOfLines)
        {
            l.resetColors();
            // Collects every chain's allowed colours, and duplicates do no harm.
            cs.AddRange(l.SetOfColorNum);
        }
        current = keep(cs, current);
        next = keep(cs, next);
    }

    public bool isHaveBoomBall()
    {
        return isBomb;
    }

    //道具:消除与当前球同色的所有球
    public void destroySameColor()
    {
        // The colour is captured first, so clearing uses the shooter's colour at the moment of the
        // prop.
        int c = current;
        foreach (ControlOfLine l in SetOfLines)
            l.Clear(b => b.color == c);
        // Afterwards both shooter colours are moved onto colours still on the field.
        fixShooter();
    }
}
