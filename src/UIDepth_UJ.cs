/*
 * Shifts the render queues of materials on renderers under this object so they sit relative to
 * NGUI draw calls. Awake records each material with its starting queue and registers the widget in
 * the shared widget list. Update takes an offset from a deeper widget's draw call position and
 * adds it to each starting queue.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("NGUI/UI/Depth_UJ")]
[ExecuteInEditMode]
public class UIDepth_UJ : UIWidget {
    List<Material> matList;
    List<int> matOrgQueue;

    protected override void Awake() {
        if (!Application.isPlaying)
            return;

        Renderer[] renderers = this.gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in renderers) {
            foreach (Material material in renderer.materials) {
                if (matList == null) {
                    matList = new List<Material>();
                    matOrgQueue = new List<int>();
                }

                matList.Add(material);
                matOrgQueue.Add(material.renderQueue);
            }
        }

        // The widget is registered only when some material was found, so Update does nothing
        // otherwise.
        if (matList == null)
            return;

        UIWidget.list.Add(this);
    }

    void OnDestroy() {
        if (UIWidget.list.Contains(this))
            UIWidget.list.Remove(this);
    }

    public override void Update() {
        if (matList == null)
            return;

        if (!UIWidget.list.Contains(this))
            return;

        int drawCallNum = int.MinValue;
        // Stops at the first widget in list order with greater depth whose draw call is listed; a
        // draw call at index 3 gives an offset of 2.
        for (int p = 0; p < list.size; ++p) {
            UIWidget w = list[p];            
            if (w.depth <= depth)
                continue;

            if (w.drawCall == null)
                continue;

            if (!UIDrawCall.list.Contains(w.drawCall))
                continue;

            int index = -1;
            for (int k = 0; k < UIDrawCall.list.size; ++k) {
                if (UIDrawCall.list[k] != w.drawCall)
                    continue;

                index = k;
                break;
            }

            if (index >= 0) {
                drawCallNum = index - 1;
                break;
            }
        }

        // When nothing matches, the offset is the draw call count, which places the materials
        // after every draw call.
        if (drawCallNum == int.MinValue)
            drawCallNum = UIDrawCall.list.size;

        for (int i = 0; i < matList.Count; ++i) {
            // For example, a starting queue of 3000 with an offset of 2 becomes 3002.
            int renderQueue = matOrgQueue[i] + drawCallNum;
            if (matList[i].renderQueue != renderQueue)
                matList[i].renderQueue = renderQueue;
        }
    }    
}
