using System;

// Starts a scene (game, prototype [keyhole], sliders, benchmark 0|1) and runs the player's commands
// from standard input, one a line.
if (!Scenes.Load(args)) {
    Console.Error.WriteLine("scenes: " + Scenes.Names);
    return 2;
}
string line;
while ((line = Console.ReadLine()) != null) {
    try {
        Console.Write(Commands.Run(line));
    } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
        Console.WriteLine("commands: " + Commands.Help);
    }
}
return 0;
