// The start: does the engine's part for the boot scene (build 0, MAIN HUB).
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
