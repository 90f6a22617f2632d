/*
 * AI coaching for a simulated basketball match: it queues substitutions and sets each team's
 * intentional-foul flag, player aggressiveness and defence type. ChangerTalent, ChangerFatigue and
 * ChangementExpulseBlesseIA find substitutions, and each one goes through ChangerDeuxJoueurs. That
 * method records an (incoming player id, on-court slot) pair in the team's Score.Changement list,
 * and this shared list stops a slot or a bench player from being queued twice. Each team's Joueurs
 * list holds the on-court slots first and the bench from index MATCH_NB_JOUEURS_TERRAIN on; slot
 * index plus one is the position checked against the matching Aptitude. FaireLesTactiquesDeLIA
 * runs the per-team tactics in a fixed order, and most choices draw from the match's Aleatoire
 * generator.
 */
using System;
using System.Linq;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.Joue
{
    public partial class MatchJoue : Match
    {
        /// <summary>
        /// Queues substitutions that bring a better-rated bench player into a slot whose occupant
        /// has been on court long enough. nb is the number of changes already made in this pass;
        /// the method does nothing once nb is 3 or more, adds one per accepted change and returns
        /// the running count. On an exception it logs and returns the count reached so far.
        /// </summary>
        private int ChangerTalent(byte index_equipe, int nb)
        {
            try
            {
                if (nb < 3)
                {
                    int j = 0;
                    JoueurMatchJoue titulaire = null;
                    JoueurMatchJoue n = null;
                    // Walks the five on-court slots in order, and also stops once nb passes 3.
                    while (j < 5 && nb <= 3)
                    {
                        titulaire = this.Equipes[index_equipe].Joueurs[j];
                        // The occupant qualifies when TempsEcoule minus TempsTerrain exceeds
                        // 150000, or only 30000 once the current quarter is at or past
                        // ReglesDuMatch.NbQuartTemps. Example: a gap of 40000 qualifies in the
                        // last quarter but not in the second.
                        if (((this.Score.TempsEcoule - titulaire.TempsTerrain) > 150000 || ((this.Score.TempsEcoule - titulaire.TempsTerrain) > 30000 && this.Score.QuartTempsActuel >= this.Score.ReglesDuMatch.NbQuartTemps)))
                        {
                            int homme_en_vue = -1;
                            // The bar starts at the occupant's own rating, so a bench player must
                            // rate strictly higher. Each pick raises the bar to that player's
                            // rating, so the best-rated candidate is the one kept.
                            double moyenne = titulaire.ObjetJoueur.Moyenne;
                            // Each slot maps to one aptitude: 0 meneur, 1 arriere, 2 ailier, 3
                            // ailier or interieur by formation, 4 pivot. Slots 0 and 1 need bench
                            // Fatigue above 88; the others need above 91.
                            if (j == 0)
                            {
                                // Only bench indices from MATCH_NB_JOUEURS_TERRAIN up to NbJoueur
                                // are scanned. Bench players already queued for another slot are
                                // not skipped here; ChangerDeuxJoueurs refuses them instead.
                                for (int i = Constantes_Match.MATCH_NB_JOUEURS_TERRAIN; i < this.Equipes[index_equipe].NbJoueur; i++)
                                {
                                    n = this.Equipes[index_equipe].Joueurs[i];
                                    // The Fatigue bar drops to 80 in the last quarter while
                                    // QuartTempsTime is below 180000. The candidate also needs
                                    // aptitude of at least 80, no expulsion, fewer than FauteMax
                                    // fouls and Blesse equal to 0. Example: starter 70, bench A
                                    // rated 72 with Fatigue 90, bench B rated 75 with Fatigue 95,
                                    // both with aptitude 85: A is kept first, then B replaces it,
                                    // so B is queued.
                                    if (n.Fatigue > 88 || (n.Fatigue > 80 && this.Score.QuartTempsActuel >= this.Score.ReglesDuMatch.NbQuartTemps && this.Score.QuartTempsTime < 180000))
                                    {
                                        if (n.ObjetJoueur.Aptitudes.Aptitude_meneur >= 80 && n.ObjetJoueur.Moyenne > moyenne && !n.IsExpulse && n.Stats.Fautes < this.Score.FauteMax && n.Blesse == 0)
                                        {
                                            moyenne = this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne;
                                            homme_en_vue = i;
                                        }
                                    }
                                }
                                // ChangerDeuxJoueurs is called only when a candidate was found,
                                // and nb grows only when it accepts the change. A refusal because
                                // the slot or player is already queued does not count.
                                if (homme_en_vue > -1 && ChangerDeuxJoueurs(index_equipe, j, homme_en_vue) == true)
                                {
                                    nb++;
                                }
                            }
                            else if (j == 1)
                            {
                                // The arriere slot uses the same Fatigue bar of 88 as slot 0.
                                for (int i = Constantes_Match.MATCH_NB_JOUEURS_TERRAIN; i < this.Equipes[index_equipe].NbJoueur; i++)
                                {
                                    n = this.Equipes[index_equipe].Joueurs[i];
                                    if (n.Fatigue > 88 || (n.Fatigue > 80 && this.Score.QuartTempsActuel >= this.Score.ReglesDuMatch.NbQuartTemps && this.Score.QuartTempsTime < 180000))
                                    {
                                        if (n.ObjetJoueur.Aptitudes.Aptitude_arriere >= 80 && n.ObjetJoueur.Moyenne > moyenne && !n.IsExpulse && n.Stats.Fautes < this.Score.FauteMax && n.Blesse == 0)
                                        {
                                            moyenne = n.ObjetJoueur.Moyenne;
                                            homme_en_vue = i;
                                        }
                                    }
                                }
                                if (homme_en_vue > -1 && ChangerDeuxJoueurs(index_equipe, j, homme_en_vue) == true)
                                {
                                    nb++;
                                }
                            }
                            else if (j == 2 || (j == 3 && this.Equipes[index_equipe].Type_formation == (int)Constantes_Match.Type.FORMATION_ATTAQUE))
                            {
                                for (int i = Constantes_Match.MATCH_NB_JOUEURS_TERRAIN; i < this.Equipes[index_equipe].NbJoueur ; i++)
                                {
                                    n = this.Equipes[index_equipe].Joueurs[i];
                                    if (n.Fatigue > 91 || (n.Fatigue > 80 && this.Score.QuartTempsActuel >= this.Score.ReglesDuMatch.NbQuartTemps && this.Score.QuartTempsTime < 180000))
                                    {
                                        if (n.ObjetJoueur.Aptitudes.Aptitude_ailier >= 80 && n.ObjetJoueur.Moyenne > moyenne && !n.IsExpulse && n.Stats.Fautes < this.Score.FauteMax && n.Blesse == 0)
                                        {
                                            moyenne = this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne;
                                            homme_en_vue = i;
                                        }
                                    }
                                }
                                if (homme_en_vue > -1 && ChangerDeuxJoueurs(index_equipe, j, homme_en_vue) == true)
                                {
                                    nb++;
                                }
                            }
                            else if ((j == 3 & this.Equipes[index_equipe].Type_formation == (int)Constantes_Match.Type.FORMATION_DEFENSE))
                            {
                                // In a defensive formation, slot 3 is filled by an interieur
                                // instead of a wing, with the 91 Fatigue bar.
                                for (int i = Constantes_Match.MATCH_NB_JOUEURS_TERRAIN; i < this.Equipes[index_equipe].NbJoueur; i++)
                                {
                                    n = this.Equipes[index_equipe].Joueurs[i];
                                    if (n.Fatigue > 91 || (n.Fatigue > 80 && this.Score.QuartTempsActuel >= this.Score.ReglesDuMatch.NbQuartTemps && this.Score.QuartTempsTime < 180000))
                                    {
                                        if (n.ObjetJoueur.Aptitudes.Aptitude_interieur >= 80 && n.ObjetJoueur.Moyenne > moyenne && !n.IsExpulse && n.Stats.Fautes < this.Score.FauteMax && n.Blesse == 0)
                                        {
                                            moyenne = this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne;
                                            homme_en_vue = i;
                                        }
                                    }
                                }
                                if (homme_en_vue > -1 && ChangerDeuxJoueurs(index_equipe, j, homme_en_vue) == true)
                                {
                                    nb++;
                                }
                            }
                            else if (j == 4)
                            {
                                // The pivot slot uses Aptitude_pivot and the same 91 Fatigue bar
                                // as the wing and inside slots.
                                for (int i = Constantes_Match.MATCH_NB_JOUEURS_TERRAIN; i < this.Equipes[index_equipe].NbJoueur; i++)
                                {
                                    n = this.Equipes[index_equipe].Joueurs[i];
                                    if (n.Fatigue > 91 || (n.Fatigue > 80 && this.Score.QuartTempsActuel >= this.Score.ReglesDuMatch.NbQuartTemps && this.Score.QuartTempsTime < 180000))
                                    {
                                        if (n.ObjetJoueur.Aptitudes.Aptitude_pivot >= 80 && n.ObjetJoueur.Moyenne > moyenne && !n.IsExpulse && n.Stats.Fautes < this.Score.FauteMax && n.Blesse == 0)
                                        {
                                            moyenne = this.Equipes[index_equipe].Joueurs[i].ObjetJoueur.Moyenne;
                                            homme_en_vue = i;
                                        }
                                    }
                                }
                                if (homme_en_vue > -1 && ChangerDeuxJoueurs(index_equipe, j, homme_en_vue) == true)
                                {
                                    nb++;
                                }
                            }
                        }
                        j++;
                    }
                }
            }
            catch(Exception e)
            {
                // The error is logged with the type and method name and swallowed, so the caller
                // still receives nb.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return nb;
        }

        /// <summary>
        /// True when the team's Score.Changement already holds an entry whose Item2 is on-court
        /// slot rang_joueur. The slot comes before the team in the argument order.
        /// </summary>
        private bool EstCeQuUnRemplacementPourCeJoueurEstDejaPrevu(byte rang_joueur, byte rang_equipe)
        {
            return this.Score.Changement[rang_equipe].Where(u => u.Item2 == rang_joueur).Count() > 0;
        }

        /// <summary>
        /// Uses the IdJoueur of the player at index_joueur in the team list. ChangerDeuxJoueurs
        /// calls it so one bench player is not queued for two slots.
        /// </summary>
        private bool EstCeQueCeRemplacantEstDejaPrevu(int index_joueur, byte rang_equipe)
        {
            // Item1 of each queued change is the incoming player's id.
            return this.Score.Changement[rang_equipe].Where(u => u.Item1 == this.Equipes[rang_equipe].Joueurs[index_joueur].ObjetJoueur.EtatCivil.IdJoueur).Count() > 0;
        }

        /// <summary>
        /// Queues rest substitutions for tired on-court players, with the same nb rule as
        /// ChangerTalent: skipped at 3 or more, one increment per accepted change, running count
        /// returned. Each slot is tried once per call and only on a random draw, so tired players
        /// tend to leave over several calls rather than all at once.
        /// </summary>
        private int ChangerFatigue(byte index_equipe, int nb)
        {
            try
            {
                if (nb < 3)
                {
                    // Slots are tried in order 0 to 4, so lower slots get first claim on the
                    // remaining changes.
                    for (int j = 0; j < Constantes_Match.MATCH_NB_JOUEURS_TERRAIN && nb <= 3; j++)
                    {
                        // A slot is considered when all of these hold: no change is queued for it
                        // yet, its player has Fatigue below 80, more than 40000 has passed since
                        // TempsTerrain, and Aleatoire.Next(0, 4) returns 0, a 25% chance.
                        if (EstCeQuUnRemplacementPourCeJoueurEstDejaPrevu((byte)j, index_equipe) == false &&
                            this.Equipes[index_equipe].Joueurs[j].Fatigue < 80 &&
                            (this.Score.TempsEcoule - this.Equipes[index_equipe].Joueurs[j].TempsTerrain > 40000) &&
                            (this.Aleatoire.Next(0, 4) == 0)
                            )
                        {
                            // The first search asks for a bench player at the exact position. Only
                            // a starter below 70 Fatigue gets the wider search, which accepts any
                            // guard-side or any inside player.
                            int homme_en_vue = ChercherRemplacant(index_equipe, j, 0);
                            if (homme_en_vue == -1 && this.Equipes[index_equipe].Joueurs[j].Fatigue < 70)
                            {
                                homme_en_vue = ChercherRemplacant(index_equipe, j, 1);
                            }
                            // When both searches return -1, the slot is left as it is.
                            if (homme_en_vue > -1) {
                                // The swap goes ahead in three cases: the bench player's
                                // EtatCivil.Moyenne is less than 1 below the starter's; the final
                                // quarter has not been reached; or the starter is under 70 Fatigue
                                // in the final quarter with QuartTempsTime above 180000. Example:
                                // starter 78 and sub 76.5 give a gap of 1.5, so in the final
                                // quarter with Fatigue 75 the starter stays.
                                if ((this.Equipes[index_equipe].Joueurs[j].ObjetJoueur.EtatCivil.Moyenne - this.Equipes[index_equipe].Joueurs[homme_en_vue].ObjetJoueur.EtatCivil.Moyenne < 1
                                    || this.Score.QuartTempsActuel < this.Score.NombreDeQuartsTemps
                                        || (this.Equipes[index_equipe].Joueurs[j].Fatigue < 70 && this.Score.QuartTempsActuel >= this.Score.NombreDeQuartsTemps && this.Score.QuartTempsTime > 180000)
                                            ))
                                {
                                    if(ChangerDeuxJoueurs(index_equipe, j, homme_en_vue) == true)
                                    {
                                        nb++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return nb;
        }

        /// <summary>
        /// Permet de chercher un remplacant en fonction du poste voulu
        /// </summary>
        /// <param name="index_equipe"></param>
        /// <param name="ancienj"></param>
        /// <returns></returns>
        private int ChercherRemplacant(byte index_equipe, int ancienj, int autreposte)
        {
            // Returns the bench index of the best-rated eligible player for slot ancienj, or -1.
            // Eligible means not expelled, fewer than FauteMax fouls and Blesse 0. The first pass
            // needs the slot's own aptitude at 80 or more. When autreposte is 1 and that pass
            // found nobody, a second pass accepts meneur, arriere or ailier for slots 0 to 2, and
            // interieur or pivot for slots 3 and 4.
            int homme_en_vue = -1;
            try
            {
                // poste runs 1 to 5 for slots 0 to 4, matching the branches below; any other slot
                // finds nobody.
                int poste = ancienj + 1;
                int etatjoueur_libre = 0;
                int i = Constantes_Match.MATCH_NB_JOUEURS_TERRAIN;
                // moyenne_max starts at 0, so the first eligible player with a positive rating is
                // taken, and later ones must beat the best so far; ties keep the earlier index.
                double moyenne_max = 0;
                JoueurMatchJoue homme_cdt = null;
                while (i < this.Equipes[index_equipe].NbJoueur)
                {
                    homme_cdt = this.Equipes[index_equipe].Joueurs[i];
                    if (homme_cdt.IsExpulse == false && homme_cdt.Stats.Fautes < this.Score.FauteMax && homme_cdt.Blesse == etatjoueur_libre)
                    {
                        if (poste == 1)
                        {
                            if (homme_cdt.ObjetJoueur.Aptitudes.Aptitude_meneur >= 80 && homme_cdt.ObjetJoueur.Moyenne > moyenne_max)
                            {
                                homme_en_vue = i;
                                moyenne_max = homme_cdt.ObjetJoueur.Moyenne;
                            }
                        }
                        else if (poste == 2)
                        {
                            if (homme_cdt.ObjetJoueur.Aptitudes.Aptitude_arriere >= 80 && homme_cdt.ObjetJoueur.Moyenne > moyenne_max)
                            {
                                homme_en_vue = i;
                                moyenne_max = homme_cdt.ObjetJoueur.Moyenne;
                            }
                        }
                        else if (poste == 3)
                        {
                            if (homme_cdt.ObjetJoueur.Aptitudes.Aptitude_ailier >= 80 && homme_cdt.ObjetJoueur.Moyenne > moyenne_max)
                            {
                                homme_en_vue = i;
                                moyenne_max = homme_cdt.ObjetJoueur.Moyenne;
                            }
                        }
                        else if (poste == 4)
                        {
                            if (homme_cdt.ObjetJoueur.Aptitudes.Aptitude_interieur >= 80 && homme_cdt.ObjetJoueur.Moyenne > moyenne_max)
                            {
                                homme_en_vue = i;
                                moyenne_max = homme_cdt.ObjetJoueur.Moyenne;
                            }
                        }
                        else if (poste == 5)
                        {
                            if (homme_cdt.ObjetJoueur.Aptitudes.Aptitude_pivot >= 80 && homme_cdt.ObjetJoueur.Moyenne > moyenne_max)
                            {
                                homme_en_vue = i;
                                moyenne_max = homme_cdt.ObjetJoueur.Moyenne;
                            }
                        }
                    }
                    i++;
                }
                // The group pass runs only after the exact pass failed, so a position specialist
                // is preferred over a better-rated player of the same group.
                if (autreposte == 1 && homme_en_vue == -1)
                {
                    i = Constantes_Match.MATCH_NB_JOUEURS_TERRAIN;
                    moyenne_max = 0;
                    while (i < this.Equipes[index_equipe].NbJoueur)
                    {
                        homme_cdt = this.Equipes[index_equipe].Joueurs[i];
                        if (homme_cdt.IsExpulse == false && homme_cdt.Stats.Fautes < this.Score.FauteMax && homme_cdt.Blesse == etatjoueur_libre)
                        {
                            // poste 1 to 3 and poste 4 to 5 form the two groups, so the two ifs
                            // below cannot both hold.
                            if (poste <= 3)
                            {
                                if (homme_cdt.ObjetJoueur.Aptitudes.Aptitude_meneur >= 80 || homme_cdt.ObjetJoueur.Aptitudes.Aptitude_arriere >= 80 || homme_cdt.ObjetJoueur.Aptitudes.Aptitude_ailier >= 80)
                                {
                                    if (homme_cdt.ObjetJoueur.Moyenne > moyenne_max)
                                    {
                                        homme_en_vue = i;
                                        moyenne_max = homme_cdt.ObjetJoueur.Moyenne;
                                    }
                                }
                            }
                            if (poste > 3)
                            {
                                if (homme_cdt.ObjetJoueur.Aptitudes.Aptitude_interieur >= 80 || homme_cdt.ObjetJoueur.Aptitudes.Aptitude_pivot >= 80)
                                {
                                    if (homme_cdt.ObjetJoueur.Moyenne > moyenne_max)
                                    {
                                        homme_en_vue = i;
                                        moyenne_max = homme_cdt.ObjetJoueur.Moyenne;
                                    }
                                }
                            }
                        }
                        i++;
                    }
                }
            }
            catch (Exception e)
            {
                // On an exception, the index found so far is returned, which may be -1.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return homme_en_vue;
        }

        /// <summary>
        /// Permet de changer deux joueurs qui sont sur le terrain
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="ancienj"></param>
        /// <param name="remplacant"></param>
        private bool ChangerDeuxJoueurs(byte equipe, int ancienj, int remplacant)
        {
            try
            {
                // Only one substitution may be queued per on-court slot and per incoming player. A
                // second request for either is refused, and the caller does not count it.
                if (EstCeQuUnRemplacementPourCeJoueurEstDejaPrevu((byte) ancienj, equipe) || EstCeQueCeRemplacantEstDejaPrevu(remplacant, equipe))
                {
                    return false;
                }

                // The incoming player takes over the outgoing player's AgressiviteDefensive,
                // stamped with TempsEcoule, before the change is queued.
                this.Equipes[equipe].Joueurs[remplacant].ChangerDAgressivite(this.Equipes[equipe].Joueurs[ancienj].AgressiviteDefensive, Score.TempsEcoule, true, true);
                // Only the pair of incoming player id and on-court slot is recorded; the Joueurs
                // list is left as it is here. This entry is what the two EstCeQue checks look up.
                this.Score.Changement[equipe].Add(new TupleSubstitutePlayer(this.Equipes[equipe].Joueurs[remplacant].ObjetJoueur.EtatCivil.IdJoueur, (byte) ancienj));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // False comes only from the duplicate check above.
            return true;
        }

        /// <summary>
        /// Queues forced substitutions for on-court players who are expelled or injured, in up to
        /// six rounds with looser requirements each round. A first pass over the whole roster marks
        /// every player with FauteMax fouls or more as expelled, so later IsExpulse checks also
        /// cover foul-outs. The same pass counts the on-court problems and the usable bench. The
        /// rounds repeat until one round finds no open slot or b reaches 6.
        /// </summary>
        private void ChangementExpulseBlesseIA(byte index_equipe)
        {
            try
            {
                // boucle starts at 1 so the first round always runs. Each round resets it and
                // counts the slots that still need a change with none queued.
                int boucle = 1;
                int b = 0;
                int boc = 0;
                int nb_joueur = 0;
                int nb_expulse = 0;
                int nb_blesse = 0;
                int nb_blessegrave = 0;
                JoueurMatchJoue joueur = null;
                while (boc < this.Equipes[index_equipe].NbJoueur)
                {
                    joueur = this.Equipes[index_equipe].Joueurs[boc];
                    if (joueur.Stats.Fautes >= this.Score.FauteMax)
                    {
                        joueur.IsExpulse = true;
                    }
                    // Indices 0 to 4 are counted as on court in this order: expelled, then Blesse
                    // 2 as serious, then any other positive Blesse as light. Each player counts in
                    // at most one group.
                    if (boc <= 4)
                    {
                        if (joueur.IsExpulse)
                        {
                            nb_expulse++;
                        }
                        else if (joueur.Blesse == 2)
                        {
                            nb_blessegrave++;
                        }
                        else if (joueur.Blesse > 0)
                        {
                            nb_blesse++;
                        }
                    }
                    else
                    {
                        // nb_joueur counts bench players who are neither expelled nor seriously
                        // injured; lightly injured ones are included.
                        if (joueur.IsExpulse == false && joueur.Blesse != 2)
                        {
                            nb_joueur++;
                        }
                    }
                    boc++;
                }
                joueur = null;
                // b numbers the rounds 0 to 5. Rounds 0 to 2 use healthy bench players and rounds
                // 3 to 5 lightly injured ones, each trio going from exact position, to position
                // group, to any player.
                while (boucle != 0 && b < 6)
                {
                    boucle = 0;
                    for (int i = 0; i < Constantes_Match.MATCH_NB_JOUEURS_TERRAIN; i++)
                    {
                        // Expelled and seriously injured players are replaced whenever a candidate
                        // exists. A lightly injured one is replaced only when nb_joueur minus
                        // nb_expulse minus nb_blessegrave is positive. Example: 3 usable bench
                        // players with 1 expelled and 1 seriously hurt on court leave 1, so light
                        // injuries are also replaced; with 2 usable the result is 0 and they stay.
                        if (this.Equipes[index_equipe].Joueurs[i].IsExpulse
                            || this.Equipes[index_equipe].Joueurs[i].Blesse == 2
                                || (this.Equipes[index_equipe].Joueurs[i].Blesse != 0
                                    && nb_joueur - nb_expulse - nb_blessegrave > 0))
                        {
                            if (EstCeQuUnRemplacementPourCeJoueurEstDejaPrevu((byte)i, index_equipe) == false)
                            {
                                // The slot is counted before any candidate is found. This keeps
                                // the loop going to the next, looser round when this round finds
                                // nobody or ChangerDeuxJoueurs refuses.
                                boucle++;
                                int poste = i + 1;
                                int etatjoueur_libre = 0;
                                // The candidate test demands Blesse equal to etatjoueur_libre, so
                                // rounds 3 to 5 consider only bench players with Blesse 1; bench
                                // players with Blesse 2 are never picked here.
                                if (b >= 3) {
                                    etatjoueur_libre = 1;
                                }
                                if (b == 0 || b == 3) //On recherche d'abord un joueur qui n'est pas ni blesse, ni expulse, et qui a le poste précis :
                                {
                                    int homme_en_vue = -1;
                                    double moyenne_max = 0;
                                    JoueurMatchJoue homme_cdt = null;
                                    // Already-queued bench players are skipped here, unlike in
                                    // ChercherRemplacant, so different slots in one round pick
                                    // different players.
                                    for (int j = Constantes_Match.MATCH_NB_JOUEURS_TERRAIN; j < this.Equipes[index_equipe].NbJoueur; j++)
                                    {
                                        if (this.Equipes[index_equipe].Joueurs[j].IsExpulse == false && this.Equipes[index_equipe].Joueurs[j].Blesse == etatjoueur_libre && !EstCeQueCeRemplacantEstDejaPrevu(j, index_equipe))
                                        {
                                            homme_cdt = this.Equipes[index_equipe].Joueurs[j];
                                            if (poste == 1)
                                            {
                                                if (homme_cdt.ObjetJoueur.Aptitudes.Aptitude_meneur >= 80 && homme_cdt.ObjetJoueur.Moyenne > moyenne_max)
                                                {
                                                    homme_en_vue = j;
                                                    moyenne_max = homme_cdt.ObjetJoueur.Moyenne;
                                                }
                                            }
                                            else if (poste == 2)
                                            {
                                                if (homme_cdt.ObjetJoueur.Aptitudes.Aptitude_arriere >= 80 && homme_cdt.ObjetJoueur.Moyenne > moyenne_max)
                                                {
                                                    homme_en_vue = j;
                                                    moyenne_max = homme_cdt.ObjetJoueur.Moyenne;
                                                }
                                            }
                                            else if (poste == 3)
                                            {
                                                if (homme_cdt.ObjetJoueur.Aptitudes.Aptitude_ailier >= 80 && homme_cdt.ObjetJoueur.Moyenne > moyenne_max)
                                                {
                                                    homme_en_vue = j;
                                                    moyenne_max = homme_cdt.ObjetJoueur.Moyenne;
                                                }
                                            }
                                            else if (poste == 4)
                                            {
                                                if (homme_cdt.ObjetJoueur.Aptitudes.Aptitude_interieur >= 80 && homme_cdt.ObjetJoueur.Moyenne > moyenne_max)
                                                {
                                                    homme_en_vue = j;
                                                    moyenne_max = homme_cdt.ObjetJoueur.Moyenne;
                                                }
                                            }
                                            else if (poste == 5)
                                            {
                                                if (homme_cdt.ObjetJoueur.Aptitudes.Aptitude_pivot >= 80 && homme_cdt.ObjetJoueur.Moyenne > moyenne_max)
                                                {
                                                    homme_en_vue = j;
                                                    moyenne_max = homme_cdt.ObjetJoueur.Moyenne;
                                                }
                                            }
                                        }
                                    }
                                    if (homme_en_vue > -1)
                                    {
                                        ChangerDeuxJoueurs(index_equipe, i, homme_en_vue);
                                    }
                                }
                                else if (b == 1 || b == 4) //On recherche un joueurs qui a un poste !
                                {
                                    int homme_en_vue = -1;
                                    double moyenne_max = 0;
                                    JoueurMatchJoue homme_cdt = null;
                                    for (int j = Constantes_Match.MATCH_NB_JOUEURS_TERRAIN; j < this.Equipes[index_equipe].NbJoueur; j++)
                                    {
                                        if (this.Equipes[index_equipe].Joueurs[j].IsExpulse == false && this.Equipes[index_equipe].Joueurs[j].Blesse == etatjoueur_libre && !EstCeQueCeRemplacantEstDejaPrevu(j, index_equipe))
                                        {
                                            homme_cdt = this.Equipes[index_equipe].Joueurs[j];
                                            // This round lowers the bar to 60 and accepts any
                                            // aptitude of the slot's group: guard-side skills for
                                            // slots 0 to 2, inside skills for slots 3 and 4.
                                            if (poste <= 3)
                                            {
                                                if (homme_cdt.ObjetJoueur.Aptitudes.Aptitude_meneur >= 60 || homme_cdt.ObjetJoueur.Aptitudes.Aptitude_arriere >= 60 || homme_cdt.ObjetJoueur.Aptitudes.Aptitude_ailier >= 60)
                                                {
                                                    if (homme_cdt.ObjetJoueur.Moyenne > moyenne_max)
                                                    {
                                                        homme_en_vue = j;
                                                        moyenne_max = homme_cdt.ObjetJoueur.Moyenne;
                                                    }
                                                }
                                            }
                                            if (poste > 3)
                                            {
                                                if (homme_cdt.ObjetJoueur.Aptitudes.Aptitude_interieur >= 60 || homme_cdt.ObjetJoueur.Aptitudes.Aptitude_pivot >= 60)
                                                {
                                                    if (homme_cdt.ObjetJoueur.Moyenne > moyenne_max)
                                                    {
                                                        homme_en_vue = j;
                                                        moyenne_max = homme_cdt.ObjetJoueur.Moyenne;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (homme_en_vue > -1)
                                    {
                                        ChangerDeuxJoueurs(index_equipe, i, homme_en_vue);
                                    }
                                }
                                else if (b == 2 || b == 5) //On prend n'importe quel joueur qui n'est pas ni blesse ni expulse
                                {
                                    int homme_en_vue = -1;
                                    double moyenne_max = 0;
                                    JoueurMatchJoue homme_cdt = null;
                                    for (int j = Constantes_Match.MATCH_NB_JOUEURS_TERRAIN; j < this.Equipes[index_equipe].NbJoueur; j++)
                                    {
                                        if (this.Equipes[index_equipe].Joueurs[j].IsExpulse == false && this.Equipes[index_equipe].Joueurs[j].Blesse == etatjoueur_libre && !EstCeQueCeRemplacantEstDejaPrevu(j, index_equipe))
                                        {
                                            homme_cdt = this.Equipes[index_equipe].Joueurs[j];
                                            // The last level ignores aptitudes and takes the
                                            // highest Moyenne among usable bench players.
                                            if (homme_cdt.ObjetJoueur.Moyenne > moyenne_max)
                                            {
                                                homme_en_vue = j;
                                                moyenne_max = homme_cdt.ObjetJoueur.Moyenne;
                                            }
                                        }
                                    }
                                    if (homme_en_vue > -1)
                                    {
                                        ChangerDeuxJoueurs(index_equipe, i, homme_en_vue);
                                    }
                                }
                            }
                        }
                    }
                    // Once every open slot has a queued change, the next round counts 0 in boucle
                    // and the while stops.
                    b++;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Runs the per-team tactics for HOME and then AWAY. IASOccupeDeTout sends both teams
        /// through even when IsEquipeIA is false for one of them.
        /// </summary>
        private void FaireLesTactiquesDeLIA(bool IASOccupeDeTout)
        {
            try
            {
                if (IsEquipeIA((byte) Match.Equipes.HOME) || IASOccupeDeTout)
                {
                    //on effectue ces tactiques, soit quand l'IA s'occupe de tout (debut du match, ou saut du premier tour)
                    //soit quand l'IA est vraiment jouée par nous !
                    FaireLesTactiquesDeLIAPourUneEquipeDonnee((byte) Match.Equipes.HOME);
                }
                if (IsEquipeIA((byte)Match.Equipes.AWAY) || IASOccupeDeTout)
                {
                    //on effectue ces tactiques, soit quand l'IA s'occupe de tout (debut du match, ou saut du premier tour)
                    //soit quand l'IA est vraiment jouée par nous !
                    FaireLesTactiquesDeLIAPourUneEquipeDonnee((byte) Match.Equipes.AWAY);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// The order matters. FaireUneFauteDirectement is reset first because
        /// FaireFauteDirectementIA leaves it untouched in one random branch. The base value from
        /// ChangerAgressiviteIA (85, or 65 after an error there) is passed to
        /// ChangerAgressiviteQuandTropFautes. ChangerDefenseIA sets per-defender aggressiveness
        /// after the team-wide pass, and its refresh of DernierChangementDefense holds off
        /// ChangerAgressiviteIA on later calls.
        /// </summary>
        private void FaireLesTactiquesDeLIAPourUneEquipeDonnee(byte index_equipe)
        {
            try
            {
                this.Equipes[index_equipe].FaireUneFauteDirectement = false;
                FaireFauteDirectementIA(index_equipe);
                int AG_joueur = ChangerAgressiviteIA(index_equipe);
                ChangerDefenseIA(index_equipe);
                ReactionCoachIA(index_equipe);
                ChangerAgressiviteQuandTropFautes(index_equipe, AG_joueur);
                PasserToutTerrainIA(index_equipe);
                DureePossessionIA(index_equipe);
                TempsMortIA(index_equipe);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Permet au coach d'effectuer des actions si ce n'est pas déjà fait à la main !
        /// </summary>
        private void ReactionCoachIA(byte index_equipe)
        {
            try
            {
                // The coach acts only when RechercherCountObjectifs returns at most 1.
                if (this.Equipes[index_equipe].Coach.RechercherCountObjectifs() <= 1)
                {
                    int nec = 0;
                    int temps = BallonDuMatch.GetEnCours();
                    // The difference in GetEnCours counts since LastEnCoursCalmingDownPlayer,
                    // multiplied by INTERVAL_TICK, must exceed 60000 before the coach calms anyone
                    // again.
                    if (nec == 0 && ((temps - this.Equipes[index_equipe].Coach.LastEnCoursCalmingDownPlayer) * Systemes_CONSTANTES.INTERVAL_TICK > 60000F))
                    {
                        JoueurMatchJoue o = null;
                        // Picks the on-court player with the highest Enervement; the strict
                        // comparison keeps the lower slot on ties.
                        for (int i = 0; i < Constantes_Match.MATCH_NB_JOUEURS_TERRAIN; i++)
                        {
                            if (o == null || o.Enervement < this.Equipes[index_equipe].Joueurs[i].Enervement)
                            {
                                o = this.Equipes[index_equipe].Joueurs[i];
                            }
                        }
                        // Only an Enervement above 13 triggers CalmPlayerDownCoach with that
                        // player's IdJoueur.
                        if (o != null && o.Enervement > 13)
                        {
                            CalmPlayerDownCoach(index_equipe, o.ObjetJoueur.EtatCivil.IdJoueur, false, 1f);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Permet de choisir si le joueur va faire une faute directement ou essayer d'intercepter la balle
        /// </summary>
        private void FaireFauteDirectementIA(byte index_equipe)
        {
            // Decides whether the team fouls on purpose. This happens only in the last quarter or
            // later and while QuartTempsTime is at most 50000; outside that window the flag is set
            // to false.
            try
            {
                int tmp = 0;
                if (this.Score.QuartTempsActuel >= this.Score.NombreDeQuartsTemps)
                {
                    tmp = this.Score.QuartTempsTime;
                    if (tmp <= 50000)
                    {
                        // ecart is the opponent's score minus this team's, so it is positive when
                        // trailing.
                        int ecart = this.Score.GetPoints((byte) (Match.GetEquipeAutre(index_equipe))) - this.Score.GetPoints(index_equipe);
                        // The windows, from tightest: up to 15000, foul when trailing by 1 to 5.
                        // Up to 30000, foul when trailing by 3 to 7, with a one-in-three chance
                        // when behind by less than 3, including tied or leading. Up to 50000, foul
                        // when trailing by 4 to 8, with one in three when exactly 3 behind.
                        if (tmp <= 15000)
                        {
                            //Dans de cas là, il faut faire faute directement quand l'écart est proche
                            if (ecart > 0 && ecart < 6)
                            {
                                this.Equipes[index_equipe].FaireUneFauteDirectement = true;
                            }
                            else
                            {
                                this.Equipes[index_equipe].FaireUneFauteDirectement = false;
                            }
                        }
                        else if (tmp <= 30000)
                        {
                            if (ecart >= 3 && ecart < 8)
                            {
                                this.Equipes[index_equipe].FaireUneFauteDirectement = true;
                            }
                            else if (ecart < 3)
                            {
                                // When the draw misses, the flag is not touched, so it keeps its
                                // earlier value, which the per-team caller resets to false.
                                if (this.Aleatoire.Next(0, 3) == 1)
                                {
                                    this.Equipes[index_equipe].FaireUneFauteDirectement = true;
                                }
                            }
                            else
                            {
                                this.Equipes[index_equipe].FaireUneFauteDirectement = false;
                            }
                        }
                        else if (tmp <= 50000)
                        {
                            if (ecart >= 4 && ecart < 9)
                            {
                                this.Equipes[index_equipe].FaireUneFauteDirectement = true;
                            }
                            else if (ecart < 4 && ecart > 2)
                            {
                                if (this.Aleatoire.Next(0, 3) == 1)
                                {
                                    this.Equipes[index_equipe].FaireUneFauteDirectement = true;
                                }
                                else
                                {
                                    this.Equipes[index_equipe].FaireUneFauteDirectement = false;
                                }
                            }
                            else
                            {
                                this.Equipes[index_equipe].FaireUneFauteDirectement = false;
                            }
                        }
                        // A planned foul is then cancelled unless the team can absorb it. On-court
                        // players within 2 fouls of ReglesDuMatch.Faute_max are counted against
                        // usable bench players (not expelled, Blesse 0).
                        if (this.Equipes[index_equipe].FaireUneFauteDirectement == true)
                        {
                            int nb_joueur = 0;
                            int nb_joueur_faute = 0;
                            for (int i = 0; i < this.Equipes[index_equipe].Joueurs.Count; i++)
                            {
                                if (i <= 4)
                                {
                                    if (this.Equipes[index_equipe].Joueurs[i].Stats.Fautes >= this.Score.ReglesDuMatch.Faute_max - 2)
                                    {
                                        nb_joueur_faute++;
                                    }
                                }
                                else
                                {
                                    if (this.Equipes[index_equipe].Joueurs[i].IsExpulse == false && this.Equipes[index_equipe].Joueurs[i].Blesse == 0)
                                    {
                                        nb_joueur++;
                                    }
                                }
                            }
                            // The flag stays only with at least two usable bench players and
                            // either nobody on court near the limit or more bench players than
                            // such on-court players. Example: 2 on the bench and 1 near the limit
                            // keeps it; 2 and 2 clears it.
                            if (nb_joueur > 1 && (nb_joueur_faute <= 0 || nb_joueur > nb_joueur_faute))
                            {
                            }
                            else
                            {
                                this.Equipes[index_equipe].FaireUneFauteDirectement = false;
                            }
                        }
                    }
                    else
                    {
                        this.Equipes[index_equipe].FaireUneFauteDirectement = false;
                    }
                }
                else
                {
                    this.Equipes[index_equipe].FaireUneFauteDirectement = false;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Permet à l'IA de choisir le type de défense
        /// </summary>
        private void ChangerDefenseIA(byte index_equipe)
        {
            try
            {
                // Reacts to the opponent's last seven made shots stored in DerniersTirsReussis. It
                // waits until more than seven are stored and more than 150000 has passed since
                // DernierChangementDefense.
                byte adversaire = Match.GetEquipeAutre(index_equipe);
                if (this.Equipes[adversaire].DerniersTirsReussis.Count > 7 && this.Score.TempsEcoule - this.Equipes[index_equipe].DernierChangementDefense > 150000)
                {
                    int i = this.Equipes[adversaire].DerniersTirsReussis.Count - 1;
                    // i walks down from the newest entry to index Count minus 7 inclusive, exactly
                    // seven entries. With 10 stored, indices 9 to 3 are read.
                    int nbmax = this.Equipes[adversaire].DerniersTirsReussis.Count - 7;
                    // type_tir is indexed by TypeTir and posteadversaire by JoueurPoste, so those
                    // values must fit 0 to 3 and 0 to 5.
                    int[] type_tir = new int[4];
                    int[] posteadversaire = new int[6];
                    //Tous ceux qui sont inférieurs à nbmax sont pas pris en compte dans nos stats, et tjs inférieurs à 0 pour i...
                    while (i >= nbmax)
                    {
                        // The cast expects each stored entry to be a LastAction; anything else
                        // throws and ends up in the catch below.
                        LastAction lc = (LastAction)this.Equipes[adversaire].DerniersTirsReussis[i];
                        type_tir[lc.TypeTir]++;
                        posteadversaire[lc.JoueurPoste]++;
                        i--;
                    }
                    // Only the first shot type with more than 3 of the 7 (at least 4) is acted on,
                    // in the order free throws, three-pointers, quick shots, two-pointers. Most
                    // outcomes are random and may leave TypeDefense unchanged.
                    // DernierChangementDefense is stamped only when a type is set.
                    if (type_tir[(int) Constantes_Match.Type.TIR_FRANC] > 3)
                    {
                        // Next(0, 5) <= 1 is a 2-in-5 chance.
                        if (this.Aleatoire.Next(0, 5) <= 1)
                        {
                            this.Equipes[index_equipe].TypeDefense = (byte)Constantes_Match.Type.DEFENSE_TIR_FRANC;
                            this.Equipes[index_equipe].DernierChangementDefense = this.Score.TempsEcoule;
                        }
                    }
                    else if (type_tir[(int) Constantes_Match.Type.TIR_3_POINTS] > 3)
                    {
                        // alea 0 to 3 out of 0 to 12 gives DEFENSE_TIR_ARRIERE with chance 4/13,
                        // alea 12 gives DEFENSE_TIR_3_POINTS with 1/13, and the rest change
                        // nothing.
                        int alea = this.Aleatoire.Next(0, 13);
                        if (alea <= 3)
                        {
                            this.Equipes[index_equipe].TypeDefense = (byte)Constantes_Match.Type.DEFENSE_TIR_ARRIERE;
                            this.Equipes[index_equipe].DernierChangementDefense = this.Score.TempsEcoule;
                        }
                        else if (alea >= 12)
                        {
                            this.Equipes[index_equipe].TypeDefense = (byte)Constantes_Match.Type.DEFENSE_TIR_3_POINTS;
                            this.Equipes[index_equipe].DernierChangementDefense = this.Score.TempsEcoule;
                        }
                    }
                    else if (type_tir[(int) Constantes_Match.Type.TIR_RAPIDE] > 3)
                    {
                        // Same split over 0 to 11: 4/12 for DEFENSE_TIR_ARRIERE, 1/12 for
                        // DEFENSE_TIR_3_POINTS.
                        int alea = this.Aleatoire.Next(0, 12);
                        if (alea <= 3)
                        {
                            this.Equipes[index_equipe].TypeDefense = (byte)Constantes_Match.Type.DEFENSE_TIR_ARRIERE;
                            this.Equipes[index_equipe].DernierChangementDefense = this.Score.TempsEcoule;
                        }
                        else if (alea >= 11)
                        {
                            this.Equipes[index_equipe].TypeDefense = (byte)Constantes_Match.Type.DEFENSE_TIR_3_POINTS;
                            this.Equipes[index_equipe].DernierChangementDefense = this.Score.TempsEcoule;
                        }
                    }
                    else if (type_tir[(int) Constantes_Match.Type.TIR_2_POINTS] > 3)
                    {
                        if (this.Aleatoire.Next(0, 5) <= 1)
                        {
                            this.Equipes[index_equipe].TypeDefense = (byte)Constantes_Match.Type.DEFENSE_TIR_3_POINTS;
                            this.Equipes[index_equipe].DernierChangementDefense = this.Score.TempsEcoule;
                        }
                    }
                    else
                    {
                        // With no dominant type, the defence goes neutral and the timestamp is
                        // refreshed, which restarts the 150000 wait.
                        this.Equipes[index_equipe].TypeDefense = (byte)Constantes_Match.Type.DEFENSE_TIRS_NEUTRE;
                        this.Equipes[index_equipe].DernierChangementDefense = this.Score.TempsEcoule;
                    }
                    ////test pour toujours changer de type de défense quoi qu'il arrive !
                    if (this.Score.TempsEcoule - this.Equipes[index_equipe].DernierChangementDefense > 330000 && this.Aleatoire.Next(0, 5) == 0)
                    {
                        // Reached only when no change was stamped above and more than 330000 has
                        // passed, with a one-in-five draw. A TypeDefense of 2 or more returns to
                        // neutral; a lower one moves to DEFENSE_TIR_ARRIERE four times in five.
                        // The timestamp is refreshed either way.
                        if (this.Equipes[index_equipe].TypeDefense >= 2)
                        {
                            this.Equipes[index_equipe].TypeDefense = (byte)Constantes_Match.Type.DEFENSE_TIRS_NEUTRE;
                        }
                        else
                        {
                            if (this.Aleatoire.Next(0, 5) <= 3)
                            {
                                this.Equipes[index_equipe].TypeDefense = (byte)Constantes_Match.Type.DEFENSE_TIR_ARRIERE;
                            }
                        }
                        this.Equipes[index_equipe].DernierChangementDefense = this.Score.TempsEcoule;
                    }
                    //j'y vois un défaut, c'est que dès que l'on change de type de défense, l'IA laisse tout les joueurs à"état actuel"
                    //pour l'agressivité.
                    for (i = 1; i <= 5; i++)
                    {
                        // A position with more than 3 of the last 7 made shots is the opponent's
                        // hot spot, and at most one position can pass that mark. Each on-court
                        // defender whose DefenseurPoste is that position gets an aggressiveness
                        // drawn from 7 to 12.
                        if (posteadversaire[i] > 3)
                        {
                            for (int j = 0; j <= 4; j++)
                            {
                                if (this.Equipes[index_equipe].Joueurs[j].DefenseurPoste == i)
                                {
                                    this.Equipes[index_equipe].Joueurs[j].ChangerDAgressivite(this.Aleatoire.Next(7, 13), this.Score.TempsEcoule, false, false);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Permet à l'IA de choisir l'agressivité des joueurs
        /// </summary>
        private int ChangerAgressiviteIA(byte index_equipe)
        {
            try
            {
                // 85 is the base aggressiveness and also the return value; it is passed on to
                // ChangerAgressiviteQuandTropFautes even when no change is made.
                int AG_joueur = 85;
                // Runs only when more than 80000 has passed since DernierChangementDefense, so a
                // fresh defence change also holds off this adjustment. ecart is this team's score
                // minus the opponent's.
                if (this.Score.TempsEcoule - this.Equipes[index_equipe].DernierChangementDefense > 80000)
                {
                    int ecart = 0;
                    if (index_equipe == (int) Match.Equipes.HOME)
                    {
                        ecart = (this.Score.GetPointsHome() - this.Score.GetPointsAway());
                    }
                    else
                    {
                        ecart = (this.Score.GetPointsAway() - this.Score.GetPointsHome());
                    }
                    // Each player gets a separate draw, and the whole roster is changed, bench
                    // included. A lead above 30 gives 70 to 80, above 20 gives 72 to 82, above 10
                    // gives 75 to 85, and 1 to 10 gives 81 to 89. Example: a lead of 25 with a
                    // draw of -3 gives 85 - (8 - 3) = 80.
                    if (ecart > 30)
                    {
                        for (int j = 0; j < this.Equipes[index_equipe].NbJoueur; j++)
                        {
                            this.Equipes[index_equipe].Joueurs[j].ChangerDAgressivite(AG_joueur - (10 + this.Aleatoire.Next(-5, 6)), this.Score.TempsEcoule, true, false);
                        }
                    }
                    else if (ecart > 20)
                    {
                        for (int j = 0; j < this.Equipes[index_equipe].NbJoueur; j++)
                        {
                            this.Equipes[index_equipe].Joueurs[j].ChangerDAgressivite(AG_joueur - (8 + this.Aleatoire.Next(-5, 6)), this.Score.TempsEcoule, true, false);
                        }
                    }
                    else if (ecart > 10)
                    {
                        for (int j = 0; j < this.Equipes[index_equipe].NbJoueur; j++)
                        {
                            this.Equipes[index_equipe].Joueurs[j].ChangerDAgressivite(AG_joueur - (5 + this.Aleatoire.Next(-5, 6)), this.Score.TempsEcoule, true, false);
                        }
                    }
                    else if (ecart > 0)
                    {
                        for (int j = 0; j < this.Equipes[index_equipe].NbJoueur; j++)
                        {
                            this.Equipes[index_equipe].Joueurs[j].ChangerDAgressivite(AG_joueur - (1 + this.Aleatoire.Next(-5, 4)), this.Score.TempsEcoule, true, false);
                        }
                    }
                    else if (ecart > -10)
                    {
                        // Level or trailing by up to 9 gives 89 to 95, trailing by 10 to 19 gives
                        // 90 to 98, and trailing by 20 or more gives 91 to 100, so aggressiveness
                        // rises as the deficit grows.
                        for (int j = 0; j < this.Equipes[index_equipe].NbJoueur; j++)
                        {
                            this.Equipes[index_equipe].Joueurs[j].ChangerDAgressivite(AG_joueur + (6 + this.Aleatoire.Next(-2, 5)), this.Score.TempsEcoule, true, false);
                        }
                    }
                    else if (ecart > -20)
                    {
                        for (int j = 0; j < this.Equipes[index_equipe].NbJoueur; j++)
                        {
                            this.Equipes[index_equipe].Joueurs[j].ChangerDAgressivite(AG_joueur + (9 + this.Aleatoire.Next(-4, 5)), this.Score.TempsEcoule, true, false);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < this.Equipes[index_equipe].NbJoueur; j++)
                        {
                            this.Equipes[index_equipe].Joueurs[j].ChangerDAgressivite(AG_joueur + (11 + this.Aleatoire.Next(-5, 5)), this.Score.TempsEcoule, true, false);
                        }
                    }
                }
                return AG_joueur;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                // After an error the caller gets 65 instead of 85.
                return 65;
            }
        }
    }
}
