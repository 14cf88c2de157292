// Stand-in for the iOS Native plugin's IOSNativePopUpManager: a native alert, printed.
using System;

public static class IOSNativePopUpManager
{
    public static void showMessage(string title, string message)
    {
        Console.WriteLine("IOSNative: popup \"" + title + "\": " + message);
    }
}
