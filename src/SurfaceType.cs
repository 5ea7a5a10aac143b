/*
 * Surface materials, with None at zero and Dirt at eight.
 */
#pragma warning disable 108
public enum SurfaceType {
	None = 0,
	Wood = 1,
	Glass = 2,
	Metal = 3,
	Carpet = 4,
	Tile = 5,
	Pocket = 6,
	Cloth = 7,
	Dirt = 8
}
