/*
 * Subset of SurfaceType with the same numbers, so casting keeps these members' meaning; Glass,
 * Pocket, Cloth and Dirt are absent.
 */
#pragma warning disable 108
public enum ValidSurfaceType {
	None = 0,
	Wood = 1,
	Metal = 3,
	Carpet = 4,
	Tile = 5
}
