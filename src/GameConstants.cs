/// <summary>
/// Static values shared across scenes; enviormentNo starts at 1.
/// </summary>
public static class GameConstants
{
	public static bool animalPicked;
	public static int enviormentNo = 1;
	public static bool soomlaInit;
}
