/// <summary>
/// The race state. MenuManager and the buttons may assign state directly; ChangeState also
/// announces the change.
/// </summary>
public static class EventManager
{
	public enum States { NotStarted, Countingdown, Playing, Finished, Ended }

	public delegate void StateChange(States newState);
	public static event StateChange StateChangeEvent;

	public static States state = States.NotStarted;

	public static void ChangeState(States newState)
	{
		state = newState;
		if (StateChangeEvent != null)
			StateChangeEvent(newState);
	}

	public static void StartGameCountdown()
	{
		ChangeState(States.Countingdown);
	}

	public static void StartGame()
	{
		ChangeState(States.Playing);
	}
}
