/*
 * Collects localized loading-screen hints and hands one at random to the UI mapping system. The
 * constructor registers one function and one label with the base class, then scans string keys
 * built from a prefix plus 1, 2, 3 and so on, stopping at the first key whose lookup is empty or
 * throws. The UIDs it finds are stored in m_hintIds. GetNextLoadingTip picks a random index, and
 * the LoadingTip label reads the string at that index, so the label stays empty until the function
 * has been called at least once.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIHints : UIMappings
{
    public const string MappingCategory = "Hints";
    private const string c_hintPrefix = "Loading_Hint";

    public static GUIHints Instance;
    private int[] m_hintIds = new int[0];
    private int m_hintIdIndex = -1;

    private enum ExecuteFunctions
    {
        GetNextLoadingTip
    }

    private enum Labels
    {
        LoadingTip
    }

    public GUIHints()
        : base()
    {
        AddFunctions(typeof(ExecuteFunctions), CallFunction);
        AddLabels(typeof(Labels), GetLabelString);
        BuildLoadingTips();
    }

    public static void RegisterUIMappings()
    {
        GUIHints uiMappings = new GUIHints();

        uiMappings.RegisterMappings(MappingCategory);

        uiMappings = null;
    }


    public string GetLabelString(int id)
    {
        string result = string.Empty;

        Labels label = (Labels)id;
        switch (label)
        {
            case Labels.LoadingTip:
                // The index starts at -1 and is reset to -1 when no hints exist, so this guard
                // returns an empty string until a tip has been picked.
                if (m_hintIds.Length > 0 && m_hintIdIndex >= 0 && m_hintIdIndex < m_hintIds.Length)
                {
                    result = GUIString.GetString(GUIString._sUICode, m_hintIds[m_hintIdIndex]);
                }
                break;
        }

        return result;
    }

    public void CallFunction(int id)
    {
        ExecuteFunctions function = (ExecuteFunctions)id;
        switch (function)
        {
            case ExecuteFunctions.GetNextLoadingTip:
                if (m_hintIds.Length > 0)
                {
                    // Random.Range with int arguments excludes the maximum, so with 3 hints the
                    // index is 0, 1 or 2; consecutive calls can pick the same tip again.
                    m_hintIdIndex = Random.Range(0, m_hintIds.Length);
                }
                else
                {
                    m_hintIdIndex = -1;
                }
                break;
        }
    }

    private void BuildLoadingTips()
    {
        // Numbering starts at 1, so keys run Loading_Hint1, Loading_Hint2 and on; the first
        // missing key ends the scan, so a gap in the numbering hides every later hint.
        int i = 1;
        bool sentry = false;
        List<int> uids = new List<int>();
        while (!sentry)
        {
            try
            {
                int targetUID = StringUID.GenerateUID(c_hintPrefix + i.ToString());
                string tempString = GUIString.GetString(GUIString._sUICode, targetUID);
                if (!string.IsNullOrEmpty(tempString))
                {
                    uids.Add(targetUID);
                }
                else
                {
                    sentry = true;
                }
            }
            catch
            {
                // we'll exit if we hit a UID, that has no translation
                sentry = true;
            }
            i++;
        }
        // If the very first key already fails, the array stays empty and the label never shows a
        // tip.
        m_hintIds = uids.ToArray();
    }
}
