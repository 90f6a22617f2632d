/*
 * Holds a team identifier, a competition identifier and a short serie value. It is filled either
 * from three arguments or from the current row of an SQLite reader.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Statistiques
{
	public class StatistiqueComplementaireEquipe
	{
		private int id_equipe;
		public int IdEquipe { get { return id_equipe; } set { id_equipe = value; } }
		private int id_championnat;
		public int IdCompetition { get { return id_championnat; } set { id_championnat = value; } }
		private short serie;
		public short Serie { get { return serie; } set { serie = value; } }
		public StatistiqueComplementaireEquipe(int id_equipe ,int id_championnat, short serie)
		{
			this.id_championnat= id_championnat;
			this.id_equipe= id_equipe;
			this.serie = serie;
		}

        /// <summary>
        /// Reads the row's id_equipe, id_championnat and serie columns. The indexer or Convert
        /// throws if a column is missing or holds DBNull, and nothing here catches that.
        /// </summary>
        public StatistiqueComplementaireEquipe(SQLiteDataReader r)
        {
			id_equipe = Convert.ToInt32(r["id_equipe"]);
			id_championnat = Convert.ToInt32(r["id_championnat"]);
			serie = Convert.ToInt16(r["serie"]);
        }


    }

}
