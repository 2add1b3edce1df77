using System;

/// <summary>
/// The host: builds the scene, then reads one command a line from standard input, runs the frames
/// it takes and prints the game's status after it.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene scene = Scene.Build();
        Console.WriteLine(Scene.Help);
        Console.WriteLine(scene.Status());
        string line;
        while ((line = Console.ReadLine()) != null && scene.Command(line))
        {
            Console.WriteLine("> " + line.Trim());
            Console.WriteLine(scene.Status());
        }
    }
}
