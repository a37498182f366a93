/*
 * Sits on the main camera. ControlOfPl registers itself as currentCop, and the prop methods
 * forward to it. Back_move stays true while any chain is still rolling back.
 */
using UnityEngine;

//主相机上:当前关卡的发射器与道具效果
public class BonuseCenter : MonoBehaviour
{
    [HideInInspector]
    public ControlOfPl currentCop;
    [HideInInspector]
    public bool Back_move;//时间倒退中
    public float moveBackTime = 2f;//倒退时长(秒)
    public float moveBackSpeed = 3f;//倒退速度(单位/秒)

    void Update()
    {
        if (!Back_move || !currentCop)
            return;
        // Reset, then OR in each chain's state. It ends false only once every chain has finished
        // rolling back.
        Back_move = false;
        foreach (ControlOfLine l in currentCop.SetOfLines)
            Back_move |= l.isMovingBack;
    }

    //【道具】时间倒退:球链倒退一会儿
    public void prop_moveBack()
    {
        Back_move = true;
        foreach (ControlOfLine l in currentCop.SetOfLines)
            l.RollBack(moveBackTime, moveBackSpeed);
    }

    //【道具】炸弹:当前球变成炸弹
    public void prop_bomb()
    {
        currentCop.isBomb = true;
    }

    //【道具】消除同色球
    public void prop_destroySameColorBall()
    {
        currentCop.destroySameColor();
    }
}
