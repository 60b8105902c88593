using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the app afresh, as the example does: every static of the game, the example and
/// the stand-ins back to its first value, then the Game scene. Commands are the example's; the log
/// is kept to be read.
/// </summary>
public abstract class Play : IDisposable
{
    protected StringWriter log = new StringWriter();
    TextWriter console = Console.Out;

    protected Play()
    {
        foreach (Assembly assembly in new[] { typeof(GameEngine).Assembly, typeof(Engine).Assembly, typeof(Scenes).Assembly })
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.ContainsGenericParameters || type.Name.StartsWith("<"))
                {
                    continue;
                }
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                    }
                }
                if (type.TypeInitializer != null)
                {
                    // Reflection runs a type initializer only once, so its code is called directly.
                    unsafe
                    {
                        ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
                    }
                }
            }
        }
        Console.SetOut(log);
        Scenes.Start();
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    protected static T Get<T>(string name) where T : class
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static void Place(string name, float x, float y)
    {
        GameObject.Find(name).transform.position = new Vector3(x, y, 0f);
    }

    /// <summary>Takes the colliders from the traps and saws, so that a long climb survives.</summary>
    protected static void Harmless()
    {
        Run("wait 1");
        foreach (GameObject gameObject in Engine.objects)
        {
            if (gameObject.tag != "Untagged")
            {
                gameObject.GetComponent<Collider2D>().enabled = false;
            }
        }
    }

    /// <summary>Jumps from wall to wall, holding in the air, until the score reaches the height.</summary>
    protected static void Climb(int meters)
    {
        while (int.Parse(Get<TextMesh>("Score").text.TrimEnd('m')) < meters)
        {
            Run("hold 22");
        }
    }

    /// <summary>Dies on a trap at the first landing, then waits until the menu's buttons have faded in.</summary>
    protected static void Die()
    {
        Run("tap 0 5");
        Place("RightTrap0", 1.65f, 4f);
        Run("wait 40");
    }

    protected int Count(string text)
    {
        return log.ToString().Split(text).Length - 1;
    }
}
