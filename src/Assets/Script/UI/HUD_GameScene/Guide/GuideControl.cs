/*
 * Runs the in-game tutorial as a sequence of steps chosen by GuideManange.guideIndex. doGuideStep
 * is a coroutine that sets up the current step: the dialog size and text, the pointing finger, and
 * highlights. Some steps only pause and then advance on their own. nextStep cleans up after the
 * step that is ending, increments the index, and either restarts doGuideStep or ends and saves the
 * guide at guide_18. clickBack and clickBackToSkill are input handlers that advance only on
 * certain steps. setTagParent and resetTagParent lift a target onto the guide canvas so it draws
 * above the overlay, then put it back under its saved parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideControl : MonoBehaviour
{
    public static GuideControl instance;

    public Camera currCamera;//拥有canvas的相机
    public Camera mainCamera;//主相机
    public Canvas currCanvas;//生成对话的canvas

    public Text t_talk;
    public GameObject i_talkBack;
    public GameObject i_finger;
    private RectTransform rt_talkBack;

    private bool isDoStrAction;//执行对话逐字输出
    private string str_talk;//对话内容
    [HideInInspector]
    public bool isClick = true;//是否可以通过点击背景进入下一步引导

    /// <summary>
    /// nextStep and backStep do nothing unless this is 0. doGuideStep resets it to 0 on every step.
    /// </summary>
    private int type;

    /// <summary>
    /// Length of the prefix of str_talk that talkStrAction has shown so far.
    /// </summary>
    private int strindex = 1;


    private Transform tempTransformParent;//关闭引导时恢复原上一级
    private Transform tempTrans;//记录新建的上一级

    public Transform guide_1;//引导0的位置
    public Transform guide_3;

    public Transform guide_prop;//装备道具的位置

    public RectTransform prop1_position;//道具位置1
    public RectTransform prop2_position;
    public RectTransform prop3_position;
    public RectTransform rt_effSelect;
    public Image i_clickBack;

    bool isShowFinger = true;//游戏引导手指是否可见

    /// <summary>
    /// Dialog background sizes. fashe is used for guide_2, qiehuan for guide_4, 10 and 16, and prop
    /// for guide_6 and 13.
    /// </summary>
    public Vector2 guideTalkSize_fashe;
    public Vector2 guideTalkSize_qiehuan;
    public Vector2 guideTalkSize_prop;

    /// <summary>
    /// Seconds to wait before each extra character in talkStrAction.
    /// </summary>
    float talkSpeed = 0.05f;

    private void Awake()
    {
        instance = this;
        t_talk.text = "";
        // Stays hidden until doGuideStep reaches guide_1.
        gameObject.SetActive(false);
        rt_talkBack = i_talkBack.transform as RectTransform;
    }

    /// <summary>
    /// 保存原父物体 设置新父物体
    /// </summary>
    /// <param name="trans">新父物体</param>
    public void setTagParent(Transform trans, bool isSetFinger = true)
    {
        // Only one lifted target is tracked. Calling this again before resetTagParent overwrites
        // the saved parent, so the first target can no longer be restored.
        tempTrans = trans;
        tempTransformParent = trans.parent;
        trans.SetParent(currCanvas.transform);

        if (isSetFinger)
        {
            // Moving the finger to the last sibling makes it draw above the target that was just
            // lifted.
            i_finger.transform.SetAsLastSibling();
            i_finger.transform.position = trans.transform.position;
        }
    }

    public void setFingerPosition(Vector3 position)
    {
        i_finger.transform.position = position;
    }

    /// <summary>
    /// 恢复原上级物体
    /// </summary>
    public void resetTagParent()
    {
        i_finger.SetActive(false);
        // Needs a target saved by setTagParent; with tempTrans null this line throws. backStep
        // checks for that before calling.
        tempTrans.SetParent(tempTransformParent);
        tempTrans = null;
    }

    /// <summary>
    /// 恢复父物体
    /// </summary>
    private void resetFingerParent()
    {
        i_finger.SetActive(false);
        // Puts the finger back under this object at the local origin with unit scale, undoing any
        // earlier move.
        i_finger.transform.SetParent(transform);
        (i_finger.transform as RectTransform).anchoredPosition3D = Vector3.zero;
        i_finger.transform.localScale = Vector3.one;
    }

    public IEnumerator doGuideStep()
    {
        type = 0;
        i_finger.SetActive(false);
        isClick = true;
        // Any index without a case here only resets type, isClick and the finger's visibility, so
        // the previous step's dialog stays.
        switch (GuideManange.guideIndex)
        {
            case (int)GuideIndex.guide_1:
                GuideManange.isDoGuide = true;
                gameObject.SetActive(true);
                break;

            case (int)GuideIndex.guide_2:
                // The next lines map the world position of guide_1: mainCamera gives screen
                // coordinates, then currCamera turns those into canvas-local coordinates. This
                // puts the finger over an object in the world.
                rt_talkBack.sizeDelta = guideTalkSize_fashe;
                rt_talkBack.anchoredPosition = Vector2.zero;

                Vector2 viewPoint;

                // 将世界坐标转换为屏幕坐标
                Vector2 guideScreenPoint = RectTransformUtility.WorldToScreenPoint(mainCamera, guide_1.position);

                //将屏幕坐标转换为RectTransform本地坐标
                RectTransformUtility.ScreenPointToLocalPointInRectangle(currCanvas.transform as RectTransform,
                    guideScreenPoint, currCamera, out viewPoint);

                (i_finger.transform as RectTransform).anchoredPosition = viewPoint;
                i_finger.SetActive(true);

                // str_talk is set only here. clickBack compares against it to know whether the
                // text is fully shown. The literal backslash-n sequences in the table become real
                // line breaks.
                t_talk.text = str_talk = LanguageMananger.getText("key_guide_1").Replace("\\n", "\n");
                break;
            case (int)GuideIndex.guide_3:
                // A pause step: after one second it advances on its own. guide_5, 9 and 12 work
                // the same way.
                yield return new WaitForSeconds(1);
                nextStep();
                break;
            case (int)GuideIndex.guide_4:
                rt_talkBack.sizeDelta = guideTalkSize_qiehuan;
                rt_talkBack.anchoredPosition = Vector2.zero;

                Vector2 viewPoint1;
                // 将世界坐标转换为屏幕坐标
                Vector2 guideScreenPoint1 = RectTransformUtility.WorldToScreenPoint(mainCamera, guide_3.position);

                //将屏幕坐标转换为RectTransform本地坐标
                RectTransformUtility.ScreenPointToLocalPointInRectangle(currCanvas.transform as RectTransform,
                    guideScreenPoint1, currCamera, out viewPoint1);

                (i_finger.transform as RectTransform).anchoredPosition = viewPoint1;
                i_finger.SetActive(true);

                t_talk.text = LanguageMananger.getText("key_guide_2").Replace("\\n", "\n");
                break;
            case (int)GuideIndex.guide_5:
                yield return new WaitForSeconds(1);
                nextStep();
                break;
            case (int)GuideIndex.guide_6:
                rt_talkBack.sizeDelta = guideTalkSize_prop;
                rt_talkBack.anchoredPosition = Vector2.zero;

                // guide_6 to 8 move the finger and the selection highlight across prop slots 1, 2
                // and 3, while the dialog stays at slot 2. Clicking a prop button moves on to the
                // next slot.
                i_finger.transform.position = prop1_position.position;
                i_talkBack.transform.position = prop2_position.position;

                i_finger.SetActive(true);

                rt_effSelect.gameObject.SetActive(true);
                rt_effSelect.position = prop1_position.position;

                t_talk.text = LanguageMananger.getText("key_guide_prop_4").Replace("\\n", "\n");
                break;
            case (int)GuideIndex.guide_7:
                i_finger.transform.position = prop2_position.position;
                i_talkBack.transform.position = prop2_position.position;

                i_finger.SetActive(true);

                rt_effSelect.position = prop2_position.position;

                t_talk.text = LanguageMananger.getText("key_guide_prop_5").Replace("\\n", "\n");
                break;
            case (int)GuideIndex.guide_8:
                i_finger.transform.position = prop3_position.position;
                i_talkBack.transform.position = prop2_position.position;

                i_finger.SetActive(true);

                rt_effSelect.position = prop3_position.position;

                t_talk.text = LanguageMananger.getText("key_guide_prop_6").Replace("\\n", "\n");
                break;
            case (int)GuideIndex.guide_9:
                yield return new WaitForSeconds(1);
                nextStep();
                break;
            case (int)GuideIndex.guide_10:
                rt_talkBack.sizeDelta = guideTalkSize_qiehuan;
                rt_talkBack.anchoredPosition = Vector2.zero;

                t_talk.text = LanguageMananger.getText("key_guide_8").Replace("\\n", "\n");

                i_finger.SetActive(true);
                // guide_prop is lifted above the overlay here. nextStep puts it back when guide_10
                // ends.
                setTagParent(guide_prop);
                i_finger.transform.position = prop2_position.position;
                i_talkBack.transform.localPosition = Vector3.zero;
                break;

            case (int)GuideIndex.guide_12:
                yield return new WaitForSeconds(0.5f);
                nextStep();
                break;
            case (int)GuideIndex.guide_13:
                rt_talkBack.sizeDelta = guideTalkSize_prop;
                rt_talkBack.anchoredPosition = new Vector2(0, 25);
                // This stays lifted through guide_14 and is restored when guide_15 ends.
                setTagParent(LevelInforControl.instance.guide_view_prop);
                // Dims the background to 40% black behind the lifted panel.
                i_clickBack.color = new Color(0, 0, 0, 0.4f);
                i_finger.transform.position = LevelInforControl.instance.guide_prop_1.position;
                i_finger.SetActive(true);

                t_talk.text = LanguageMananger.getText("key_guide_prop_1").Replace("\\n", "\n");
                break;
            case (int)GuideIndex.guide_14:
                i_finger.transform.position = LevelInforControl.instance.guide_prop_2.position;
                i_finger.SetActive(true);

                t_talk.text = LanguageMananger.getText("key_guide_prop_2").Replace("\\n", "\n");
                break;
            case (int)GuideIndex.guide_15:
                i_finger.transform.position = LevelInforControl.instance.guide_prop_3.position;
                i_finger.SetActive(true);

                t_talk.text = LanguageMananger.getText("key_guide_prop_3").Replace("\\n", "\n");
                break;
            case (int)GuideIndex.guide_16:
                rt_talkBack.sizeDelta = guideTalkSize_qiehuan;
                setTagParent(LevelInforControl.instance.guide_prop_1);
                i_finger.transform.position = LevelInforControl.instance.guide_prop_1.position;
                i_finger.SetActive(true);

                t_talk.text = LanguageMananger.getText("key_guide_14").Replace("\\n", "\n");
                break;
            case (int)GuideIndex.guide_17:
                setTagParent(LevelInforControl.instance.guide_start);
                i_finger.transform.position = LevelInforControl.instance.guide_start.position;
                i_finger.SetActive(true);

                t_talk.text = LanguageMananger.getText("key_guide_15").Replace("\\n", "\n");
                break;
        }

    }

    public void next()
    {
        i_talkBack.SetActive(false);
        resetFingerParent();
        nextStep();
    }

    //点击进入下一步指导 
    public void nextStep()
    {
        if (!GuideManange.isDoGuide)
            return;
        if (type != 0)
            return;
        // Stops a pending pause or text typing so it cannot call nextStep a second time.
        StopAllCoroutines();

        switch (GuideManange.guideIndex)
        {
            // Cleanup for the step that is ending: hide the highlight after the last prop slot,
            // and restore the parent of targets lifted in guide_10, 13, 16 and 17.
            case (int)GuideIndex.guide_8:
                rt_effSelect.gameObject.SetActive(false);
                break;
            case (int)GuideIndex.guide_10:
                i_clickBack.color = new Color(0, 0, 0, 0);
                resetTagParent();
                break;
            case (int)GuideIndex.guide_15:
                resetTagParent();
                break;
            case (int)GuideIndex.guide_16:
                resetTagParent();
                break;
            case (int)GuideIndex.guide_17:
                resetTagParent();
                break;
        }

        isShowFinger = true;
        GuideManange.guideIndex++;
        // Reaching guide_18 ends the tutorial: the guide is hidden and the progress is saved.
        if (GuideManange.guideIndex == (int)GuideIndex.guide_18)
        {
            GuideManange.isDoGuide = false;
            gameObject.SetActive(false);

            GuideManange.saveGuideData();
        }
        else
        {
            StartCoroutine(doGuideStep());
        }
    }

    //点击进入上一步
    public void backStep()
    {
        if (!GuideManange.isDoGuide)
            return;
        if (type != 0)
            return;
        // The lifted target is restored before stepping back. Otherwise a later setTagParent would
        // save the canvas as its parent.
        if (tempTrans)
        {
            resetTagParent();
        }
        GuideManange.guideIndex--;
        StartCoroutine(doGuideStep());
    }


    IEnumerator talkStrAction()
    {

        t_talk.text = "";
        strindex = 1;
        // strindex starts at 1 and increases before each show, so the first update shows two
        // characters. For "Hello", the text goes "He", "Hel", "Hell", "Hello" over four waits, 0.2
        // seconds in all.
        while (strindex < str_talk.Length)
        {
            strindex++;

            yield return new WaitForSeconds(talkSpeed);

            t_talk.text = str_talk.Substring(0, strindex);
        }
        // The finger appears only when a target is lifted and isShowFinger is set.
        if (tempTrans)
        {
            showFinger();
        }
        if (isShowFinger)
        {
            setAnimation();
        }
        isDoStrAction = false;
    }

    //点击背景
    public void clickBack()
    {
        if (!isClick)
            return;

        switch (GuideManange.guideIndex)
        {
            // In guide_2 the first click while text is typing shows all of it at once. Only a
            // click after the full text is shown advances.
            case (int)GuideIndex.guide_2:
                if (isDoStrAction)//正在执行对话
                {
                    StopAllCoroutines();
                    isDoStrAction = false;
                    t_talk.text = str_talk;
                    break;
                }
                if (t_talk.text.Equals(str_talk))
                {
                    nextStep();
                }
                break;
            case (int)GuideIndex.guide_1:
                // guide_1 never advances from a background click. A click only finishes the typing
                // and shows the finger.
                if (!isDoStrAction)
                    return;

                StopAllCoroutines();
                i_finger.SetActive(true);
                isDoStrAction = false;
                t_talk.text = str_talk;
                setAnimation();
                break;
            // In these steps any background click advances.
            case (int)GuideIndex.guide_13:
            case (int)GuideIndex.guide_14:
            case (int)GuideIndex.guide_15:

                nextStep();
                break;
        }
    }

    //点击道具按钮
    public void clickBackToSkill()
    {
        if (!isClick)
            return;

        // Prop buttons advance only while the guide is on the prop steps guide_6 to 8.
        switch (GuideManange.guideIndex)
        {
            case (int)GuideIndex.guide_6:
            case (int)GuideIndex.guide_7:
            case (int)GuideIndex.guide_8:
                nextStep();
                break;
        }
    }

    void showFinger()
    {
        if (isShowFinger)
        {
            i_finger.SetActive(true);
        }
    }

    void setAnimation()
    {
    }
}
