/*
 * Holds one analysed match outcome and turns it into a semicolon-separated text line for a
 * spreadsheet-style export. The column order of that line matches GetHeaders. The constructor only
 * copies its fourteen arguments into fields, and ToString is the only member that reads them.
 */
using System;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Arbitres;

namespace LibMETIER.Matchs.Joue
{
    public class AnalyseResultatMatch
    {
        double _note;
        double _noteInitiale;
        string _typeTir;
        double _fatigue;
        double _influence_fatigue;
        double _agressivite;
        double _influenceAgressivite;
        double _enervement;
        double _coefEnervement;

        byte type_defense;
        bool _reussite;
        byte rang_equipe;
        double pourcentage_debut;
        double pourcentage_fin;

        /// <summary>
        /// The argument order differs from the output order. type_def is the eleventh argument here
        /// but the second column, and note_initiale is the last argument but the fourth column.
        /// </summary>
        public AnalyseResultatMatch(byte rang_equipe, double note, string type_tir, double fatigue, double influence_fatigue, double agressivite, double influence_agressivite, double enervement, double coeff_enervement, bool reussite, byte type_def, double pourcentage_debut, double pourcentage_final, double note_initiale)
        {
            this.rang_equipe = rang_equipe;
            this._note = note;
            type_defense = type_def;
            this._typeTir = type_tir;
            _fatigue = fatigue;
            _influence_fatigue = influence_fatigue;
            _agressivite = agressivite;
            _influenceAgressivite = influence_agressivite;
            _reussite = reussite;
            this.pourcentage_debut = pourcentage_debut;
            this.pourcentage_fin = pourcentage_final;
            this._noteInitiale = note_initiale;
            this._enervement = enervement;
            this._coefEnervement = coeff_enervement;
        }

        public override string ToString()
        {
            // Doubles pass through doubleToString, while _reussite prints as True or False. Some
            // separators are followed by a space, so a reader splitting on ';' has to trim each
            // field.
            return rang_equipe + ";" + type_defense + "; " + _typeTir + "; " + doubleToString(_noteInitiale) + ";" + doubleToString(_note) + ";" + doubleToString(_fatigue) + "; " + doubleToString(_influence_fatigue) + ";" + doubleToString(_agressivite) + ";" + doubleToString(_influenceAgressivite) + "; " + doubleToString(_enervement) + ";" + doubleToString(_coefEnervement) + "; " + doubleToString(pourcentage_debut) + ";" + doubleToString(pourcentage_fin) + ";" + _reussite;
        }

        static string doubleToString(double value)
        {
            // Turns a dot into a comma, so 0.75 becomes 0,75. ToString() uses the current culture,
            // so under a comma-decimal culture there is no dot and Replace changes nothing.
            return value.ToString().Replace(".", ",");
        }

        public static string GetHeaders()
        {
            // Lists the fourteen column names in the same order as ToString. The spacing around
            // the separators varies, so header names also need trimming after splitting.
            return "rang_equipe ; type_defense ;  _typeTir ;  _noteInitiale ; _note ; _fatigue ;  _influence_fatigue ; _agressivite ; _influenceAgressivite ; enervement; coeff_enervement;pourcentage_debut ; pourcentage_fin ;_reussite";
        }
    }
}
