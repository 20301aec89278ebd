// Shared test set-up: each test starts from a fresh stand-in engine with empty PlayerPrefs.
using System.IO;
using UnityEngine;

public static class TestHost
{
    public static void Fresh()
    {
        Engine.Reset();
        Engine.Out = TextWriter.Null;
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public static bool Printed(string part)
    {
        return Engine.Printed.Exists(line => line.Contains(part));
    }
}
