/*
 * Builds the current chapter's level buttons as five pages of eight, one page per view_list entry.
 * One page is centred at x 0 and the others are parked at the left or right anchor. Pages change
 * through the arrow buttons or by dragging, which LevelSelectDragControl forwards to MoveView and
 * MoveViewEnd. DOTween slides the pages, and isMoveAction blocks new moves until the centred
 * page's tween completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so LevelSelectDragControl can reach this panel without a reference.
    /// </summary>
    public static LevelSelectControl instance;

    [SerializeField]
    GameObject p_back;

    [SerializeField]
    GameObject levelItem;

    [SerializeField]
    GameObject b_left;

    [SerializeField]
    GameObject b_right;

    [SerializeField]
    Transform[] pointList;

    [SerializeField]
    Transform[] view_list;

    [SerializeField]
    Transform pointLight;

    [SerializeField]
    Transform point_left;

    [SerializeField]
    Transform point_right;

    [SerializeField]
    RectTransform rt_panel;

    /// <summary>
    /// Index of the page currently centred in view_list. It is not GameBean.currentChapterID.
    /// </summary>
    int curChapter;

    /// <summary>
    /// Set true when a page slide starts. Cleared only in the centred page's tween OnComplete, so
    /// drags and moves are ignored meanwhile.
    /// </summary>
    bool isMoveAction;

    /// <summary>
    /// Used as the DOTween duration in seconds, not as a speed.
    /// </summary>
    float moveSpeed = 0.25f;
       
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        int offChapter = 0;
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                // Each chapter spans 40 levels, 8 per page. For example, chapter 1, page 2, slot 3
                // gives 40 + 3 + 16 = 59.
                int levelIndex = GameBean.currentChapterID * 40 + j + 8 * i;
                // This break leaves only the inner loop. Later pages then break on their first
                // slot and stay empty.
                if (levelIndex >= GameBean.levelBeanList.Length)//关卡数以及用取完
                    break;
                if (levelIndex == GameBean.getLevelProgrees())//根据进度决定默认进入的关卡列表
                {
                    offChapter = i;
                }

                //根据这章的最后一关，决定默认进入的关卡列表
                if (GameBean.currentChapterID * 40 + 39 < GameBean.levelBeanList.Length)
                {
                    // When the chapter's 40th level has a star, the last page is chosen. It is
                    // reassigned on every item, so it ends as 4 and overrides the progress page.
                    if (GameBean.levelBeanList[GameBean.currentChapterID * 40 + 39].levelStar > 0)
                    {
                        offChapter = 4;
                    }
                }
                else//最后一张地图，决定默认进入的关卡列表
                {
                    // The chapter is cut short here. If the final level has a star, offChapter
                    // follows i and ends on the last page that received items: with 100 levels in
                    // chapter 2, that is page 2 (levels 96 to 99).
                    if (GameBean.levelBeanList[GameBean.levelBeanList.Length - 1].levelStar > 0)
                    {
                        offChapter = i;
                    }
                }

                GameObject item = Instantiate(levelItem, view_list[i].transform);
                item.transform.SetParent(view_list[i].transform);
                // Resets the scale after parenting, so the item keeps its prefab size under the
                // page.
                item.transform.localScale = Vector2.one;
                item.GetComponent<LevelSelectItemControl>().setData(levelIndex);
                item.SetActive(true);                
            }
        }

        // Pages before the default sit at the left anchor's x and pages after it at the right
        // anchor's. All of them are at world z 100.
        for (int j = 0; j < view_list.Length; j++)
        {
            if (j == offChapter)
                view_list[j].position = new Vector3(0, 0, 100);
            else if (j < offChapter)
                view_list[j].position = new Vector3(point_left.position.x, 0, 100);
            else
                view_list[j].position = new Vector3(point_right.position.x, 0, 100);
        }
        curChapter = offChapter;

        // The highlight is parented under the indicator dot for the current page and centred on
        // it.
        pointLight.SetParent(pointList[curChapter]);
        pointLight.localPosition = Vector3.zero;

        updateButton();

        FrameworkInit.closeList.Add(new CloseFunc(p_back, click_close));
    }

    /// <summary>
    /// Shows both arrows, then hides left on the first page and right on the last.
    /// </summary>
    void updateButton()
    {
        b_right.SetActive(true);
        b_left.SetActive(true);
        if (curChapter == 0)
            b_left.SetActive(false);
        if (curChapter >= view_list.Length - 1)
        {
            b_right.SetActive(false);
          
        }
    }

    public void click_close()
    {
        if (MusicControl.instance)
            MusicControl.instance.playSound(SoundName.ui_click);
        LoadScene.unLoadSceneAsync(SceneName.LevelSelect.ToString());
    }

    /// <summary>
    /// A negative dir slides the centred page to the right anchor and brings the previous page to x
    /// 0; a positive dir mirrors this. The indicator moves at once, before the slide finishes.
    /// </summary>
    void actionViewMove(int dir)
    {
        if (isMoveAction)
            return;

        isMoveAction = true;

        if (dir < 0)
        {
            if (curChapter > 0)
            {
                view_list[curChapter].DOMoveX(point_right.position.x, moveSpeed).SetEase(Ease.Linear).OnComplete(() =>
                {
                    isMoveAction = false;
                });
                if (curChapter > 0)
                {
                    view_list[curChapter - 1].DOMoveX(0, moveSpeed).SetEase(Ease.Linear);
                }
                curChapter--;

                pointLight.SetParent(pointList[curChapter]);
                pointLight.localPosition = Vector3.zero;
            }
        }
        else
        {
            if (curChapter < view_list.Length - 1)
            {
                view_list[curChapter].DOMoveX(point_left.position.x, moveSpeed).SetEase(Ease.Linear).OnComplete(() =>
                {
                    isMoveAction = false;
                });
                if (curChapter < view_list.Length - 1)
                {
                    view_list[curChapter + 1].DOMoveX(0, moveSpeed).SetEase(Ease.Linear);
                }
                curChapter++;

                pointLight.SetParent(pointList[curChapter]);
                pointLight.localPosition = Vector3.zero;
            }
        }
    }

    public void OnClick_ViewLeftMove()
    {
        actionViewMove(-1);
        // Runs after actionViewMove so the arrows reflect the already-updated curChapter.
        updateButton();
        if (MusicControl.instance)
            MusicControl.instance.playSound(SoundName.ui_click);
    }

    public void OnClick_ViewRightMove()
    {
        actionViewMove(1);
        updateButton();
        if (MusicControl.instance)
            MusicControl.instance.playSound(SoundName.ui_click);
    }

    /// <summary>
    /// Sum of the raw drag deltas over one drag. MoveViewEnd resets it to zero.
    /// </summary>
    float moveOffx;
    /// <summary>
    /// Moves the centred page and both neighbours by delta.x times Time.deltaTime, so the
    /// neighbours follow the finger.
    /// </summary>
    public void MoveView(Vector2 delta)
    {
        if (isMoveAction)
            return;
        moveOffx += delta.x;
        view_list[curChapter].position = view_list[curChapter].position + new Vector3(delta.x * Time.deltaTime, 0, 0);
        if (curChapter > 0)
            view_list[curChapter - 1].position = view_list[curChapter - 1].position + new Vector3(delta.x * Time.deltaTime, 0, 0);
        if (curChapter < view_list.Length - 1)
            view_list[curChapter + 1].position = view_list[curChapter + 1].position + new Vector3(delta.x * Time.deltaTime, 0, 0);
    }
    public void MoveViewEnd()
    {
        // The drag needs a total above 100. For example, a drag of +150 goes to the previous page,
        // or snaps back on the first page, while +60 only snaps back.
        if (Mathf.Abs(moveOffx) > 100)
        {
            if (moveOffx > 0)
            {
                if (curChapter > 0)
                    OnClick_ViewLeftMove();
                else
                    resetViewPosition(-1);
            }
            else
            {
                if (curChapter < view_list.Length - 1)
                    OnClick_ViewRightMove();
                else
                    resetViewPosition(1);
            }
        }
        else
        {
            if (moveOffx > 0)
                resetViewPosition(1);
            else
                resetViewPosition(-1);
        }
        moveOffx = 0;
    }

    /// <summary>
    /// Recentres the current page. A dir below 0 returns the next page to the right anchor, and a
    /// dir above 0 returns the previous page to the left anchor.
    /// </summary>
    void resetViewPosition(int dir)
    {
        view_list[curChapter].DOMoveX(0, moveSpeed).SetEase(Ease.Linear).OnComplete(() =>
        {
            isMoveAction = false;
        });
        if (dir < 0)//向左
        {
            if (curChapter < view_list.Length - 1)
            {
                view_list[curChapter + 1].DOMoveX(point_right.position.x, moveSpeed).SetEase(Ease.Linear);
            }
        }
        else if (dir > 0)//向右
        {
            if (curChapter > 0)
            {
                view_list[curChapter - 1].DOMoveX(point_left.position.x, moveSpeed).SetEase(Ease.Linear);
            }
        }
    }
}
