// Stand-in for the 2D Toolkit tile-map namespace (tk2dRuntime.TileMap). src only imports the
// namespace, so it holds one empty marker type for the using directive to resolve.
namespace tk2dRuntime.TileMap
{
	internal static class TileMapNamespace
	{
	}
}
