/*
 * Narrows a selector's results to Text components matching font and font-style rules. CullResult
 * first drops null entries. It then removes results using each excluded font, keeps only results
 * whose font is in expectFonts, and does the same for font styles. An empty expect list skips its
 * filter. All steps work in turn on one shared results list, so each filter sees only what earlier
 * ones left.
 */
using ExtensityMethodLibrary;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectorTextCondition : SelectorCondition
{
    public List<Font> exceptFonts = new List<Font>();
    public List<Font> expectFonts = new List<Font>();
    public List<FontStyle> exceptFontsStyle = new List<FontStyle>();
    public List<FontStyle> expectFontsStyle = new List<FontStyle>();

    /// <summary>
    /// After the base reset, sets the selector's type name to "Text", matching the casts to Text in
    /// the filters below.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        targetSelector.targetTypeName = "Text";
    }

    [ContextMenu("Cull Result")]
    public override void CullResult()
    {
        if (targetSelector==null)
        {
            return;
        }
        // Null entries are dropped first because the filters below cast each result and read its
        // fields.
        ExtensityMethod.ClearNullItem(ref targetSelector.results);

        for (int i = 0; i < exceptFonts.Count; i++)
        {
            CullObjectByExceptFont(exceptFonts[i]);
        }

        if (expectFonts.Count > 0)
        {
            CullObjectByExpectFont(expectFonts);
        }

        for (int i = 0; i < exceptFontsStyle.Count; i++)
        {
            CullObjectByExceptFontStyle(exceptFontsStyle[i]);
        }

        if (expectFontsStyle.Count > 0)
        {
            CullObjectByExpectFontStyle(expectFontsStyle);
        }
    }

    void CullObjectByExceptFont(Font exceptFont)
    {
        // After RemoveAt, i-- re-checks the same index, since removal shifts the next item into
        // it.
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            if ((targetSelector.results[i] as Text).font == exceptFont)
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }

    void CullObjectByExpectFont(List<Font> expectFontList)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            Text targetText = (targetSelector.results[i] as Text);
            // Cleared on the first matching font, so any listed font keeps the text. With
            // expectFonts {A, B}, font B is kept and font C is removed.
            bool isExcepted = true;
            for (int j = 0; j < expectFontList.Count; j++)
            {
                if (targetText.font == expectFontList[j])
                {
                    isExcepted = false;
                    break;
                }
            }
            if (isExcepted)
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }

    void CullObjectByExceptFontStyle(FontStyle exceptFontStyle)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            if ((targetSelector.results[i] as Text).fontStyle == exceptFontStyle)
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }

    void CullObjectByExpectFontStyle(List<FontStyle> expectFontStyleList)
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            // Unlike the other filters, this one skips null and non-Text entries, so they stay in
            // the results.
            if (targetSelector.results[i] == null || !(targetSelector.results[i] is Text))
            {
                continue;
            }
            Text targetText = (targetSelector.results[i] as Text);
            bool isExcepted = true;
            for (int j = 0; j < expectFontStyleList.Count; j++)
            {
                if (targetText.fontStyle == expectFontStyleList[j])
                {
                    isExcepted = false;
                    break;
                }
            }
            if (isExcepted)
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }
    }
}
