/*
 * Loads the level prefab for the current level index from Resources, taking it from the endless
 * folder in Endless mode and otherwise from the normal level folder, then places it under this
 * object at the world origin.
 */
using UnityEngine;

//实例化关卡
public class GameLevelControl : MonoBehaviour
{

    private void Awake()
    {
        // The index is zero-based while prefab names start at 1, so currentLevelID 0 loads "Level
        // 1".
        string prefabName = "Prefabs/game/Level/Level " + (GameBean.currentLevelID + 1);
        if (GameBean.selectGameMode == GameMode.Level)
        {
            prefabName = "Prefabs/game/Level/Level " + (GameBean.currentLevelID + 1);
        }
        else if (GameBean.selectGameMode == GameMode.Endless)
        {
            prefabName = "Prefabs/game/EndlessLevel/EndlessLevel " + (GameBean.currentLevelID + 1);
        }

        GameObject level = Instantiate(Resources.Load(prefabName, typeof(GameObject)), transform) as GameObject;
        level.transform.localScale = Vector3.one;
        level.transform.position = Vector3.zero;
    }


}
