using LibDAO.Evenements;
using LibMETIER.Equipes;
using LibMETIER.Evenements;
using LibSVC.Equipes;
using LibSVC.Messageries;
using System;

namespace LibSVC.Evenements
{
    public class EnvoyerDesMessagesSurLesJoueursProbablesALaDraftMilieuDeSaison: LibMETIER.Evenements.FonctionEvenement
    {
        public EnvoyerDesMessagesSurLesJoueursProbablesALaDraftMilieuDeSaison()
        {
            this.Nom = "messages_draft_probables_milieu";
        }
        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();

            LibMETIER.Competitions.Competition competition = Competitions.Competitions_SVC.RechercherCompetitionParId(req.Evenement.Arg_id);
            string sexeCompetition = LibSVC.Design.Design_SVC.RechercherStringSexe(competition.Sexe);
            // This is the date returned by RechercherLaDateDeLaProchaineDraft. It is used only in
            // the percentage computation below.
            DateTime dateDerniereDraft = LibSVC.Competitions.Clubs.Drafts_SVC.RechercherLaDateDeLaProchaineDraft(competition);
            // This simulates the whole draft, with false as the second argument. The list holds
            // every team's picks, which the cumulative position below needs.
            System.Collections.Generic.List<LibMETIER.Competitions.Clubs.DraftPick> drafts = LibSVC.Competitions.Clubs.Drafts_SVC.SimulerLaDraft(competition, false);

            if (LibMEMOIRE.Partie.Partie_Memoire.Equipe_id > 0)
            {
                // Only picks whose IdtOrigineJoueur matches the team are kept. Other teams' picks
                // stay in drafts, where they are used only for the position count.
                System.Collections.Generic.List<LibMETIER.Competitions.Clubs.DraftPick> _draftsDeLEquipe = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(drafts, u => u.IdtOrigineJoueur == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id));
                for (int i = 0; i < _draftsDeLEquipe.Count; i = i + 1)
                {
                    // Adds the number of picks in earlier rounds to the position. For example,
                    // position 3 in the second round after a first round of 30 picks gives 33.
                    int positionPropheteDraft = _draftsDeLEquipe[i].position + (int)System.Linq.Enumerable.Count(drafts, u => u.tour < _draftsDeLEquipe[i].tour);
                    LibMETIER.Joueurs.Joueur joueur = Joueurs.Joueurs_SVC.RechercherJoueurParId(_draftsDeLEquipe[i].joueur_choisi);
                    LibMETIER.Joueurs.JoueurEtatCivil etatCivil = (LibMETIER.Joueurs.JoueurEtatCivil)joueur.EtatCivil;
                    // This is the chance, as an int, that the chosen player registers for the
                    // draft. It is computed from the overall pick number, not the in-round
                    // position.
                    int pourcentage = System.Convert.ToInt32(Competitions.Clubs.Drafts_SVC.RechercherLePourcentageDeChancesDeSInscrire(joueur, competition, positionPropheteDraft, dateDerniereDraft));
                    // The top ten picks of the first round always get message 119, whatever the
                    // percentage. For example, round 1, position 4 at 40% still gives 119.
                    if ((_draftsDeLEquipe[i].tour == 1) && (_draftsDeLEquipe[i].position <= 10) )
                    {
                        Messageries.Messagerie_SVC.envoyerEmail(
                            LibMEMOIRE.Partie.Partie_Memoire.DateActuelle,
                            LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT"),
                            LibLOCA.Localisation.GetStringFromResources("TITRE_MESSAGE_119").Replace("#j1", etatCivil.NomCourt),
                            119,
                            "",
                            competition.Id,
                            etatCivil.IdJoueur,
                            _draftsDeLEquipe[i].position,
                            pourcentage,
                            0,
                            0,
                            0,
                            0);
                    } else if (pourcentage >= 95){
                        // This is reached only outside the first-round top ten. A percentage of 95
                        // or more gives message 120, for example round 2, position 3 at 97%.
                        Messageries.Messagerie_SVC.envoyerEmail(
                            LibMEMOIRE.Partie.Partie_Memoire.DateActuelle,
                            LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT"),
                            LibLOCA.Localisation.GetStringFromResources("TITRE_MESSAGE_120").Replace("#j1", etatCivil.NomCourt),
                            120,
                            "",
                            competition.Id,
                            etatCivil.IdJoueur,
                            _draftsDeLEquipe[i].position,
                            pourcentage,
                            0,
                            0,
                            0,
                            0);
                    } else
                    {
                        // Any other pick gets message 121, for example round 2, position 3 at 60%.
                        // Like the other two messages, it passes the in-round position, not the
                        // overall one.
                        Messageries.Messagerie_SVC.envoyerEmail(
                            LibMEMOIRE.Partie.Partie_Memoire.DateActuelle,
                            LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT"),
                            LibLOCA.Localisation.GetStringFromResources("TITRE_MESSAGE_121").Replace("#j1", etatCivil.NomCourt),
                            121,
                            "",
                            competition.Id,
                            etatCivil.IdJoueur,
                            _draftsDeLEquipe[i].position,
                            pourcentage,
                            0,
                            0,
                            0,
                            0);
                    }
                }
            }
            return rep;
        }
    }
}
