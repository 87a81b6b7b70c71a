public static class SpawnPatternUtils
{
	// Length of one spawn chunk along x, in world units.
	public static float mGridSize = 400f;
}
