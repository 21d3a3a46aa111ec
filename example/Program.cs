using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Reset();
        Scenes.StartScreen();
        Host.Run(3);
    }
}
