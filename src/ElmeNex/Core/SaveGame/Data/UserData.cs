using ElmeNex.Core.Data;

namespace ElmeNex.Core.SaveGame.Data
{
	/// <summary>
	/// The settings of the person playing, saved apart from the progress, which lives in the
	/// current save slot.
	/// </summary>
	public abstract class UserData : DataContainer
	{
		private DataContainer m_currentSlot;

		protected abstract DataContainer CreateSaveSlot();

		public T GetCurrentSlot<T>() where T : DataContainer
		{
			return (T)m_currentSlot;
		}

		internal DataContainer CurrentSlot
		{
			get { return m_currentSlot; }
			set { m_currentSlot = value; }
		}

		/// <summary>
		/// A new slot with its defaults.
		/// </summary>
		internal DataContainer NewSlot()
		{
			return CreateSaveSlot();
		}
	}
}
