using System;
using System.Data.SQLite;


namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Le aptitudes du joueur
    /// </summary>
    public class JoueurAptitudes
    {
        /// <summary>
        /// Raw aptitudes are kept as floats. The public byte properties return only the bucketed
        /// level computed by EvaluerNiveau.
        /// </summary>
        private float aptitude_meneur;
        private float aptitude_arriere;
        private float aptitude_ailier;
        private float aptitude_interieur;
        private float aptitude_pivot;
        private int _joueur_id;

        /// <summary>
        /// L'identifiant du joueur
        /// </summary>
        public int Joueur_id
        {
            get { return _joueur_id;  }
            set {  _joueur_id = value;}
        }

        /// <summary>
        /// L'aptitude a évoluer sur le poste de meneur
        /// </summary>
        public byte Aptitude_meneur
        {
            // The getter returns a bucket while the setter stores the raw byte, so setting 85
            // reads back as 80.
            get { return GetAptitudeAffichage((int)EPoste.Meneur); }
            set { aptitude_meneur = value; }
        }
        /// <summary>
        /// L'aptitude a évoluer sur le poste d'arriere
        /// </summary>
        public byte Aptitude_arriere
        {
            get { return GetAptitudeAffichage((int)EPoste.Arriere); }
            set { aptitude_arriere = value; }
        }
        /// <summary>
        /// L'aptitude a évoluer sur le poste d'ailier
        /// </summary>
        public byte Aptitude_ailier
        {
            get { return GetAptitudeAffichage((int)EPoste.Ailier); }
            set { aptitude_ailier = value; }
        }
        /// <summary>
        /// L'aptitude a évoluer sur le poste d'intérieur
        /// </summary>
        public byte Aptitude_interieur
        {
            get { return GetAptitudeAffichage((int)EPoste.Interieur); }
            set { aptitude_interieur = value; }
        }
        /// <summary>
        /// L'aptitude a évoluer sur le poste de pivot
        /// </summary>
        public byte Aptitude_pivot
        {
            get { return GetAptitudeAffichage((int)EPoste.Pivot); }
            set { aptitude_pivot = value; }
        }
        /// <summary>
        /// Le poste principale du joueur
        /// </summary>
        public byte AptitudePrincipale
        {
            get
            {
                // Works on bucketed levels, so only a raw aptitude of 100 or more counts.
                // Positions are checked meneur to pivot, and Meneur is returned when none reaches
                // 100.
                if(Aptitude_meneur == 100)
                {
                    return (byte)EPoste.Meneur;
                }
                if(Aptitude_arriere == 100)
                {
                    return (byte)EPoste.Arriere;
                }
                if(Aptitude_ailier == 100)
                {
                    return (byte)EPoste.Ailier;
                }
                if(Aptitude_interieur == 100)
                {
                    return (byte)EPoste.Interieur;
                }
                if(Aptitude_pivot ==100)
                {
                    return (byte)EPoste.Pivot;
                }

                return (byte)EPoste.Meneur;
            }
        }
        /// <summary>
        /// Les aptitudes aux 5 postes
        /// </summary>
        public int[] Poste
        {
            get
            {
                // Index 0 is a filler, so the five positions sit at indexes 1 to 5 in the order
                // meneur, arriere, ailier, interieur, pivot.
                return new int[] { 0, Aptitude_meneur, Aptitude_arriere, Aptitude_ailier, Aptitude_interieur, Aptitude_pivot };
            }
        }

        private byte main_droite;
        /// <summary>
        /// La main droite 0 ou 1
        /// </summary>
        public byte Main_droite
        {
            get { return main_droite; }
            set { main_droite = value; }
        }
        private byte main_gauche;
        /// <summary>
        /// La main gauche 0 ou 1
        /// </summary>
        public byte Main_gauche
        {
            get { return main_gauche;  }
            set {  main_gauche = value; }
        }

        private double _moyenne;
        /// <summary>
        /// La moyenne 
        /// </summary>
        public double Moyenne
        {
            get { return _moyenne;  }
            set {  _moyenne = value; }
        }

        private int _valeur;
        /// <summary>
        /// La valeur la marchande du joueur
        /// </summary>
        public int Valeur
        {
            get {  return _valeur; }
            set { _valeur = value; }
        }
        /// <summary>
        /// Le salaire mensuel du joueur
        /// </summary>
        public double SalaireMensuelEstime
        {
            get
            {
                // Divides the estimated annual salary by 12 again, so a value of 1,200,000 gives
                // 100,000 a year and about 8,333.33 a month.
                return Joueur.RechercherLeSalaireAnnuelEstimeAPartirDeLaValeur(this.Valeur) / 12;
            }
        }

        /// <summary>
        /// Le salaire annuel estimé du joueur
        /// </summary>
        public double SalaireAnnuelEstime
        {
            get
            {
                return Joueur.RechercherLeSalaireAnnuelEstimeAPartirDeLaValeur(this.Valeur);
            }
        }
        /// <summary>
        /// On instancie une aptitude du joueur
        /// </summary>
        public JoueurAptitudes() 
        {
            aptitude_ailier = 0;
            aptitude_arriere = 0;
            aptitude_interieur = 0;
            aptitude_meneur = 0;
            aptitude_pivot = 0;
            main_droite = 0;
            main_gauche = 0;
            Joueur_id = 0;
        }
        /// <summary>
        /// On instancie avec un résultat de BDD
        /// </summary>
        /// <param name="r">Le resultat de la bdd</param>
        public JoueurAptitudes(SQLiteDataReader r)
        {
            // Failures are logged and swallowed. Fields assigned before the failing column keep
            // their values, and the rest keep their defaults.
            try
            {
                Joueur_id = Convert.ToInt32(r["joueur_id"]);
                aptitude_meneur = Convert.ToSingle(r["aptitude_meneur"]);
                aptitude_arriere = Convert.ToSingle(r["aptitude_arriere"]);
                aptitude_ailier = Convert.ToSingle(r["aptitude_ailier"]);
                aptitude_interieur = Convert.ToSingle(r["aptitude_interieur"]);
                aptitude_pivot = Convert.ToSingle(r["aptitude_pivot"]);
                Main_droite = Convert.ToByte(r["main_droite"]);
                Main_gauche = Convert.ToByte(r["main_gauche"]);
                Moyenne = Convert.ToDouble(r["moyenne"]);
                Valeur = Convert.ToInt32(r["joueur_valeur"]);
            }
            catch(Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// L'aptitude du joueur pour l'affichage
        /// </summary>
        /// <param name="typeAptitude">Le poste du joueur</param>
        /// <returns>L'aptitude du joueur</returns>
        public byte GetAptitudeAffichage(int typeAptitude)
        {
            switch (typeAptitude)
            {
                case (int)EPoste.Meneur:
                    return EvaluerNiveau(aptitude_meneur);
                case (int)EPoste.Ailier:
                    return EvaluerNiveau(aptitude_ailier);
                case (int)EPoste.Interieur:
                    return EvaluerNiveau(aptitude_interieur);
                case (int)EPoste.Pivot:
                    return EvaluerNiveau(aptitude_pivot);
                case (int)EPoste.Arriere:
                    return EvaluerNiveau(aptitude_arriere);
                default:
                    return 0;
            }
        }
        /// <summary>
        /// L'aptitude du joueur depuis le poste
        /// </summary>
        /// <param name="typeAptitude">Le poste du joeur</param>
        /// <returns>L'aptitude a ce poste</returns>
        public float GetAptitude(int typeAptitude)
        {
            switch (typeAptitude)
            {
                case (int)EPoste.Meneur:
                    return aptitude_meneur;
                case (int)EPoste.Ailier:
                    return aptitude_ailier;
                case (int)EPoste.Interieur:
                    return aptitude_interieur;
                case (int)EPoste.Pivot:
                    return aptitude_pivot;
                case (int)EPoste.Arriere:
                    return aptitude_arriere;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// L'aptitude principale à l'affichage
        /// </summary>
        /// <returns>L'aptitude principale à un poste</returns>
        public byte GetAptitudePrincipale()
        {
            // Unlike AptitudePrincipale, this compares the raw floats to exactly 100, checks in
            // the order ailier, arriere, interieur, meneur, and falls back to Pivot. The two can
            // return different positions for the same player.
            if (aptitude_ailier == 100)
            {
                return (byte)EPoste.Ailier;
            }
            if (aptitude_arriere == 100)
            {
                return (byte)EPoste.Arriere;
            }
            if (aptitude_interieur == 100)
            {
                return (byte)EPoste.Interieur;
            }
            if (aptitude_meneur == 100)
            {
                return (byte)EPoste.Meneur;
            }

            return (byte)EPoste.Pivot;
        }
        /// <summary>
        /// L'aptitude depuis les données de base
        /// </summary>
        /// <param name="valeurAptitude">Valeur du poste du joueur</param>
        /// <returns>L'aptitude du joueur</returns>
        private byte EvaluerNiveau(float valeurAptitude)
        {
            // Levels are steps of 20, and each band is closed below: 19.9 gives 0, 79.9 gives 60,
            // 80 gives 80, and anything from 100 up gives 100. Negative values give 0.
            if (valeurAptitude < 20) return 0;
            if (valeurAptitude < 40) return 20;
            if (valeurAptitude < 60) return 40;
            if (valeurAptitude < 80) return 60;
            if (valeurAptitude < 100) return 80;

            return 100;
        }
        /// <summary>
        /// Mise a jour de l'aptitude
        /// </summary>
        /// <param name="typeAptitude">Le poste du joueur</param>
        /// <param name="valeurEvolution">La valeur de l'évolution</param>
        public void UpdateAptitude(byte typeAptitude, float valeurEvolution)
        {
            // Replaces the raw aptitude instead of adding to it, with no clamping. An unknown
            // position type changes nothing.
            switch (typeAptitude)
            {
                case (int)EPoste.Meneur:
                    aptitude_meneur = valeurEvolution;
                    break;
                case (int)EPoste.Ailier:
                    aptitude_ailier = valeurEvolution;
                    break;
                case (int)EPoste.Interieur:
                    aptitude_interieur = valeurEvolution;
                    break;
                case (int)EPoste.Pivot:
                    aptitude_pivot = valeurEvolution;
                    break;
                case (int)EPoste.Arriere:
                    aptitude_arriere = valeurEvolution;
                    break;
                default:
                    break;
            }
        }


    }
}
