/*
 * Moves one chain of balls along a curve. Each ball is a distance d along a polyline sampled from
 * the sibling CurveCreator at Start. Each frame the tail ball advances, or all roll back or fall
 * into the hole, and balls ahead are pushed to stay at least 1 apart. Same-coloured gap ends are
 * then pulled together, a ball is fed at the start, and closed gaps are checked for runs of three.
 * ControlOfPl fills the settings in Awake and receives scores and the hole event through GetOnce.
 */
using System.Collections.Generic;
using UnityEngine;

//一条球链:沿曲线(CurveCreator)滚向洞口(曲线终点)
public class ControlOfLine : MonoBehaviour
{
    //链上的一个球,d 为沿曲线走过的距离(球直径 1,相邻球 d 差 1)
    public class Ball
    {
        public int color;
        public float d;
        /// <summary>
        /// Holds the gap state from the previous check, so refreshGaps can see a gap toward the
        /// tail that has just closed.
        /// </summary>
        public bool gapBehind;//与后一个球之间有缺口
        public GameObject obj;
    }

    /// <summary>
    /// Also used by PointAt to guess the path index before it corrects the guess.
    /// </summary>
    public const float pathSpacing = 0.05f;//曲线取点间距
    public const float rollInSpeed = 10f;//开场滚入速度
    public const float pullSpeed = 6f;//缺口两端同色时前段回吸速度
    public const float fallSpeed = 20f;//放弃后滚进洞口的速度
    public const float endBackDistance = 5f;//复活后退距离
    public const float endBackSpeed = 10f;

    [HideInInspector]
    public ControlOfPl GetOnce;//发射器
    public float BaseSpeed;//单位/秒
    public float saveBaseSpeed;
    public float EndSpeed;//到洞口时的速度
    public float slowdownProgressPer;//球头走过这部分路程后开始减速
    public int[] continueSameBallPer;
    public int[] SetOfColorNum;//可出现的颜色
    public int StartBalls;
    public int ballNum;//本线弹珠总数
    [HideInInspector]
    public List<Ball> balls;//从尾(起点)到头(洞口)
    public int ballsIn;//已进场的球数
    public float length;//曲线总长

    /// <summary>
    /// path holds the sampled points. cum[i] is the arc length from path[0] to path[i], with cum[0]
    /// = 0.
    /// </summary>
    Vector2[] path;
    float[] cum;
    /// <summary>
    /// The number of further balls that will repeat lastColor.
    /// </summary>
    int sameLeft;
    int lastColor = -1;
    /// <summary>
    /// Set once the head passes length. It stops the tail advancing and the hole event repeating
    /// until MoveEndBack clears it.
    /// </summary>
    bool waitHole;
    float backTime, backSpeed;
    /// <summary>
    /// Counts chain reactions: Shoot resets it, and each match in refreshGaps raises it.
    /// </summary>
    int combo;

    /// <summary>
    /// Endless counts StartBalls only. Levels cap it at ballNum, so StartBalls 30 with ballNum 20
    /// counts as rolled in after 20.
    /// </summary>
    public bool isRolledIn { get { return ballsIn >= (isEndless ? StartBalls : Mathf.Min(StartBalls, ballNum)); } }
    /// <summary>
    /// Never true in endless mode, so feeding never stops there.
    /// </summary>
    public bool isFedAll { get { return !isEndless && ballsIn >= ballNum; } }
    public bool isMovingBack { get { return backTime > 0; } }
    bool isEndless { get { return GameBean.selectGameMode == GameMode.Endless; } }

    void Awake()
    {
        balls = new List<Ball>();
        ballsIn = 0;
    }

    void Start()
    {
        path = GetComponent<CurveCreator>().CalculateEvenlySpacedPoints(pathSpacing, 1);
        cum = new float[path.Length];
        for (int i = 1; i < path.Length; i++)
        {
            // Sums the real segment lengths, so length is the polyline's true length rather than
            // the spacing times the point count.
            cum[i] = cum[i - 1] + Vector2.Distance(path[i - 1], path[i]);
        }
        length = cum[path.Length - 1];
    }

