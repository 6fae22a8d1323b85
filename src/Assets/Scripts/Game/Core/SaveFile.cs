namespace WandWars
{
	/// <summary>
	/// A file of saved data, read and written by Game.SaveLoader.
	/// </summary>
	public abstract class SaveFile<T> where T : SaveFile<T>, new()
	{
		/// <summary>Fills what a new or loaded file lacks.</summary>
		public abstract void InitializeDefaults();

		public void Save()
		{
			Game.SaveLoader.Save(this);
		}
	}
}
