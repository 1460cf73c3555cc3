// Stand-in for the game server (placeholder until it is written).
public static class Program { public static int Main(string[] args) { return 0; } }
