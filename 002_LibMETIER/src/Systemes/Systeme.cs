using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibMETIER.Matchs;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes
{
    /// <summary>
    /// Un système de jeu offensif, lu depuis son fichier XML : les séquences d'objectifs de chaque
    /// poste, écrites pour une attaque vers le panier de gauche, la défense et la formation contre
    /// lesquelles il se joue. Le tireur, le dernier passeur, la durée et le type de fin se
    /// déduisent des séquences.
    /// </summary>
    [XmlRoot("Systeme", Namespace = "BPM2014_METIER.Systemes", IsNullable = false)]
    public class Systeme
    {
        private const string nomClasse = "Systeme";

        /// <summary>
        /// Types de fin du système : tir à trois points, tir à deux points, pénétration, tir
        /// intérieur.
        /// </summary>
        public const int FIN_TIR_3_POINTS = 0;
        public const int FIN_TIR_2_POINTS = 1;
        public const int FIN_PENETRATION = 2;
        public const int FIN_TIR_INTERIEUR = 3;

        /// <summary>
        /// Identifiant en base, renseigné après la lecture du fichier.
        /// </summary>
        [XmlIgnore]
        public int IdSysteme { get; set; }

        public string Nom { get; set; }

        /// <summary>
        /// Nom du fichier XML, sans extension.
        /// </summary>
        [XmlIgnore]
        public string NomFichier { get; set; }

        /// <summary>
        /// 0 système modifiable par le joueur, 1 système livré visible, 2 système caché quand on le
        /// demande.
        /// </summary>
        [XmlIgnore]
        public byte Protection { get; set; }

        /// <summary>
        /// Le code TypeDefense de la défense contre laquelle le système se joue.
        /// </summary>
        public int TypeDeDefense { get; set; }

        /// <summary>
        /// La formation de l'équipe au départ du système.
        /// </summary>
        public int FormationDepart { get; set; }

        public SequencesSysteme ListeSequencesSysteme { get; set; }

        /// <summary>
        /// Poste (1 à 5) du joueur qui tire ou pénètre à la fin ; 0 quand aucun ne le fait.
        /// </summary>
        [XmlIgnore]
        public int JoueurQuiTire { get; set; }

        /// <summary>
        /// Poste (1 à 5) du joueur qui fait la dernière passe au tireur ; 0 sans passe.
        /// </summary>
        [XmlIgnore]
        public int PosteDuPasseur { get; set; }

        /// <summary>
        /// Durée de la séquence du tireur, jusqu'à son tir.
        /// </summary>
        [XmlIgnore]
        public int DureeSystemeBaseEnTicks { get; set; }

        /// <summary>
        /// Voir les constantes FIN_*.
        /// </summary>
        [XmlIgnore]
        public int TypeDeFinDuSysteme { get; set; }

        public Systeme()
        {
            ListeSequencesSysteme = new SequencesSysteme();
            Nom = string.Empty;
            NomFichier = string.Empty;
        }

        /// <summary>
        /// Lit l'inscription d'un système en base (une ligne de DYN_systeme) : son identifiant, son nom et sa
        /// protection ; ses séquences restent dans son fichier XML
        /// </summary>
        public Systeme(System.Data.SQLite.SQLiteDataReader r) : this()
        {
            try
            {
                IdSysteme = Convert.ToInt32(r["id_systeme"]);
                Nom = Convert.ToString(r["nom"]);
                Protection = Convert.ToByte(r["protection"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Le premier objectif du poste qui l'emmène à une position (sa place au départ du
        /// système), à défaut son premier objectif.
        /// </summary>
        public ObjectifARealiser GetFirstObjectif(int poste)
        {
            List<ObjectifARealiser> sequence = ListeSequencesSysteme.ObjectifsJoueurs[poste];
            for (int i = 0; i < sequence.Count; i++)
            {
                if (sequence[i].PositionAAtteindre != null)
                {
                    return sequence[i];
                }
            }
            return sequence.Count > 0 ? sequence[0] : null;
        }

        /// <summary>
        /// Déduit des séquences lues le tireur, le dernier passeur et la durée du système.
        /// </summary>
        public void FinaliserLeChargementDuSysteme()
        {
            try
            {
                JoueurQuiTire = 0;
                PosteDuPasseur = 0;
                DureeSystemeBaseEnTicks = 0;
                for (int poste = 1; poste < SequencesSysteme.NOMBRE_DE_SEQUENCES; poste++)
                {
                    foreach (ObjectifARealiser objectif in ListeSequencesSysteme.ObjectifsJoueurs[poste])
                    {
                        if (objectif.ElementDESystemeAAccomplir is Tir || objectif.ElementDESystemeAAccomplir is Penetration)
                        {
                            JoueurQuiTire = poste;
                        }
                    }
                }

                if (JoueurQuiTire > 0)
                {
                    for (int poste = 1; poste < SequencesSysteme.NOMBRE_DE_SEQUENCES; poste++)
                    {
                        foreach (ObjectifARealiser objectif in ListeSequencesSysteme.ObjectifsJoueurs[poste])
                        {
                            if (objectif.ElementDESystemeAAccomplir is Passe && ((Passe)objectif.ElementDESystemeAAccomplir).DestinatairePasse == JoueurQuiTire)
                            {
                                PosteDuPasseur = poste;
                            }
                        }
                    }

                    Position position = null;
                    foreach (ObjectifARealiser objectif in ListeSequencesSysteme.ObjectifsJoueurs[JoueurQuiTire])
                    {
                        if (position == null)
                        {
                            position = objectif.PositionAAtteindre;
                        }
                        if (position != null)
                        {
                            DureeSystemeBaseEnTicks += objectif.ElementDESystemeAAccomplir.DureeElementEnTicks(position);
                        }
                        if (objectif.PositionAAtteindre != null)
                        {
                            position = objectif.PositionAAtteindre;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Le type de fin, d'après le dernier élément du tireur : une pénétration, ou un tir dont la
        /// distance au panier de gauche donne trois points, deux points ou un tir intérieur.
        /// </summary>
        public void CalculerTypeDeFin()
        {
            try
            {
                if (JoueurQuiTire > 0)
                {
                    Position position = null;
                    foreach (ObjectifARealiser objectif in ListeSequencesSysteme.ObjectifsJoueurs[JoueurQuiTire])
                    {
                        if (objectif.PositionAAtteindre != null)
                        {
                            position = objectif.PositionAAtteindre;
                        }
                        if (objectif.ElementDESystemeAAccomplir is Penetration)
                        {
                            TypeDeFinDuSysteme = FIN_PENETRATION;
                        }
                        else if (objectif.ElementDESystemeAAccomplir is Tir && position != null)
                        {
                            if (Ligne3pts.IsTirA3pts(position, false))
                            {
                                TypeDeFinDuSysteme = FIN_TIR_3_POINTS;
                            }
                            else if (Ligne3pts.IsTirInterieur(position, false))
                            {
                                TypeDeFinDuSysteme = FIN_TIR_INTERIEUR;
                            }
                            else
                            {
                                TypeDeFinDuSysteme = FIN_TIR_2_POINTS;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
