// Stand-in for the game's Parse backend: holds the message it has pushed to this device, none until one is pushed.
public static class ParseBackend
{
	public static string PushedMessage { get; private set; } = string.Empty;

	public static void Push(string message)
	{
		PushedMessage = message;
	}
}
