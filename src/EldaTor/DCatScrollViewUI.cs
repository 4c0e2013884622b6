/*
 * A scroll view that only forwards each of its four constructor forms to ScrollViewUI. The two
 * forms that take the background object as their second argument also turn autoResizeCamera off.
 * Init_DragCameraPos puts a drag camera back at the inherited topCameraLocalPosition.
 */
using UnityEngine;
using EldaTor;

namespace EldaTor
{
    public class DCatScrollViewUI : ScrollViewUI
    {
        public DCatScrollViewUI(ProcBase proc, int iDragableItemAmount = 0, int iMaxItemAmount = 0)
            : base(proc, iDragableItemAmount, iMaxItemAmount)
        {
        }

        public DCatScrollViewUI(ProcBase proc, string scrollViewPrefabName, string strAnchorName, string strOffsetName,
                             string strCameraName, string itemPrefabName, string itemPrefabPath, GameObject sviewBackgroundObj, string strLeftTop,
                             string strRightBottom, GameObject PanelGameObj, int iDragableItemAmount = 0, int iMaxItemAmount = 0)
            : base(proc, scrollViewPrefabName, strAnchorName, strOffsetName, strCameraName, itemPrefabName, itemPrefabPath, sviewBackgroundObj,
                             strLeftTop, strRightBottom, PanelGameObj, iDragableItemAmount, iMaxItemAmount)
        {
        }

        public DCatScrollViewUI(ProcBase proc, GameObject sviewBackgroundObj, string scrollViewPrefabName, string itemPrefabName,
                                string strItemPrefabPath, int iDragableItemAmount = 0, int iMaxItemAmount = 0)
            : base(proc, sviewBackgroundObj, scrollViewPrefabName, itemPrefabName, strItemPrefabPath, iDragableItemAmount, iMaxItemAmount)
        {
            // This runs after the base constructor has finished, so false is the value these two
            // forms end with, whatever the base set.
            autoResizeCamera = false;
        }

        public DCatScrollViewUI(ProcBase proc, GameObject sviewBackgroundObj, string scrollViewPrefabName, GameObject itemPrefab,
                               string strItemPrefabPath, int iDragableItemAmount = 0, int iMaxItemAmount = 0, GameObject targetPanelGameObj = null)
                               : base(proc, sviewBackgroundObj, scrollViewPrefabName, itemPrefab, strItemPrefabPath, iDragableItemAmount, iMaxItemAmount, targetPanelGameObj)
        {
             autoResizeCamera = false;
        }


        public void Init_DragCameraPos(GameObject _dragCamera, string _screenProportion = null)
        {
            // Disables any SpringPosition first so a running spring cannot pull the camera away
            // from the position set below. If there is no spring, only the position is set.
            SpringPosition scrollSpringTop = _dragCamera.GetComponent<SpringPosition>();
            if (scrollSpringTop != null)
                scrollSpringTop.enabled = false;
            _dragCamera.transform.localPosition = topCameraLocalPosition;
        }
    }
}
