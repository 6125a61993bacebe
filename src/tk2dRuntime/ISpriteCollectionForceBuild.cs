namespace tk2dRuntime
{
	/// <summary>
	/// Interface for SpriteCollection in the editor
	/// </summary>
	public interface ISpriteCollectionForceBuild
	{
		/// <summary>
		/// Reports whether this object depends on the given collection, so that ForceBuild runs
		/// only for dependents.
		/// </summary>
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
		void ForceBuild();
	}
}