    void Update()
    {
        // path is null until Start has run.
        if (path == null || GameHUDControl.isGamePause)
            return;
        float dt = Time.deltaTime;
        if (GetOnce.Player_off == 1)
        {
            //放弃或结束:整条链滚进洞口
            foreach (Ball b in balls)
                b.d += fallSpeed * dt;
            // Removes from the head end while the head is at or past length, so balls vanish in
            // the order they reach the hole.
            while (balls.Count > 0 && balls[balls.Count - 1].d >= length)
                removeAt(balls.Count - 1);
        }
        else
        {
            if (backTime > 0)
            {
                // Capping the step by the remaining backTime makes the total exactly time times
                // speed. For example, 2 s at 3 per second moves 6 units however the frames split.
                float s = Mathf.Min(backTime, dt) * backSpeed;
                backTime -= dt;
                foreach (Ball b in balls)
                    b.d -= s;
            }
            else if (!waitHole && balls.Count > 0)
            {
                //新手引导(guide_11 之前)球链停住等玩家
                bool hold = GetOnce.Player_off == 0 && GuideManange.isDoGuide && GuideManange.guideIndex < (int)GuideIndex.guide_11;
                // Only the tail ball moves here; the loop below pushes the rest. Roll-in runs at
                // rollInSpeed, and the guide hold stops the chain before guide_11.
                balls[0].d += (GetOnce.Player_off == -1 ? rollInSpeed : (hold ? 0 : speed())) * dt;
            }
            //尾段推着前面的球走
            for (int i = 1; i < balls.Count; i++)
            {
                // Balls only move forward here, never back, so an existing gap ahead stays.
                if (balls[i].d < balls[i - 1].d + 1)
                    balls[i].d = balls[i - 1].d + 1;
            }
            // Pull and feed run before refreshGaps, so a gap closed this frame is matched in the
            // same frame.
            pull(dt);
            feed();
            refreshGaps();
            if (!waitHole && balls.Count > 0 && balls[balls.Count - 1].d >= length)
            {
                waitHole = true;
                GetOnce.reachHole();
            }
        }
        place();
    }

    //关卡:球头过了 slowdownProgressPer 后逐渐减速,到洞口时为 EndSpeed(无尽模式的速度由难度定)
    float speed()
    {
        // p is the head's share of the path. For example, slowdownProgressPer 0.7, saveBaseSpeed
        // 2, EndSpeed 0.5 and p = 0.85 give t = 0.5 and a speed of 1.25, never above BaseSpeed.
        float p = balls[balls.Count - 1].d / length;
        if (isEndless || p <= slowdownProgressPer)
            return BaseSpeed;
        return Mathf.Min(BaseSpeed, Mathf.Lerp(saveBaseSpeed, EndSpeed, (p - slowdownProgressPer) / (1 - slowdownProgressPer)));
    }

    //缺口两端同色:前段往回吸
    void pull(float dt)
    {
        for (int i = 1; i < balls.Count; i++)
        {
            // Measures the space beyond contact. A gap only pulls when the balls on both sides
            // share a colour.
            float gap = balls[i].d - balls[i - 1].d - 1;
            if (gap <= 0.01f || balls[i].color != balls[i - 1].color)
                continue;
            int e = i + 1;
            while (e < balls.Count && balls[e].d - balls[e - 1].d <= 1.01f)
                e++;
            // The touching run ahead, from i to e - 1, moves back together by at most the gap, so
            // it never overlaps the ball behind. i then skips past the run.
            float s = Mathf.Min(gap, pullSpeed * dt);
            for (int k = i; k < e; k++)
                balls[k].d -= s;
            i = e - 1;
        }
    }

    //起点有空位就进一个新球
    void feed()
    {
        // A new ball waits until the tail has moved at least 1 from the start. It then enters 1
        // behind the tail, or at 0 on an empty chain.
        if (isFedAll || (balls.Count > 0 && balls[0].d < 1))
            return;
        balls.Insert(0, newBall(nextFeedColor(), balls.Count > 0 ? balls[0].d - 1 : 0));
        ballsIn++;
    }

