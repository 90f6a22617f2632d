using System;
using System.Globalization;
using System.Linq;

namespace LibMETIER.Entrainements
{
    /// <summary>
    /// Une analyse de l'entraînement, affichée sur la barre en bas de page de l'entraînement : la
    /// progression d'une caractéristique d'un joueur et tous les termes de son calcul, écrite en
    /// une ligne du journal des entraînements (séparateur ';')
    /// </summary>
    public class AnalyseEntrainement
    {
        public AnalyseEntrainement(int id_joueur, int age, int type_attribut, float fatigue, float forme, double potentiel, double attribut,
            double progression, float coefficient_adjoint, int nombre_heures, byte intensite, float coefficient_intensite,
            double coef_mr, double coef_ms, double coef_mfi, double coef_mots, DateTime date, bool apres_un_match)
        {
            IdJoueur = id_joueur;
            Age = age;
            TypeAttribut = type_attribut;
            Fatigue = fatigue;
            Forme = forme;
            Potentiel = potentiel;
            Attribut = attribut;
            Progression = progression;
            CoefficientAdjoint = coefficient_adjoint;
            NombreHeures = nombre_heures;
            Intensite = intensite;
            CoefficientIntensite = coefficient_intensite;
            CoefMr = coef_mr;
            CoefMs = coef_ms;
            CoefMfi = coef_mfi;
            CoefMots = coef_mots;
            Date = date;
            ApresUnMatch = apres_un_match;
        }

        public int IdJoueur { get; private set; }
        public int Age { get; private set; }
        public int TypeAttribut { get; private set; }
        public float Fatigue { get; private set; }
        public float Forme { get; private set; }
        public double Potentiel { get; private set; }

        /// <summary>La note avant l'entraînement</summary>
        public double Attribut { get; private set; }

        /// <summary>Ce que l'entraînement a ajouté à la note</summary>
        public double Progression { get; private set; }

        /// <summary>L'efficacité du staff</summary>
        public float CoefficientAdjoint { get; private set; }
        public int NombreHeures { get; private set; }
        public byte Intensite { get; private set; }
        public float CoefficientIntensite { get; private set; }

        /// <summary>Le terme du potentiel</summary>
        public double CoefMr { get; private set; }

        /// <summary>Le terme de la fatigue</summary>
        public double CoefMs { get; private set; }

        /// <summary>Le terme de la forme</summary>
        public double CoefMfi { get; private set; }

        /// <summary>Le terme du travail</summary>
        public double CoefMots { get; private set; }
        public DateTime Date { get; private set; }

        /// <summary>Vrai si la progression vient d'un match, faux d'un entraînement</summary>
        public bool ApresUnMatch { get; private set; }

        /// <summary>La ligne d'en-tête du journal, dans l'ordre de ToString</summary>
        public static string GetHeaders()
        {
            return "Date;IdJoueur;Age;TypeAttribut;Fatigue;Forme;Potentiel;Attribut;Progression;CoefficientAdjoint;NombreHeures;Intensite;CoefficientIntensite;CoefMr;CoefMs;CoefMfi;CoefMots;ApresUnMatch";
        }

        public override string ToString()
        {
            return string.Join(";", new object[] { Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), IdJoueur, Age, TypeAttribut, Fatigue, Forme,
                Potentiel, Attribut, Progression, CoefficientAdjoint, NombreHeures, Intensite, CoefficientIntensite, CoefMr, CoefMs, CoefMfi, CoefMots,
                ApresUnMatch ? 1 : 0 }.Select(u => Convert.ToString(u, CultureInfo.InvariantCulture)));
        }
    }
}
