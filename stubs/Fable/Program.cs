// Stand-in for the game Fable.exe: Fable Explorer starts it from the install folder after
// saving the mods. It prints the folder it was started in and exits.
using System;

namespace FableStandIn
{
    public static class Program
    {
        public static void Main()
        {
            Console.WriteLine(Environment.CurrentDirectory);
        }
    }
}