    //continueSameBallPer[k] 是同色连续 k 个的权重(0 和 1 都是单个);新颜色与上一组不同
    int nextFeedColor()
    {
        // Repeats continue only while lastColor is still allowed, which matters after resetColors
        // changes the set.
        if (sameLeft > 0 && System.Array.IndexOf(SetOfColorNum, lastColor) >= 0)
        {
            sameLeft--;
            return lastColor;
        }
        int c = SetOfColorNum[Random.Range(0, SetOfColorNum.Length)];
        while (SetOfColorNum.Length > 1 && c == lastColor)
            c = SetOfColorNum[Random.Range(0, SetOfColorNum.Length)];
        lastColor = c;
        sameLeft = 0;
        int sum = 0;
        if (continueSameBallPer != null)
            foreach (int w in continueSameBallPer)
                sum += w;
        if (sum > 0)
        {
            int r = Random.Range(0, sum);
            int k = 0;
            // A weighted pick. Weights {0, 5, 3, 2} give sum 10; with r = 6, the loop subtracts 0,
            // then 5, then 3, leaves -2 and stops at k = 2. sameLeft becomes 1, a run of two; k of
            // 0 or 1 gives a single ball.
            while ((r -= continueSameBallPer[k]) >= 0)
                k++;
            sameLeft = Mathf.Max(k, 1) - 1;
        }
        return c;
    }

    //缺口合上时两端同色且凑满 3 个:连击消除
    void refreshGaps()
    {
        for (int i = 0; i < balls.Count; i++)
        {
            bool gap = i > 0 && balls[i].d - balls[i - 1].d > 1.01f;
            // A gap that was open and is now closed, with the same colour on both sides, may
            // complete a run. The 1.01 margin absorbs float error.
            if (balls[i].gapBehind && !gap && i > 0 && balls[i].color == balls[i - 1].color)
            {
                balls[i].gapBehind = false;
                int n = checkRun(i);
                if (n > 0)
                {
                    combo++;
                    GetOnce.AddScore(n, combo);
                    // Removal shifts indices and can open new gaps, so the scan restarts from 0.
                    i = -1;
                    continue;
                }
            }
            // A closed gap that matched nothing also lands here and is cleared.
            balls[i].gapBehind = gap;
        }
    }

    //i 所在的相连同色段,3 个以上消除,返回消除数
    int checkRun(int i)
    {
        int c = balls[i].color, a = i, z = i;
        // Grows the run both ways over touching balls of the same colour. Removal goes from high
        // to low index, so the remaining indices stay valid.
        while (a > 0 && balls[a - 1].color == c && balls[a].d - balls[a - 1].d <= 1.01f)
            a--;
        while (z < balls.Count - 1 && balls[z + 1].color == c && balls[z + 1].d - balls[z].d <= 1.01f)
            z++;
        if (z - a + 1 < 3)
            return 0;
        for (int k = z; k >= a; k--)
            removeAt(k);
        return z - a + 1;
    }

    //射入:插在第 k 个球的前面(靠洞口)或后面,看点击点离哪边近
    public void Shoot(int k, Vector3 tap, int color)
    {
        Vector2 t = tap - transform.position;
        Ball hit = balls[k];
        // The tap is compared with points half a ball ahead and behind the hit ball.
        bool ahead = (t - PointAt(hit.d + 0.5f)).sqrMagnitude < (t - PointAt(hit.d - 0.5f)).sqrMagnitude;
        // Ahead, the new ball goes at hit.d + 1, index k + 1. Behind, it takes the hit ball's
        // place and inherits its gapBehind. The push loop then moves the touching balls ahead on
        // by 1.
        Ball b = newBall(color, ahead ? hit.d + 1 : hit.d);
        if (!ahead)
        {
            b.gapBehind = hit.gapBehind;
            hit.gapBehind = false;
        }
        int j = ahead ? k + 1 : k;
        balls.Insert(j, b);
        for (int i = j + 1; i < balls.Count && balls[i].d < balls[i - 1].d + 1; i++)
            balls[i].d = balls[i - 1].d + 1;
        // A direct match counts as combo 1, which earns no bonus in AddScore.
        combo = 0;
        int n = checkRun(j);
        if (n > 0)
        {
            combo = 1;
            GetOnce.AddScore(n, combo);
        }
        refreshGaps();
        place();
    }

