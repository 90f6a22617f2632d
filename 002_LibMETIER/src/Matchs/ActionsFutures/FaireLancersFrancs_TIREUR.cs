/*
 * Runs the free-throw series from construction to the action that follows it. MettreEnPlaceLAction
 * makes the referee announcements, places everyone, pauses five ticks, calls EffectuerlesTirs and
 * starts the action it returns. Before the first attempt, and after any attempt whose resulting
 * action is null, the under-basket referee passes the ball to the shooter. Each attempt is
 * preceded by a hall-state update, a commentary line and a three-tick pause. Commentary text comes
 * from localized resources keyed by a random number drawn from a range chosen by shot count and
 * shot number.
 */
using LibCONSTANTES.Matchs;
using LibLOCA;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Coach;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;

namespace LibMETIER.Matchs.ActionsFutures
{
	public partial class FaireLancersFrancs : ActionFuture
	{
        /// <summary>
        /// Stored as a byte; it can grow from 1 to 2 during a one-and-one after a make, and the
        /// shot loop picks that up.
        /// </summary>
        public byte NombreLancersATirer { get; set; }
        /// <summary>
        /// 1-based rank in the team in possession; the code indexes Joueurs with
        /// JoueurQuiTireLesLancers - 1.
        /// </summary>
        public int JoueurQuiTireLesLancers { get; set; }

		/// <summary>
		/// oneAndOneBonus defaults to false; both rebound lists start empty and are filled during
		/// placement.
		/// </summary>
		public FaireLancersFrancs(byte NbLancersAFaire, int JoueurQuiTireLesLancers, MatchJoue _parent, bool oneAndOneBonus = false) : base(_parent)
		{
			NombreLancersATirer = NbLancersAFaire;
			this.JoueurQuiTireLesLancers = JoueurQuiTireLesLancers;
            this._oneAndOneBonus = oneAndOneBonus;
			_attaquantsQuiVontAuRebond = new List<int>();
			_defenseursQuiVontAuRebond = new List<int>();
		}

