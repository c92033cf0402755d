// Stand-in for AMenu, an outside rate and promotion panel. Not rebuilt: it shows nothing and prints
// each call.
using System;

public class AMenu
{
    internal static AMenu instance;

    /// <summary>Makes the panel's one instance, once.</summary>
    public static void CreateInstance()
    {
        if (instance != null) return;
        instance = new AMenu();
        Console.WriteLine("AMenu: instance created");
    }

    public void showRateCenter(int id) => Console.WriteLine("AMenu: rate center " + id);
}
