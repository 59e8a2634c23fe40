/*
 * Extension method that lets any component show or hide its GameObject.
 */
using UnityEngine;

namespace UIFrameWork
{
    public static class UGUIAgent
    {
        //显示或隐藏组件所在的物体
        public static void SetVisible(this Component component, bool visible)
        {
            component.gameObject.SetActive(visible);
        }
    }
}
