/*
 * Base for the engine tests: its constructor resets the engine and static game state so each test
 * starts from the same point, and its helpers build objects and prefabs by component name, set
 * fields by reflection and read pool and sprite state.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Scene
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this reset runs before every test.
    /// </summary>
    protected Scene()
    {
        Engine.clear();
        Master.caller = new Caller();
        GameMaster.caller = new Caller();
        FPI.sessionStats = new FPI.SessionStats();
        FPI.currentCameo = new FPI.Cameo();
        MainChar.numBombs = 0;
        AudioController.played.Clear();
    }

    protected static GameObject make(string name, Transform parent = null, params string[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        foreach (string component in components)
        {
            go.AddComponent(component);
        }
        return go;
    }

    protected static GameObject prefab(string name, params string[] components)
    {
        // The tests later instantiate this prefab through Pooled.instantiate by the same name.
        GameObject go = Engine.prefab(name);
        foreach (string component in components)
        {
            go.AddComponent(component);
        }
        return go;
    }

    protected static void set(object target, string field, object value)
    {
        // Walks from the runtime type up through base classes so a private field declared on a
        // base class can also be set.
        for (System.Type t = target.GetType(); ; t = t.BaseType)
        {
            FieldInfo info = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }
    }

    protected static bool pooled(Component c)
    {
        return c.GetComponent<Pooled>().pooled;
    }

    protected static string sprite(Component c)
    {
        return c.GetComponent<tk2dBaseSprite>().CurrentSprite.name;
    }
}
