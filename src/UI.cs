/*
 * Pages by object name, filled by Page.Awake; getPage looks one up, and getParent finds the
 * nearest Page above an object.
 */
using System.Collections.Generic;
using UnityEngine;

public static class UI
{
    internal static Dictionary<string, Page> pages = new Dictionary<string, Page>();

    public static Page getPage(string name)
    {
        return pages[name];
    }

    public static Page getParent(GameObject go)
    {
        Transform parent = go.transform.parent;
        // Starts at the parent, so go's own Page is skipped; with no Page above, the loop reaches
        // null and throws.
        while (!parent.GetComponent<Page>())
        {
            parent = parent.parent;
        }
        return parent.GetComponent<Page>();
    }
}
