namespace tk2dRuntime
{
	/// <summary>
	/// Implementers report whether they use a collection and can be forced to rebuild.
	/// </summary>
	public interface ISpriteCollectionForceBuild
	{
		// return true if associated with this sprite collection data
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);

		// Force build
		void ForceBuild();
	}
}
