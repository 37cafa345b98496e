// Plain stand-in of the analytics service: prints the screen it is told about.
using System;

public static class Analytics
{
    public static void changeScreen(string screen) { Console.WriteLine("Analytics: screen " + screen); }
}
