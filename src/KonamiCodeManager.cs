/// <summary>
/// The secret button code; entered, it turns car 0 into the special car for this run.
/// </summary>
public class KonamiCodeManager : Singleton<KonamiCodeManager>
{
	public enum Button { Up, Down, Left, Right, B, A }

	static readonly Button[] code = { Button.Up, Button.Up, Button.Down, Button.Down, Button.Left, Button.Right, Button.Left, Button.Right, Button.B, Button.A };
	static bool codeActive;
	int step;

	public void ClickedButton(Button b)
	{
		// A wrong button starts over; an Up may still begin the code (a third Up keeps "Up Up").
		if (code[step] == b)
			step++;
		else
			step = b != Button.Up ? 0 : (step == 2 ? 2 : 1);

		if (step < code.Length) return;
		step = 0;
		codeActive = true;
		CarSelectManager.CarSelectOpened();
	}

	public static bool KonamiCodeActive()
	{
		return codeActive;
	}
}
