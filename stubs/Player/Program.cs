// Stand-in for the Unity player (placeholder until the Player is written).
public static class Program { public static int Main(string[] args) { return 0; } }