		public override void MettreEnPlaceLAction()
		{
			try
			{
				//	On effectue les annonces
				this.Parent.EffectuerLesAnnoncesDesArbitres(false);
				//	On déplace les joueurs pour la remise en jeu
				DeplacerLesJoueurs();
				// Five-tick pause with the ball, after placement and before the shots.
				Position_Utils.RemettreToutLeMondeALaMemePosition(5, true, Parent, true, true);
				//	Exécution du lancer franc
				ActionFuture af = this.EffectuerlesTirs();
				// The action returned by the last attempt carries the game on.
				af.MettreEnPlaceLAction();
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		/// <summary>
		/// Cette fonction ajoute un commentaire pour annoncer qui va tirer les lancers.
		/// </summary>
		private void AjouterLeCommentaireDAnnonceDesLancers()
		{
			try
			{
				string commentaire = "";
				// The key range depends on the shot count; Next(600, 611) gives 600 to 610 because
				// the upper bound is exclusive. Counts other than 1, 2 or 3 pick no key.
				if (NombreLancersATirer == 1)
				{
					int random_msg = Parent.Aleatoire.Next(600, 611);
					commentaire = Localisation.GetStringFromResources("COMMENT_" + random_msg);
				}
				else if (NombreLancersATirer == 2)
				{
					int random_msg = Parent.Aleatoire.Next(1000, 1011);
					commentaire = Localisation.GetStringFromResources("COMMENT_" + random_msg);
				}
				else if (NombreLancersATirer == 3)
				{
					int random_msg = Parent.Aleatoire.Next(2000, 2011);
					commentaire = Localisation.GetStringFromResources("COMMENT_" + random_msg);
				}
				// Each # in the resource text is replaced by the shooter's name.
				commentaire = commentaire.Replace("#", Parent.Equipes[Parent.GetRangEquipeQuiALaBalle()].Joueurs[JoueurQuiTireLesLancers - 1].ObjetJoueur.EtatCivil.Joueur_nom);
				// The comment is stamped with the ball's current state count, the team in
				// possession and the elapsed time.
				Commentaire objCommentaire = new Commentaire(Parent.BallonDuMatch.GetEnCours(), Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, commentaire);
				Parent.Score.AjouterUnCommentaire(objCommentaire);
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

        /// <summary>
        /// Cette fonction effectue les tirs en fonction du nombre de tirs à effectuer.
        /// </summary>
        /// <returns></returns>
        private ActionFuture EffectuerlesTirs()
		{
			ActionFuture af = null;
			try
			{
				// The ball is first passed to the shooter; this does nothing in simulated mode.
				RemettreLaBalleDansLesMainsDuTireur();
				// The bound is reread on each pass, so a one-and-one make that raises
				// NombreLancersATirer to 2 adds a second iteration.
				for (int lancer_actuel = 1; lancer_actuel <= NombreLancersATirer; lancer_actuel++)
				{
					//	On détermine l'état de la salle
					Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleAuDebutDUnLF(Parent.Score.EquipeQuiPossedeLaBalle, Parent.BallonDuMatch.GetEnCours());
					AjouterLeCommentaireDeTirDuLancer(lancer_actuel);
					// Three-tick pause with the ball before each attempt.
					Position_Utils.RemettreToutLeMondeALaMemePosition(3, true, Parent, true, true);
					//	Exécution d'un lancer franc
					af = TenterUnLancerFranc(lancer_actuel);
					// A null result, which an attempt that throws also yields, makes the referee
					// hand the ball back before the next attempt.
					if (af == null)
					{
						RemettreLaBalleDansLesMainsDuTireur();
					}
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
			// Only the action from the last attempt is returned.
			return af;
		}

		/// <summary>
		/// Cette fonction permet de remettre la balle dans les mains du joueur qui va tirer les lancers, celui qui a été fauché.
		/// </summary>
		private void RemettreLaBalleDansLesMainsDuTireur()
		{
			try
			{
				bool isEquipeDroite = Parent.Score.IsDroite;
				//	Si le match n'est pas simulé
				if (!Parent.IsGameSimulated)
				{
					// Three-tick pause before the pass.
					Position_Utils.RemettreToutLeMondeALaMemePosition(3, true, Parent, true, true);
					//	Déclaration des variables
					string guidPasse = Guid.NewGuid().ToString();
					byte rangEquipeQuiALaBalle = Parent.GetRangEquipeQuiALaBalle();
					int encours_max = 0;
					//	On effectue une action d'envoi de balle
					//	Declaration de la balle à envoyer
					PasseAUnJoueur passeJoueur = new PasseAUnJoueur
					{
						GuidPasse = guidPasse,
						DestinatairePasse = JoueurQuiTireLesLancers,
						RangEquipeDestinatairePasse = rangEquipeQuiALaBalle
					};
                    passeJoueur.TypePasse = 2;
					//	Réception par le tireur de la balle envoyée par l'arbitre
					ReceptionPasseArbitre receptionArbitre = new ReceptionPasseArbitre
					{
						GuidPasse = guidPasse,
						NumberoExpediteurPasse = arbitreSousLePanier.NumeroArbitre
					};
                    receptionArbitre.TypePasse = 2;

					// Both objective lists are cleared, so the pass and the reception are each
					// side's current objective.
					arbitreSousLePanier.EnleverTousLesObjectifs();
					arbitreSousLePanier.AjouterObjectifARealiser(new ObjectifARealiser
					{
						ElementDESystemeAAccomplir = passeJoueur
					});

					JoueurMatchJoue joueurTireur = Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[JoueurQuiTireLesLancers - 1];
					joueurTireur.EnleverTousLesObjectifs();
					joueurTireur.AjouterObjectifARealiser(new ObjectifARealiser
					{
						ElementDESystemeAAccomplir = receptionArbitre
					});

					ReqFaitTonBoulotJoueur paramJoueur = new ReqFaitTonBoulotJoueur
					{
						Parent = Parent
					};
					paramJoueur.JoueurConcerne = joueurTireur;
					paramJoueur.RangEquipeDuJoueurConcerne = rangEquipeQuiALaBalle;

					ReqFaitTonBoulotArbitre paramArbitre = new ReqFaitTonBoulotArbitre
					{
						Parent = Parent,
						JoueursSurLeTerrain = Parent.GetJoueursSurLeTerrain(),
						ArbitreConcerne = arbitreSousLePanier
					};

					bool isJoueurItsDone = false;
					bool isArbitreItsDone = false;
					// Both are stepped on every iteration, and the loop ends only when both report
					// IsAtteint in the same pass.
					while (!isJoueurItsDone || !isArbitreItsDone)
					{
						isJoueurItsDone = joueurTireur.GetObjectifARealiserEnCours().ElementDESystemeAAccomplir.FaisTonBoulot(paramJoueur).IsAtteint;
						isArbitreItsDone = arbitreSousLePanier.GetObjectifARealiserEnCours().ElementDESystemeAAccomplir.FaisTonBoulot(paramArbitre).IsAtteint;
					}

					// The longer of the two timelines sets the padding target for
					// EgaliserLesEncours.
					encours_max = joueurTireur.GetEnCours();
					if (arbitreSousLePanier.GetEnCours() > encours_max)
					{
						encours_max = arbitreSousLePanier.GetEnCours();
					}

					EgaliserLesEncours(encours_max);

					JoueurMatchJoue joueurQuiTire = Parent.Equipes[Parent.GetRangEquipeQuiALaBalle()].Joueurs[JoueurQuiTireLesLancers - 1];

					// Four ball states (i = 0 to 3) at the shooter's hands, attached to the
					// shooter's 3D representation.
					for (int i = 0; i <= 3; i++)
					{
						Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(joueurQuiTire.GetLastPosition(), isEquipeDroite), 0.7, Ballon.BallonEtatUID.eDeplacementAvecBallon, false, joueurQuiTire.Representation3D);
					}
					// Final three-tick pause, adding no ball states.
					Position_Utils.RemettreToutLeMondeALaMemePosition(3, false, Parent, true, true);
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		/// <summary>
		/// Cette fonction permet d'afficher des commentaires à l'écran pour notifier du tir.
		/// </summary>
		/// <param name="lancer_actuel"></param>
		private void AjouterLeCommentaireDeTirDuLancer(int lancer_actuel)
		{
			try
			{
				if (!Parent.IsGameSimulated)
				{
					string commentaire = "";
					//	Un lancer 1/1
					if (lancer_actuel == 1 && NombreLancersATirer == 1)
					{
						int random_msg = Parent.Aleatoire.Next(621, 626);
						commentaire = Localisation.GetStringFromResources("COMMENT_" + random_msg);
					}
					//	Premier lancer 2/2
					else if (lancer_actuel == 1 && NombreLancersATirer > 1)
					{
						int random_msg = Parent.Aleatoire.Next(626, 632);
						commentaire = Localisation.GetStringFromResources("COMMENT_" + random_msg);
					}
					//	Lancer 2/2
					else if (lancer_actuel == 2 && NombreLancersATirer == 2)
					{
						int random_msg = Parent.Aleatoire.Next(651, 656);
						commentaire = Localisation.GetStringFromResources("COMMENT_" + random_msg);
					}
					//	Deuxième lancer 2/3
					else if (lancer_actuel == 2 && NombreLancersATirer > 2)
					{
						int random_msg = Parent.Aleatoire.Next(656, 661);
						commentaire = Localisation.GetStringFromResources("COMMENT_" + random_msg);
					}
					//	Troisième lancer 3/3
					else if (lancer_actuel == 3)
					{
						int random_msg = Parent.Aleatoire.Next(681, 686);
						commentaire = Localisation.GetStringFromResources("COMMENT_" + random_msg);
					}
					commentaire = commentaire.Replace("#", Parent.Equipes[Parent.GetRangEquipeQuiALaBalle()].Joueurs[JoueurQuiTireLesLancers - 1].ObjetJoueur.EtatCivil.Joueur_nom);
					Commentaire objCommentaire = new Commentaire(Parent.BallonDuMatch.GetEnCours(), Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, commentaire);
					Parent.Score.AjouterUnCommentaire(objCommentaire);
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}
	}
}
