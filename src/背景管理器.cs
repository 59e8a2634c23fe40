/*
 * Sets the level background on sp: a fixed sprite for "test", an abyss sprite picked from the
 * level id, or otherwise a Resources sprite named after the level. A failed load keeps the current
 * sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class 背景管理器 : MonoBehaviour
{
    public static 背景管理器 Instance;

    public SpriteRenderer sp;

    public List<Sprite> spiralAbyssSprites;

    private void Awake()
    {
        Instance = this;
    }

    public void LoadBackground(string levelName)
    {


        Sprite image = null;

        if (levelName == "test")
            image = spiralAbyssSprites[0];
        else if (levelName.Contains("深境螺旋"))
        {
            //深境螺旋根据能缩到的最低层数选择达到的层次
            int level = (Singleton<LevelManager>.Instance.currLevelId - 1000 + 2) / 3;
            // Each group of three ids shares a sprite: ids 1001 to 1003 give level 1, index 0, and
            // 1004 gives index 1.
            image = spiralAbyssSprites[level - 1];
        }
        else
        {
            // 加载 Sprite
            image = Resources.Load<Sprite>("图片/关卡背景/" + levelName);

        }
        // 检查加载的 Sprite 是否为 null
        if (image != null)
        {
            sp.sprite = image; // 设置 SpriteRenderer 的 Sprite
        }



    }
}
