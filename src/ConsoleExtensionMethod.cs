/*
 * Writes one line in the given colours, white on blue by default, then restores the console's
 * default colours.
 */
using System;

namespace Loadwebapi {
    static class ConsoleExtensionMethod
    {
        public static void WriteToConsoleWithColor(this string text, ConsoleColor bg = ConsoleColor.Blue, ConsoleColor fg = ConsoleColor.White)
        {
            Console.BackgroundColor = bg;
            Console.ForegroundColor = fg;
            Console.WriteLine(text);
            Console.ResetColor();
        }
    }
}
