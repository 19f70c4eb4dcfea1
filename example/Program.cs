/*
 * Builds a Host, opens the scene named by the first argument or Title, calls Wait once, then runs
 * one command per input line until quit, the end of input, or the host asking to quit. Each
 * non-blank line is echoed with a "> " prefix before it runs, and a failed tap, drag or type
 * prints a message while the loop goes on.
 */
using System;

namespace Example
{
    /// <summary>
    /// Starts the game as Unity would open its scene (the title scene, or the one named on the command line), then takes
    /// commands from standard input, one a line: tap NAME, drag NAME DX DY, type NAME TEXT, wait [N], show, quit.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new Host();
            host.OpenScene(args.Length > 0 ? args[0] : "Title");
            host.Wait();

            string line;
            // The condition is checked before each read, so a quit requested by the host stops the
            // loop without waiting for another line.
            while (!host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                // At most three parts, so type keeps the rest of the line as its text: "type Name
                // hello world" gives Name and "hello world".
                string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                    continue;
                Console.WriteLine("> " + line.Trim());
                switch (parts[0])
                {
                    case "tap":
                        // The name is everything after "tap", so it may hold spaces; Substring(4)
                        // skips the word and one space.
                        if (parts.Length < 2 || !host.Tap(line.Trim().Substring(4).Trim()))
                            Console.WriteLine("no active object " + (parts.Length > 1 ? line.Trim().Substring(4).Trim() : ""));
                        break;
                    case "drag":
                        // Split again without a limit, so the drag name cannot hold spaces and
                        // words after DY are ignored.
                        string[] drag = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        float dx, dy;
                        if (drag.Length < 4 || !float.TryParse(drag[2], out dx) || !float.TryParse(drag[3], out dy) || !host.Drag(drag[1], dx, dy))
                            Console.WriteLine("no active object " + (drag.Length > 1 ? drag[1] : ""));
                        break;
                    case "type":
                        if (parts.Length < 3 || !host.Type(parts[1], parts[2]))
                            Console.WriteLine("no active input " + (parts.Length > 1 ? parts[1] : ""));
                        break;
                    case "wait":
                        int frames;
                        // A missing or non-numeric N passes null to Wait.
                        host.Wait(parts.Length > 1 && int.TryParse(parts[1], out frames) ? frames : (int?)null);
                        break;
                    case "show":
                        foreach (var window in host.Show())
                        {
                            Console.WriteLine("[" + window.Key + "]");
                            foreach (string text in window.Value)
                                Console.WriteLine("  " + text);
                        }
                        break;
                    case "quit":
                        return 0;
                    default:
                        Console.WriteLine("unknown command " + parts[0] + " (tap, drag, type, wait, show, quit)");
                        break;
                }
            }
            return 0;
        }
    }
}
