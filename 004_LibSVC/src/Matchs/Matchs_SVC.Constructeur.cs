namespace LibSVC.Matchs
{
	/// <summary>
	/// Description résumée de Matchs_SVC.
	/// </summary>
	public partial class Matchs_SVC
	{
		/// <summary>
		/// Constructeur de la classe
		/// </summary>
		public Matchs_SVC()
		{
		}

    }
}