    //道具、炸弹:消除满足条件的球
    public void Clear(System.Predicate<Ball> match)
    {
        int n = 0;
        // Iterates from the end so removals leave the unvisited indices unchanged.
        for (int i = balls.Count - 1; i >= 0; i--)
        {
            if (match(balls[i]))
            {
                removeAt(i);
                n++;
            }
        }
        combo = n > 0 ? 1 : 0;
        if (n > 0)
            GetOnce.AddScore(n, combo);
        refreshGaps();
        place();
    }

    //无尽模式换难度:不再允许的颜色换掉
    public void resetColors()
    {
        foreach (Ball b in balls)
        {
            if (System.Array.IndexOf(SetOfColorNum, b.color) < 0)
                setColor(b, SetOfColorNum[Random.Range(0, SetOfColorNum.Length)]);
        }
    }

    //倒退 time 秒
    public void RollBack(float time, float speed)
    {
        // Replaces any roll-back in progress rather than adding to it.
        backTime = time;
        backSpeed = speed;
    }

    //复活:后退一段,继续游戏
    public void MoveEndBack()
    {
        waitHole = false;
        // 5 / 10 gives 0.5 s at 10 per second, moving the chain 5 units back. It also clears the
        // shared pause flag.
        RollBack(endBackDistance / endBackSpeed, endBackSpeed);
        BaseSpeed = saveBaseSpeed;
        GameHUDControl.isGamePause = false;
    }

    public Vector3 WorldAt(float d)
    {
        return transform.position + (Vector3)PointAt(d);
    }

    Vector2 PointAt(float d)
    {
        int n = path.Length;
        if (d <= 0)
            return path[0];
        if (d >= length)
            return path[n - 1];
        // Guesses the index from d and pathSpacing, then walks cum to the segment that holds d.
        // Distances outside 0..length clamp to the end points.
        int i = Mathf.Min((int)(d / pathSpacing), n - 2);
        while (i > 0 && cum[i] > d)
            i--;
        while (i < n - 2 && cum[i + 1] < d)
            i++;
        // The 0.0001 floor avoids dividing by zero on coincident points.
        return Vector2.Lerp(path[i], path[i + 1], (d - cum[i]) / Mathf.Max(cum[i + 1] - cum[i], 0.0001f));
    }

    Ball newBall(int c, float d)
    {
        Ball b = new Ball();
        b.d = d;
        b.obj = new GameObject("Ball");
        b.obj.transform.SetParent(transform, false);
        GameObject shadow = new GameObject("Shadow", typeof(ShadowControl));
        shadow.transform.SetParent(b.obj.transform, false);
        shadow.GetComponent<ShadowControl>().setOffXY = new Vector3(0.1f, -0.1f, 0);
        setColor(b, c);
        return b;
    }

    void setColor(Ball b, int c)
    {
        b.color = c;
        // The object's name tracks the colour.
        b.obj.name = "Ball " + c;
    }

    void removeAt(int k)
    {
        Destroy(balls[k].obj);
        balls.RemoveAt(k);
    }

    //球的位置,起点之前(d<0)的球藏起来
    void place()
    {
        foreach (Ball b in balls)
        {
            // Balls behind the start are hidden, and SetActive is called only when the state
            // changes.
            if (b.obj.activeSelf != b.d >= 0)
                b.obj.SetActive(b.d >= 0);
            b.obj.transform.localPosition = PointAt(b.d);
        }
    }
}
