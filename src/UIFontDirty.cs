using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFontDirty : MonoBehaviour
{
    private bool isDirty;
    private List<Font> dirtyFonts = new List<Font>();

    private void OnEnable ()
    {
        // The event is static, so unsubscribing in OnDisable stops a disabled or destroyed object
        // from being called.
        Font.textureRebuilt += FontChanged;
    }

    private void OnDisable ()
    {
        Font.textureRebuilt -= FontChanged;
    }

    /// <summary>
    /// Refresh runs at most once per frame, for every font that rebuilt since the last one.
    /// </summary>
    private void LateUpdate ()
    {
        if (isDirty == false)
        {
            return;
        }
        //清空表志位
        isDirty = false;

        //检测所有子节点文本组件，刷新文本字体
        var texts = this.transform.GetComponentsInChildren<Text>();
        foreach (var text in texts)
        {
            if (dirtyFonts.Contains(text.font))
            {
                text.FontTextureChanged();
            }
        }
        dirtyFonts.Clear();
    }

    private void FontChanged (Font font)
    {
        isDirty = true;
        dirtyFonts.Add(font);
    }
}
