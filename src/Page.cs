/*
 * A UI page that registers in UI.pages by object name on Awake; show activates it and then
 * notifies show listeners, and hide notifies hide listeners while it is still active.
 */
using UnityEngine;

public class Page : MonoBehaviour
{
    [System.NonSerialized]
    public Caller caller = new Caller();

    void Awake()
    {
        UI.pages[name] = this;
    }

    public void show(bool first, bool second)
    {
        gameObject.SetActive(true);
        caller.Call("show");
    }

    public void hide()
    {
        caller.Call("hide");
        gameObject.SetActive(false);
    }
}
