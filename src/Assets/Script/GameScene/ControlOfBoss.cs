/*
 * Pausing disables the component, stopping its per-frame updates until resame.
 */
using UnityEngine;

//Boss:暂停时停下自身的移动
public class ControlOfBoss : MonoBehaviour
{
    public void pause()
    {
        enabled = false;
    }

    public void resame()
    {
        enabled = true;
    }
}
