/// <summary>
/// The state shared by the scripts across scene loads.
/// </summary>
public class GameConstantLocal
{
	public static int LevelId;
	public static bool gameOver;
	public static bool timesup;
	public static bool LevelCleared;
	public static float timer;
	public static bool pauseFuel;
	public static bool isEnd;
	public static int hitsCount;
	public static int gearDirection;
	public static int noOfLoadedObjects;
	public static int activeContainer;
	public static bool forkControls;
	// Build index that the store goes back to.
	public static int storeScene;
}
