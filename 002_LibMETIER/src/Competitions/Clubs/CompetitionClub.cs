using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs
{
    /// <summary>
    /// Une compétition de clubs, championnat ou coupe (une ligne de DYN_championnat)
    /// </summary>
    public class CompetitionClub : Competition
    {
        private List<int> _listEquipes = new List<int>();

        /// <summary>
        /// Lit une compétition de clubs et ses règles (STA_competition_regles)
        /// </summary>
        /// <param name="r">La ligne de DYN_championnat</param>
        /// <param name="connev">La connexion, pour lire les règles</param>
        /// <param name="annee_actuelle">L'année en cours</param>
        /// <param name="isDatabaseCrypted">Les noms sont compressés dans une base cryptée</param>
        public CompetitionClub(SQLiteDataReader r, SQLiteConnection connev, int annee_actuelle, bool isDatabaseCrypted)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _nomCompetition = Convert.ToString(r["nom"]);
                if (isDatabaseCrypted)
                    _nomCompetition = String_Utils.DecompressString(_nomCompetition);
                _typeCompetition = Convert.ToByte(r["type"]);
                _championnatPays = Convert.ToInt32(r["championnat_pays"]);
                _typeDeSimulation = Convert.ToByte(r["joue"]);
                _isActive = _typeDeSimulation != 0;
                _reputation = Convert.ToByte(r["reputation"]);
                _sexe = Convert.ToByte(r["sexe"]);
                _categorieAgeCalendrier = Convert.ToByte(r["categorie_age_calendrier"]);
                _abrevChamp = Convert.ToString(r["abrev_champ"]);
                _abrevLogo = Convert.ToString(r["abrev_logo"]);
                _division = Convert.ToByte(r["division"]);
                _idContinent = Convert.ToInt32(r["id_continent"]);
                _nomOrganisateur = Convert.ToString(r["nom_organisateur"]);
                TypeAssociation = Convert.ToByte(r["type_association"]);
                CetteCompetitionPeutElleEtreJouable = Convert.ToBoolean(r["peut_etre_jouable"]);

                using (SQLiteCommand cmd = new SQLiteCommand("SELECT id_competition_parente FROM STA_competition_associee WHERE id_competition=@id", connev))
                {
                    cmd.Parameters.AddWithValue("@id", _id);
                    object parente = cmd.ExecuteScalar();
                    IdCompetitionAssociee = parente == null || parente == DBNull.Value ? 0 : Convert.ToInt32(parente);
                }
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM STA_competition_associee WHERE id_competition_parente=@id", connev))
                {
                    cmd.Parameters.AddWithValue("@id", _id);
                    using (SQLiteDataReader lecteur = cmd.ExecuteReader())
                    {
                        while (lecteur.Read())
                            _competitionsAssociees.Add(new CompetitionAssociee(Convert.ToInt32(lecteur["id_competition"]), _id, Convert.ToByte(lecteur["type_association"])));
                        lecteur.Close();
                    }
                }

                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM STA_competition_regles WHERE ligue_id=@id", connev))
                {
                    cmd.Parameters.AddWithValue("@id", _id);
                    using (SQLiteDataReader lecteur = cmd.ExecuteReader())
                    {
                        if (lecteur.Read())
                            _regles = new ReglesCompetition(lecteur, connev);
                        else
                            _regles = new ReglesCompetition(_id);
                        lecteur.Close();
                    }
                }
                RemplirListeEquipe(connev, annee_actuelle);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// 1 pour une compétition d'espoirs associée à une compétition de professionnels, 0 sinon
        /// </summary>
        public byte TypeAssociation { get; set; }

        /// <summary>
        /// La compétition à laquelle celle-ci est associée (la compétition de professionnels d'une
        /// compétition d'espoirs), 0 sinon
        /// </summary>
        public int IdCompetitionAssociee { get; set; }

        /// <summary>
        /// Vrai si le joueur peut choisir de jouer cette compétition
        /// </summary>
        public bool CetteCompetitionPeutElleEtreJouable { get; set; }

        /// <summary>
        /// Les équipes de la compétition (RemplirListeEquipe)
        /// </summary>
        public List<int> ListEquipes
        {
            get { return _listEquipes; }
            set { _listEquipes = value; }
        }

        /// <summary>
        /// Remplit la liste des équipes depuis celles qui jouent la compétition (DYN_equipe)
        /// </summary>
        /// <param name="connev">La connexion de la partie</param>
        /// <param name="annee">L'année en cours</param>
        public void RemplirListeEquipe(SQLiteConnection connev, int annee)
        {
            try
            {
                _listEquipes = new List<int>();
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT id_equipe FROM DYN_equipe WHERE championnat_id=@id ORDER BY id_equipe", connev))
                {
                    cmd.Parameters.AddWithValue("@id", _id);
                    using (SQLiteDataReader lecteur = cmd.ExecuteReader())
                    {
                        while (lecteur.Read())
                            _listEquipes.Add(Convert.ToInt32(lecteur["id_equipe"]));
                        lecteur.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirListeEquipe"));
            }
        }
    }
}
