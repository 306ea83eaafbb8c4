using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine: every static field of the engine, the libraries and the
/// game is set back to its first value (an empty collection to a new one), the scene builder is
/// installed and the output is captured.
/// </summary>
public abstract class EngineTest : IDisposable
{
    static List<KeyValuePair<FieldInfo, object>> sFirstValues = new List<KeyValuePair<FieldInfo, object>>();

    protected StringWriter Log = new StringWriter();

    static EngineTest()
    {
        List<Type> types = new List<Type> { typeof(Singleton<GameManager>), typeof(Singleton<LockObjectManager>) };
        types.AddRange(typeof(GameObject).Assembly.GetTypes());
        types.AddRange(typeof(PBase).Assembly.GetTypes());
        foreach (Type t in types)
        {
            if (t.ContainsGenericParameters)
                continue;
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsInitOnly && !f.IsLiteral)
                    sFirstValues.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
        }
    }

    protected EngineTest()
    {
        foreach (KeyValuePair<FieldInfo, object> first in sFirstValues)
        {
            object value = first.Value;
            if (value is IEnumerable && !(value is string) && !((IEnumerable)value).GetEnumerator().MoveNext())
                value = Activator.CreateInstance(value.GetType());
            first.Key.SetValue(null, value);
        }
        Console.SetOut(Log);
        SceneBuilder.Install();
    }
    // A script's exception is only logged, as Unity does; no test may leave one.
    public void Dispose()
    {
        Assert.DoesNotContain("Exception in", Log.ToString());
    }

    protected static void Run(float seconds)
    {
        for (int i = (int)Math.Round(seconds * 30); i > 0; i--)
            EngineLoop.Step(1f / 30);
    }

    protected static PScene Load(PageNumber page)
    {
        SceneManager.LoadScene(page.ToString());
        Run(0.2f);
        return UnityEngine.Object.FindObjectOfType<PScene>();
    }

    protected static GameManager Game
    {
        get { return Singleton<GameManager>.Instance; }
    }

    protected int Count(string line)
    {
        return Array.FindAll(Log.ToString().Split('\n'), l => l == line).Length;
    }
}
