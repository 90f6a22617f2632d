namespace LibSVC.Matchs
{
	/// <summary>
	/// Description résumée de Matchs_SVC.
	/// </summary>
	public class Matchs_SVC
	{
		/// <summary>
		/// Constructeur de la classe
		/// </summary>
		public Matchs_SVC()
		{
		}

    }
}
