/*
 * Sets up the court for a series of free throws and decides each attempt. DeplacerLesJoueurs
 * places the shooter, two lane attackers and three lane defenders (recorded as rebounders) and the
 * remaining players outside the lane. In animated mode it also moves the referees, then
 * EgaliserLesEncours pads every timeline (players, ball, referees, score, coaches) to one common
 * state count so playback stays in step. TenterUnLancerFranc draws the outcome with ReussirLeLf
 * and builds the made or missed shot action with its pending statistics. After a make on a
 * one-and-one it extends the series to a second shot. The fields filled during placement
 * (_posTireur, arbitreSousLePanier, the rebound lists) are read by the later steps, so placement
 * must run first.
 */
using LibCONSTANTES.Matchs;
using LibLOCA;
using LibMETIER.Matchs.ActionsPrecedentes;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Coach;
using LibMETIER.Statistiques;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System.Collections.Generic;
using System;

namespace LibMETIER.Matchs.ActionsFutures
{
	public partial class FaireLancersFrancs : ActionFuture
	{
        /// <summary>
        /// Log prefix for EgaliserLesEncours and the static RemettreToutLeMondeALaMemePosition; the
        /// other methods prefix their logs with GetType() instead.
        /// </summary>
        private const string nomClasse = "FaireLancersFrancs (ActionFuture)";
        /// <summary>
        /// Referee who carries the ball to the lane, chosen in DeplacerLesArbitres by referee count
        /// and side. RemettreLaBalleDansLesMainsDuTireur later uses this referee as the passer, and
        /// it is only set when the game is not simulated.
        /// </summary>
        private LibMETIER.Matchs.Joue.Arbitres.ArbitreMatch arbitreSousLePanier;
        /// <summary>
        /// EtatCivil.IdJoueur values of the two attackers placed on the lane. They are passed to
        /// the made or missed shot action, and EgaliserLesEncours uses them to send those players
        /// toward the rebound.
        /// </summary>
        private System.Collections.Generic.List<int> _attaquantsQuiVontAuRebond;
        /// <summary>
        /// Ids of the three defenders placed on the lane spots, added in player order 4, 3, 2; used
        /// the same way as the attackers' list.
        /// </summary>
        private System.Collections.Generic.List<int> _defenseursQuiVontAuRebond;
        /// <summary>
        /// When true and NombreLancersATirer is 1, a made first shot is not flagged as last and
        /// raises the count to 2, so a second attempt follows.
        /// </summary>
        private bool _oneAndOneBonus;
        /// <summary>
        /// Shooter's spot, already mirrored when IsDroite is true; EgaliserLesEncours gives it to a
        /// referee who still holds the ball as the place to wait toward.
        /// </summary>
        private LibTRANSVERSE.Classes.Position _posTireur;
		/// <summary>
		/// Cette fonction permet de déterminer si le tireur va réussir son lancer franc.
		/// </summary>
		/// <returns></returns>
		private bool ReussirLeLf()
		{
			// Stays false if anything below throws, so an error counts as a miss.
			bool reussi = false;
			// The shooter is read as Joueurs[JoueurQuiTireLesLancers - 1] of the team in
			// possession, so JoueurQuiTireLesLancers is a 1-based rank.
			try
			{
				//	Fc de LFMatch
				int LFMatch = Parent.Equipes[Parent.GetRangEquipeQuiALaBalle()].Joueurs[JoueurQuiTireLesLancers - 1].ObjetJoueur.Attributs.LFMatch;
				//	Fc de la fatigue
				double fatigue = Parent.Equipes[Parent.GetRangEquipeQuiALaBalle()].Joueurs[JoueurQuiTireLesLancers - 1].Fatigue;
				//	On applique les fonctions
				double probaAvecLFMatch = 0;
				// Cubic in the shooter's LFMatch attribute. For example, LFMatch 10 gives 0.2203 -
				// 1.2407 + 30.7229 + 39.9356 ≈ 69.64, and LFMatch 0 gives just the constant 39.94.
				probaAvecLFMatch = (0.000220267013198252 * LFMatch * LFMatch * LFMatch) - (0.0124066268837417 * LFMatch * LFMatch) + (3.07229127604591 * LFMatch) + 39.9356036780578;
				double probaAvecFatigue = 0;
				// Quartic in the shooter's fatigue, used as a multiplier on the LFMatch value.
				// Fatigue 0 gives 0.6983, so LFMatch 10 at zero fatigue passes about 69.64 ×
				// 0.6983 ≈ 48.63 to GetReussiteFromPourcentage, which makes the draw.
				probaAvecFatigue = (0.00000000443118444109272 * fatigue * fatigue * fatigue * fatigue) - (0.00000122379216823207 * fatigue * fatigue * fatigue) + (0.0000921827535596218 * fatigue * fatigue) + (0.00160979840988217 * fatigue) + 0.69828444531951;
				//	On effectue le calcul
				reussi = Parent.GetReussiteFromPourcentage(probaAvecFatigue * probaAvecLFMatch);
			}
			catch (Exception ex)
			{
				// The exception is logged and swallowed, and the method returns the initial false.
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
			return reussi;
		}

		/// <summary>
		/// Cette fonction tente un lancer franc et retourne la fonction à éxécuter
		/// </summary>
		/// <returns></returns>
		private ActionFuture TenterUnLancerFranc(int lancer_actuel)
		{
			// Remains null if an exception is caught before assignment; EffectuerlesTirs answers a
			// null result by giving the ball back to the shooter.
			ActionFuture af = null;
			try
			{
				//	Tentative de lancer franc
				if (ReussirLeLf())
				{
					// A make builds a TirReussiLancerFranc carrying both rebounder lists and a
					// pending stat line of one attempt, one make and one point. The method returns
					// whatever that object's FaireFinAction gives back.
					af = new TirReussiLancerFranc(false, this.Parent, this.JoueurQuiTireLesLancers, _attaquantsQuiVontAuRebond, _defenseursQuiVontAuRebond)
					{
						IsDernierTir = ((lancer_actuel == NombreLancersATirer) && !(NombreLancersATirer == 1 && _oneAndOneBonus)),
						StatsPendings =
						{
							new StatistiquesPendings
							{
								IdJoueur = Parent.Equipes[Parent.GetRangEquipeQuiALaBalle()].RechercherIdJoueurAPartirDuRang(JoueurQuiTireLesLancers - 1),
								RangEquipe = Parent.GetRangEquipeQuiALaBalle(),
								Stats = new StatistiquesJoueur(0)
								{
									LfReussis = 1,
									LfTentes = 1,
									Points = 1
								}
							}
						}
					}.FaireFinAction();
					// On a one-and-one, the first make was flagged not last just above, and the
					// count grows from 1 to 2. The loop in EffectuerlesTirs rereads
					// NombreLancersATirer and so runs a second attempt; a miss leaves the count at
					// 1 and ends the series.
					if (NombreLancersATirer == 1 && _oneAndOneBonus)
					{
						NombreLancersATirer++;
					}
				}
				else
				{
					// A miss records one attempt with no make and no points. IsDernierTir is true
					// when this attempt number equals the current count, so a missed first shot of
					// a one-and-one is final.
					af = new TirRateLancerFranc(false, this.Parent, this.JoueurQuiTireLesLancers, _attaquantsQuiVontAuRebond, _defenseursQuiVontAuRebond)
					{
						IsDernierTir = lancer_actuel == NombreLancersATirer,
						StatsPendings =
						{
							new StatistiquesPendings
							{
								IdJoueur = Parent.Equipes[Parent.GetRangEquipeQuiALaBalle()].RechercherIdJoueurAPartirDuRang(JoueurQuiTireLesLancers - 1),
								RangEquipe = Parent.GetRangEquipeQuiALaBalle(),
								Stats = new StatistiquesJoueur(0)
								{
									LfReussis = 0,
									LfTentes = 1,
									Points = 0
								}
							}
						}
					}.FaireFinAction();
					//	On remet le temps à défiler
					RemettreTempsADefiler evenementRemettreTempsADefiler = new RemettreTempsADefiler();
					// Applied only on the miss branch, after the missed-shot action has been
					// built.
					evenementRemettreTempsADefiler.AppliquerLEvenement(Parent);
				}
			}
			catch (Exception ex)
			{
				// Logged and swallowed; af keeps null or whatever was already assigned.
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
			return af;
		}

		/// <summary>
		/// Cette fonction déplace tous les joueurs impliqués dans le lancer franc.
		/// </summary>
		private void DeplacerLesJoueurs()
		{
			try
			{
				// Highest state count (GetEnCours) reached by any moved element. It is threaded
				// through each placement step so EgaliserLesEncours can pad everyone up to it.
				int encours_max = 0;
				bool isEquipeDroite = Parent.Score.IsDroite;
				//	Déplacement des attaquants
				encours_max = DeplacerLesAttaquants();
				//	Déplacement des défenseurs
				encours_max = DeplacerLesDefenseurs(encours_max);
				// In simulated mode players are set directly on their spots. Referee moves,
				// equalization and the path-finder refresh are skipped, so arbitreSousLePanier
				// stays unset.
				if (!Parent.IsGameSimulated)
				{
					//	Déplacement des arbitres
					encours_max = DeplacerLesArbitres(encours_max);
					//	On égalise les encours
					EgaliserLesEncours(encours_max);
					// Refreshed only after every timeline has been moved and padded.
					Parent.RafraichirToutesLesPositionsDuPathFinder(false, true);
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		/// <summary>
		/// Cette fonction déplace les joueurs de l'équipe attaquante dans le cadre du lancer franc.
		/// </summary>
		/// <returns></returns>
		private int DeplacerLesAttaquants()
		{
			// Stays 0 in simulated mode, where positions are set without estimated paths.
			int encours_max = 0;
			try
			{
				int rangEquipeAttaquante = Parent.GetRangEquipeQuiALaBalle();
				bool isDroite = Parent.Score.IsDroite;
				//	Initialisation verif
				bool[] isBonPlacementDone = new bool[5];

				//	Déplacement du tireur
				Position posTireur = new Position(Positions_CONSTANTES.TIREUR_LANCER_FRANC);
				// The constants describe one end of the court; InverserCoordonnees mirrors them
				// when IsDroite is true.
				if (isDroite)
				{
					posTireur = Match.InverserCoordonnees(posTireur);
				}
				// Kept for EgaliserLesEncours, which makes a ball-holding referee wait toward it.
				this._posTireur = posTireur;
				if (Parent.IsGameSimulated)
				{
					// Simulated mode: a single state on the spot, with the spot itself as target.
					Parent.Equipes[rangEquipeAttaquante].Joueurs[this.JoueurQuiTireLesLancers - 1].AjouterPosition(posTireur, posTireur);
				}
				else
				{
					// Animated mode: the shooter walks at speed 3, adding one state per estimated
					// point.
					DeplacementOffensifSansBallon deplacementOffensifSansBallon = new DeplacementOffensifSansBallon
					{
						PositionAAtteindre = new Position(posTireur),
						VitesseDeDeplacement = 3
					};
					// PositionsEstimees returns two parallel lists, X values in [0] and Y values
					// in [1], starting from the player's last position.
					List<double>[] positionsEstimees = deplacementOffensifSansBallon.PositionsEstimees(Parent.Equipes[rangEquipeAttaquante].Joueurs[this.JoueurQuiTireLesLancers - 1].GetLastPosition());
					for (int j = 0; j < positionsEstimees[0].Count; j++)
					{
						Position posEstimee = new Position(positionsEstimees[0][j], positionsEstimees[1][j]);
						Parent.Equipes[rangEquipeAttaquante].Joueurs[this.JoueurQuiTireLesLancers - 1].AjouterPosition(posEstimee, posTireur, deplacementOffensifSansBallon);
						// The announcement is added at the sixth point (j == 5), or at the last
						// point when the path has fewer than five points, so its timestamp falls
						// during the walk.
						if (j == 5 || (positionsEstimees[0].Count < 5 && j == positionsEstimees[0].Count - 1))
						{
							AjouterLeCommentaireDAnnonceDesLancers();
						}
					}

					if (Parent.Equipes[rangEquipeAttaquante].Joueurs[this.JoueurQuiTireLesLancers - 1].GetEnCours() > encours_max)
					{
						encours_max = Parent.Equipes[rangEquipeAttaquante].Joueurs[this.JoueurQuiTireLesLancers - 1].GetEnCours();
					}
				}
				//	Mise à jour du booléen
				isBonPlacementDone[this.JoueurQuiTireLesLancers - 1] = true;
				//	Déplacement des autres attaquants sur la raquette
				int indexPositionAttaquantsRaquette = 0;
				// Scanning down from index 4 and skipping the shooter, the first two free players
				// take the lane spots and become rebounders. With shooter rank 5 (index 4),
				// indexes 3 and 2 go to the lane; with rank 2 (index 1), indexes 4 and 3 do.
				for (int i = 4; (i >= 0 && indexPositionAttaquantsRaquette < 2); i--)
				{
					if (!isBonPlacementDone[i])
					{
						// indexPositionAttaquantsRaquette, 0 then 1, picks the lane spot for this
						// player.
						Position posAttaquant = Positions_CONSTANTES.POSITIONS_ATTAQUANTS_RAQUETTE_LANCER_FRANC[indexPositionAttaquantsRaquette];
						if (isDroite)
						{
							posAttaquant = Match.InverserCoordonnees(posAttaquant);
						}
						if (Parent.IsGameSimulated)
						{
							Parent.Equipes[rangEquipeAttaquante].Joueurs[i].AjouterPosition(posAttaquant, posAttaquant);
						}
						else
						{
							DeplacementOffensifSansBallon deplacementOffensifSansBallon = new DeplacementOffensifSansBallon
							{
								PositionAAtteindre = new Position(posAttaquant),
								VitesseDeDeplacement = 3
							};
							List<double>[] positionsEstimees = deplacementOffensifSansBallon.PositionsEstimees(Parent.Equipes[rangEquipeAttaquante].Joueurs[i].GetLastPosition());
							for (int j = 0; j < positionsEstimees[0].Count; j++)
							{
								Position posEstimee = new Position(positionsEstimees[0][j], positionsEstimees[1][j]);
								Parent.Equipes[rangEquipeAttaquante].Joueurs[i].AjouterPosition(posEstimee, deplacementOffensifSansBallon.PositionAAtteindre, deplacementOffensifSansBallon);
							}
							if (Parent.Equipes[rangEquipeAttaquante].Joueurs[i].GetEnCours() > encours_max)
							{
								encours_max = Parent.Equipes[rangEquipeAttaquante].Joueurs[i].GetEnCours();
							}
						}

						indexPositionAttaquantsRaquette++;
						// Only lane attackers are recorded as rebounders.
						this._attaquantsQuiVontAuRebond.Add(Parent.Equipes[rangEquipeAttaquante].Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur);
						//	Mise à jour du booléen
						isBonPlacementDone[i] = true;
					}
				}
				//	Déplacement des autres attaquants près du panier
				indexPositionAttaquantsRaquette = 0;
				// Second pass, with the index reset to 0, gives the next two still-free players
				// the outer free-throw spots. With shooter index 4, these are indexes 1 and 0.
				for (int i = 4; (i >= 0 && indexPositionAttaquantsRaquette < 2); i--)
				{
					if (!isBonPlacementDone[i])
					{
						Position posAttaquant = Positions_CONSTANTES.POSITIONS_ATTAQUANTS_LANCER_FRANC[indexPositionAttaquantsRaquette];
						if (isDroite)
						{
							posAttaquant = Match.InverserCoordonnees(posAttaquant);
						}
						if (Parent.IsGameSimulated)
						{
							Parent.Equipes[rangEquipeAttaquante].Joueurs[i].AjouterPosition(posAttaquant, posAttaquant);
						}
						else
						{
							DeplacementOffensifSansBallon deplacementOffensifSansBallon = new DeplacementOffensifSansBallon
							{
								PositionAAtteindre = new Position(posAttaquant),
								VitesseDeDeplacement = 3
							};
							List<double>[] positionsEstimees = deplacementOffensifSansBallon.PositionsEstimees(Parent.Equipes[rangEquipeAttaquante].Joueurs[i].GetLastPosition());
							for (int j = 0; j < positionsEstimees[0].Count; j++)
							{
								Position posEstimee = new Position(positionsEstimees[0][j], positionsEstimees[1][j]);
								Parent.Equipes[rangEquipeAttaquante].Joueurs[i].AjouterPosition(posEstimee, deplacementOffensifSansBallon.PositionAAtteindre, deplacementOffensifSansBallon);
							}
							if (Parent.Equipes[rangEquipeAttaquante].Joueurs[i].GetEnCours() > encours_max)
							{
								encours_max = Parent.Equipes[rangEquipeAttaquante].Joueurs[i].GetEnCours();
							}
						}

						indexPositionAttaquantsRaquette++;
						//	Mise à jour du booléen
						isBonPlacementDone[i] = true;
					}
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
			return encours_max;
		}

		/// <summary>
		/// Cette fonction déplace les arbitres dans le cadre du lancer franc.
		/// </summary>
		/// <param name="encours_max"></param>
		/// <returns></returns>
		private int DeplacerLesArbitres(int encours_max)
		{
			try
			{
				bool isDroite = Parent.Score.IsDroite;
				// Cleared first; it stays null when NombreArbitres is neither 2 nor 3.
				this.arbitreSousLePanier = null;
				Position posArbitreSousLePanier = null;
				// When IsDroite is false, the ball carrier is Arbitres[0]. When it is true, the
				// carrier is Arbitres[1] with two referees or Arbitres[2] with three, and the
				// position is mirrored.
				switch (Parent.Score.ReglesDuMatch.NombreArbitres)
				{
					case 2:
						posArbitreSousLePanier = new Position(Arbitres_CONSTANTES.POSITION_2_LF_GAUCHE_0);
						if (isDroite)
						{
							this.arbitreSousLePanier = Parent.Arbitres[1];
							posArbitreSousLePanier = Match.InverserCoordonnees(posArbitreSousLePanier);
						}
						else
						{
							this.arbitreSousLePanier = Parent.Arbitres[0];
						}
						break;
					case 3:
						posArbitreSousLePanier = new Position(Arbitres_CONSTANTES.POSITION_3_LF_GAUCHE_0);
						if (isDroite)
						{
							this.arbitreSousLePanier = Parent.Arbitres[2];
							posArbitreSousLePanier = Match.InverserCoordonnees(posArbitreSousLePanier);
						}
						else
						{
							this.arbitreSousLePanier = Parent.Arbitres[0];
						}
						break;
					default:
						break;
				}
				//	Déplacement de l'arbitre sous le panier avec le ballon
                DeplacementAvecBallonArbitre deplacementAvecBallonArbitre = new DeplacementAvecBallonArbitre(true)
				{
					PositionAAtteindre = posArbitreSousLePanier,
					VitesseDeDeplacement = 3
				};
				List<double>[] positionsEstimees = deplacementAvecBallonArbitre.PositionsEstimees(this.arbitreSousLePanier.GetLastPosition());
				for (int i = 0; i < positionsEstimees[0].Count; i++)
				{
					Position posEstimee = new Position(positionsEstimees[0][i], positionsEstimees[1][i]);
					this.arbitreSousLePanier.AjouterPosition(posEstimee, posArbitreSousLePanier, deplacementAvecBallonArbitre);
					// The ball follows this referee. For each estimated point, a ball state is
					// added at GetPositionBalleFromJoueur with width 0.7, attached to the
					// referee's 3D representation.
					Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(posEstimee, isDroite), 0.7, Ballon.BallonEtatUID.eDeplacementSansBallon, false, this.arbitreSousLePanier.Representation3D);
				}
				if (this.arbitreSousLePanier.GetEnCours() > encours_max)
				{
					encours_max = this.arbitreSousLePanier.GetEnCours();
				}
				//	Déplacement des arbitres en dehors
				for (int j = 0; j < Parent.Arbitres.Count; j++)
				{
					// The other referees are compared by NumeroArbitre, while the ball carrier was
					// chosen by list index.
					if (Parent.Arbitres[j].NumeroArbitre != this.arbitreSousLePanier.NumeroArbitre)
					{
						Position posArbitreLF = null;
						switch (Parent.Score.ReglesDuMatch.NombreArbitres)
						{
							case 2:
								// Two referees: the one not carrying the ball takes
								// POSITION_2_LF_GAUCHE_1, mirrored with InverserCoordonnees when
								// IsDroite is true.
								posArbitreLF = new Position(Arbitres_CONSTANTES.POSITION_2_LF_GAUCHE_1);
								if (isDroite)
								{
									posArbitreLF = Match.InverserCoordonnees(posArbitreLF);
								}
								break;
							case 3:
								// Three referees: number 0 gets a spot only when IsDroite
								// (GAUCHE_2 through InverserCoordonneesX), number 1 gets GAUCHE_1
								// (through InverserCoordonneesX when IsDroite), and number 2 gets
								// GAUCHE_2 unchanged. When numbers match list indexes, these are
								// exactly the two referees left after Arbitres[0] or Arbitres[2]
								// took the ball.
								if (Parent.Arbitres[j].NumeroArbitre == 0)
								{
									if (isDroite)
									{
										posArbitreLF = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_LF_GAUCHE_2);
									}
								}
								else if (Parent.Arbitres[j].NumeroArbitre == 1)
								{
									if (isDroite)
									{
										posArbitreLF = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_LF_GAUCHE_1);
									}
									else
									{
										posArbitreLF = new Position(Arbitres_CONSTANTES.POSITION_3_LF_GAUCHE_1);
									}
								}
								else if (Parent.Arbitres[j].NumeroArbitre == 2)
								{
									posArbitreLF = new Position(Arbitres_CONSTANTES.POSITION_3_LF_GAUCHE_2);
								}
								break;
							default:
								break;
						}
						//	Déplacement de l'arbitre sans le ballon
						DeplacementSansBallonArbitre deplacementSansBallonArbitre = new DeplacementSansBallonArbitre(true)
						{
							PositionAAtteindre = posArbitreLF,
							VitesseDeDeplacement = 3
						};
						// positionsEstimees is reused for each off-ball referee's path, which ends
						// at posArbitreLF.
						positionsEstimees = deplacementSansBallonArbitre.PositionsEstimees(Parent.Arbitres[j].GetLastPosition());
						for (int i = 0; i < positionsEstimees[0].Count; i++)
						{
							Position posEstimee = new Position(positionsEstimees[0][i], positionsEstimees[1][i]);
							Parent.Arbitres[j].AjouterPosition(posEstimee, deplacementSansBallonArbitre.PositionAAtteindre, deplacementSansBallonArbitre);
						}
						if (Parent.Arbitres[j].GetEnCours() > encours_max)
						{
							encours_max = Parent.Arbitres[j].GetEnCours();
						}
					}
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
			return encours_max;
		}

		/// <summary>
		/// Cette fonction déplace les défenseurs pour un lancer franc.
		/// </summary>
		/// <returns></returns>
		private int DeplacerLesDefenseurs(int encours_max)
		{
			try
			{
				bool isDroite = Parent.Score.IsDroite;
				// The defending team's players are mapped by fixed index, not by role.
				int rangEquipeDefensive = Parent.GetRangEquipeQuiDefend();
				//	Les positions de bases des défenseurs
				Position posDefenseurRaquette0 = new Position(Positions_CONSTANTES.POSITIONS_DEFENSEURS_RAQUETTE_LANCER_FRANC[0]);
				Position posDefenseurRaquette1 = new Position(Positions_CONSTANTES.POSITIONS_DEFENSEURS_RAQUETTE_LANCER_FRANC[1]);
				Position posDefenseurRaquette2 = new Position(Positions_CONSTANTES.POSITIONS_DEFENSEURS_RAQUETTE_LANCER_FRANC[2]);
				// Lane spots 0 to 2 go to Joueurs[4], [3] and [2]; the two outer spots go to
				// Joueurs[1] and [0].
				Position posDefenseurProche0 = new Position(Positions_CONSTANTES.POSITIONS_DEFENSEURS_LANCER_FRANC[0]);
				Position posDefenseurProche1 = new Position(Positions_CONSTANTES.POSITIONS_DEFENSEURS_LANCER_FRANC[1]);
				//	Inversion des directions
				if (isDroite)
				{
					posDefenseurRaquette0 = Match.InverserCoordonnees(posDefenseurRaquette0);
					posDefenseurRaquette1 = Match.InverserCoordonnees(posDefenseurRaquette1);
					posDefenseurRaquette2 = Match.InverserCoordonnees(posDefenseurRaquette2);
					posDefenseurProche0 = Match.InverserCoordonnees(posDefenseurProche0);
					posDefenseurProche1 = Match.InverserCoordonnees(posDefenseurProche1);
				}
				if (Parent.IsGameSimulated)
				{
					// Each defender's target, the second argument, is GetPositionCible for the
					// current side rather than the spot itself.
					Position posCible = Parent.GetPositionCible(Parent.Score.IsDroite);
					Parent.Equipes[rangEquipeDefensive].Joueurs[4].AjouterPosition(posDefenseurRaquette0, posCible);
					// Only the three lane defenders are added to the rebound list.
					this._defenseursQuiVontAuRebond.Add(Parent.Equipes[rangEquipeDefensive].Joueurs[4].ObjetJoueur.EtatCivil.IdJoueur);
					Parent.Equipes[rangEquipeDefensive].Joueurs[3].AjouterPosition(posDefenseurRaquette1, posCible);
					this._defenseursQuiVontAuRebond.Add(Parent.Equipes[rangEquipeDefensive].Joueurs[3].ObjetJoueur.EtatCivil.IdJoueur);
					Parent.Equipes[rangEquipeDefensive].Joueurs[2].AjouterPosition(posDefenseurRaquette2, posCible);
					this._defenseursQuiVontAuRebond.Add(Parent.Equipes[rangEquipeDefensive].Joueurs[2].ObjetJoueur.EtatCivil.IdJoueur);
					Parent.Equipes[rangEquipeDefensive].Joueurs[1].AjouterPosition(posDefenseurProche0, posCible);
					Parent.Equipes[rangEquipeDefensive].Joueurs[0].AjouterPosition(posDefenseurProche1, posCible);
				}
				else
				{
					// Animated mode walks each of the five defenders at speed 3 in the same index
					// order, raising encours_max and registering the lane rebounders along the
					// way.
					DeplacementOffensifSansBallon deplacementOffensifSansBallon = new DeplacementOffensifSansBallon
					{
						PositionAAtteindre = posDefenseurRaquette0,
						VitesseDeDeplacement = 3
					};
					List<double>[] positionsEstimees = deplacementOffensifSansBallon.PositionsEstimees(Parent.Equipes[rangEquipeDefensive].Joueurs[4].GetLastPosition());
					for (int i = 0; i < positionsEstimees[0].Count; i++)
					{
						Position posEstimee = new Position(positionsEstimees[0][i], positionsEstimees[1][i]);
						Parent.Equipes[rangEquipeDefensive].Joueurs[4].AjouterPosition(posEstimee, Parent.GetPositionCible(Parent.Score.IsDroite), deplacementOffensifSansBallon);
					}
					if (Parent.Equipes[rangEquipeDefensive].Joueurs[4].GetEnCours() > encours_max)
					{
						encours_max = Parent.Equipes[rangEquipeDefensive].Joueurs[4].GetEnCours();
					}
					this._defenseursQuiVontAuRebond.Add(Parent.Equipes[rangEquipeDefensive].Joueurs[4].ObjetJoueur.EtatCivil.IdJoueur);
					deplacementOffensifSansBallon = new DeplacementOffensifSansBallon
					{
						PositionAAtteindre = posDefenseurRaquette1,
						VitesseDeDeplacement = 3
					};
					positionsEstimees = deplacementOffensifSansBallon.PositionsEstimees(Parent.Equipes[rangEquipeDefensive].Joueurs[3].GetLastPosition());
					for (int i = 0; i < positionsEstimees[0].Count; i++)
					{
						Position posEstimee = new Position(positionsEstimees[0][i], positionsEstimees[1][i]);
						Parent.Equipes[rangEquipeDefensive].Joueurs[3].AjouterPosition(posEstimee, Parent.GetPositionCible(Parent.Score.IsDroite), deplacementOffensifSansBallon);
					}
					if (Parent.Equipes[rangEquipeDefensive].Joueurs[3].GetEnCours() > encours_max)
					{
						encours_max = Parent.Equipes[rangEquipeDefensive].Joueurs[3].GetEnCours();
					}
					this._defenseursQuiVontAuRebond.Add(Parent.Equipes[rangEquipeDefensive].Joueurs[3].ObjetJoueur.EtatCivil.IdJoueur);
					deplacementOffensifSansBallon = new DeplacementOffensifSansBallon
					{
						PositionAAtteindre = posDefenseurRaquette2,
						VitesseDeDeplacement = 3
					};
					positionsEstimees = deplacementOffensifSansBallon.PositionsEstimees(Parent.Equipes[rangEquipeDefensive].Joueurs[2].GetLastPosition());
					for (int i = 0; i < positionsEstimees[0].Count; i++)
					{
						Position posEstimee = new Position(positionsEstimees[0][i], positionsEstimees[1][i]);
						Parent.Equipes[rangEquipeDefensive].Joueurs[2].AjouterPosition(posEstimee, Parent.GetPositionCible(Parent.Score.IsDroite), deplacementOffensifSansBallon);
					}
					if (Parent.Equipes[rangEquipeDefensive].Joueurs[2].GetEnCours() > encours_max)
					{
						encours_max = Parent.Equipes[rangEquipeDefensive].Joueurs[2].GetEnCours();
					}
					this._defenseursQuiVontAuRebond.Add(Parent.Equipes[rangEquipeDefensive].Joueurs[2].ObjetJoueur.EtatCivil.IdJoueur);
					deplacementOffensifSansBallon = new DeplacementOffensifSansBallon
					{
						PositionAAtteindre = posDefenseurProche0,
						VitesseDeDeplacement = 3
					};
					positionsEstimees = deplacementOffensifSansBallon.PositionsEstimees(Parent.Equipes[rangEquipeDefensive].Joueurs[1].GetLastPosition());
					for (int i = 0; i < positionsEstimees[0].Count; i++)
					{
						Position posEstimee = new Position(positionsEstimees[0][i], positionsEstimees[1][i]);
						Parent.Equipes[rangEquipeDefensive].Joueurs[1].AjouterPosition(posEstimee, Parent.GetPositionCible(Parent.Score.IsDroite), deplacementOffensifSansBallon);
					}
					if (Parent.Equipes[rangEquipeDefensive].Joueurs[1].GetEnCours() > encours_max)
					{
						encours_max = Parent.Equipes[rangEquipeDefensive].Joueurs[1].GetEnCours();
					}
					deplacementOffensifSansBallon = new DeplacementOffensifSansBallon
					{
						PositionAAtteindre = posDefenseurProche1,
						VitesseDeDeplacement = 3
					};
					positionsEstimees = deplacementOffensifSansBallon.PositionsEstimees(Parent.Equipes[rangEquipeDefensive].Joueurs[0].GetLastPosition());
					for (int i = 0; i < positionsEstimees[0].Count; i++)
					{
						Position posEstimee = new Position(positionsEstimees[0][i], positionsEstimees[1][i]);
						Parent.Equipes[rangEquipeDefensive].Joueurs[0].AjouterPosition(posEstimee, Parent.GetPositionCible(Parent.Score.IsDroite), deplacementOffensifSansBallon);
					}
					if (Parent.Equipes[rangEquipeDefensive].Joueurs[0].GetEnCours() > encours_max)
					{
						encours_max = Parent.Equipes[rangEquipeDefensive].Joueurs[0].GetEnCours();
					}
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
			return encours_max;
		}

		/// <summary>
		/// Cette fonction effectue qq changements pour que les encours de chacun soient équivalents, pour ne pas pertuber la synchro.
		/// </summary>
		/// <param name="encours_max"></param>
		private void EgaliserLesEncours(int encours_max)
		{
			try
			{
				bool isDroite = Parent.Score.IsDroite;
				// Target for padding waits that are not rebound moves.
				Position posEgaliserLesEtats = Parent.GetPositionCible(isDroite);
				//	On balaye les équipes
				for (int j = 0; j < 2; j++)
				{
					//	On balaye les joueurs
					for (int k = 0; k < Parent.Equipes[j].NbJoueur; k++)
					{
						// True only for this player's first padding step, which adds a new
						// AttendreSansBallonLF action; later steps just repeat the position.
						bool isDernierDeDernier = true;
						// Pads until the player holds encours_max + 1 states; a player already at
						// or past that count is left untouched.
						while (Parent.Equipes[j].Joueurs[k].GetEnCours() < encours_max + 1)
						{
							// Indexes above 4 only repeat their position and never get a wait
							// action.
							if (k > 4)
							{
								Position_Utils.RemettreALaMemePosition(Parent.Equipes[j].Joueurs[k]);
							}
							else if (isDernierDeDernier)
							{
								EtatHumain ehEnCoursDActu = Parent.Equipes[j].Joueurs[k].GetLastEtat();
								// A player still in DeplacementOffensifAvecBallon waits toward
								// posEgaliserLesEtats.
								if (ehEnCoursDActu.ActionAssociee is DeplacementOffensifAvecBallon)
								{
									Parent.Equipes[j].Joueurs[k].AjouterPosition(Parent.Equipes[j].Joueurs[k].GetLastPosition(), posEgaliserLesEtats, new AttendreSansBallonLF(posEgaliserLesEtats, false));
								}
								else
								{
									Position posAAtteindre = ehEnCoursDActu.PositionOuJeSuis;
									// Lane rebounders of both teams aim 50 units along Y from
									// where they stand, toward mid-height. A Y above
									// DimensionTerrainHauteur / 2 uses a (0, -50, 0) offset;
									// otherwise (0, 50, 0) is used.
									if (this._attaquantsQuiVontAuRebond.Contains(Parent.Equipes[j].Joueurs[k].ObjetJoueur.EtatCivil.IdJoueur) || this._defenseursQuiVontAuRebond.Contains(Parent.Equipes[j].Joueurs[k].ObjetJoueur.EtatCivil.IdJoueur))
									{
										//	Il doit aller au rebond
										if (ehEnCoursDActu.PositionOuJeSuis.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2d)
										{
											posAAtteindre = new Position(ehEnCoursDActu.PositionOuJeSuis, new Position(0, -50, 0));
										}
										else
										{
											posAAtteindre = new Position(ehEnCoursDActu.PositionOuJeSuis, new Position(0, 50, 0));
										}
									}
									else
									{
										posAAtteindre = posEgaliserLesEtats;
									}
									Parent.Equipes[j].Joueurs[k].AjouterPosition(Parent.Equipes[j].Joueurs[k].GetLastPosition(), posAAtteindre, new AttendreSansBallonLF(posAAtteindre, false));
								}
								isDernierDeDernier = false;
							}
							else
							{
								Position_Utils.RemettreALaMemePosition(Parent.Equipes[j].Joueurs[k]);
							}
						}
					}
				}
				// The ball repeats its last state up to the same count.
				while (Parent.BallonDuMatch.GetEnCours() < encours_max + 1)
				{
					Parent.BallonDuMatch.AjouterPosition(Parent.BallonDuMatch.GetLastEtat());
				}
				for (int j = 0; j < Parent.Arbitres.Count; j++)
				{
					// The current action decides whether a lagging referee waits with the ball
					// (toward _posTireur) or without it, both as strict waits.
					IElementAction actionEnCours = Parent.Arbitres[j].GetLastEtat().ActionAssociee;
					if (Parent.Arbitres[j].GetEnCours() < encours_max + 1)
					{
						EtatHumain ehEnCoursDActu = Parent.Arbitres[j].GetLastEtat();
						IElementAction actionDuFutur = actionEnCours;
						Position posDuFutur = posEgaliserLesEtats;
						if (actionEnCours.DoitPossederLaBalle)
						{
							actionDuFutur = new AttendreAvecBallonArbitre(this._posTireur)
							{
								IsAttenteStricte = true
							};
						}
						else
						{
							actionDuFutur = new AttendreSansBallonArbitre
							{
								IsAttenteStricte = true
							};
						}
						while (Parent.Arbitres[j].GetEnCours() < encours_max + 1)
						{
							// Every padding state keeps the referee where it is, with
							// posEgaliserLesEtats as target.
							Parent.Arbitres[j].AjouterPosition(ehEnCoursDActu.PositionOuJeSuis, posDuFutur, actionDuFutur);
						}
					}
				}
				// Score states are padded too, so the score timeline has the same length.
				while (Parent.Score.GetEnCoursEtats() < encours_max + 1)
				{
					Parent.Score.AjouterEtatScoreActuel();
				}
				for (int i = 0; i < Parent.Equipes.Length; i++)
				{
					IElementAction actionDuFutur = null;
					IElementAction actionEnCours = Parent.Equipes[i].Coach.GetLastEtat().ActionAssociee;
					// A coach already in a sitting or standing wait keeps that action; otherwise
					// IsCoachSittingNow picks which wait to start.
					if (actionEnCours is AttendreSansBallonCoachAssis || actionEnCours is AttendreSansBallonCoachDebout)
					{
						actionDuFutur = actionEnCours;
					}
					else
					{
						if (Parent.Equipes[i].Coach.IsCoachSittingNow)
						{
							actionDuFutur = new AttendreSansBallonCoachAssis();
						}
						else
						{
							actionDuFutur = new AttendreSansBallonCoachDebout();
						}
					}
					while (Parent.Equipes[i].Coach.GetEnCours() < encours_max + 1)
					{
						Position_Utils.RemettreALaMemePosition(Parent.Equipes[i].Coach, actionDuFutur);
					}
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		/// <summary>
		/// Cette fonction permet de remettre en place tout le monde.
		/// </summary>
		/// <param name="NbTicksAAttendre"></param>
		/// <param name="balle"></param>
		/// <param name="Parent"></param>
		public static void RemettreToutLeMondeALaMemePosition(int NbTicksAAttendre, bool balle, MatchJoue Parent, int JoueurQuiTire, bool isDernierTir, List<int> attaquantsQuiVontAuRebond, List<int> defenseursQuiVontAuRebond)
		{
			try
			{
				int rangEquipeQuiALaBalle = Parent.GetRangEquipeQuiALaBalle();
				bool isDroite = Parent.Score.IsDroite;
				// Target passed with the shooter's actions.
				Position posCentreDuTerrain = Parent.GetPositionCible(isDroite);
				//	On balaye les équipes
				for (int j = 0; j < 2; j++)
				{
					//	On balaye les joueurs
					for (int k = 0; k < Parent.Equipes[j].NbJoueur; k++)
					{
						// The bound is inclusive, so each element receives NbTicksAAttendre + 1
						// states; for example, 5 gives 6.
						for (int i = 0; i <= NbTicksAAttendre; i++)
						{
							// JoueurQuiTire is a 1-based rank, hence the k + 1.
							if (j == rangEquipeQuiALaBalle && k + 1 == JoueurQuiTire)
							{
								Position pos = posCentreDuTerrain;
								if (i == 0)
								{
									// Tick 0 starts the free-throw shot action for the shooter.
									TirLancerFranc tirLancerFranc = new TirLancerFranc(Parent.Equipes[j].Joueurs[k], Parent, isDroite);
									Parent.Equipes[j].Joueurs[k].AjouterPosition(Parent.Equipes[j].Joueurs[k].GetLastPosition(), pos, tirLancerFranc);
								}
								else if (i < Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Representations_CONSTANTES.TirLancerFranc_R.Item2 + Representations_CONSTANTES.TirLancerFranc_R.Item3))
								{
									// Until the tick count derived from the TirLancerFranc_R image
									// counts (Item2 + Item3) is reached, the shooter holds
									// position. From then on each tick adds an
									// AttendreSansBallonLF carrying isDernierTir, so when
									// NbTicksAAttendre is below that count no wait is added.
									Position_Utils.RemettreALaMemePosition(Parent.Equipes[j].Joueurs[k]);
								}
								else
								{
									Parent.Equipes[j].Joueurs[k].AjouterPosition(Parent.Equipes[j].Joueurs[k].GetLastPosition(), pos, new AttendreSansBallonLF(Parent.GetPositionCible(isDroite), isDernierTir));
								}
							}
							else
							{
								Position_Utils.RemettreALaMemePosition(Parent.Equipes[j].Joueurs[k]);
							}
						}
					}
				}
				for (int i = 0; i <= NbTicksAAttendre; i++)
				{
					// Ball states are added only when balle is true, while the score gets a state
					// on every tick.
					if (balle)
					{
						Parent.BallonDuMatch.AjouterPosition(Parent.BallonDuMatch.GetLastPosition(), Parent.BallonDuMatch.GetLastLargeurBalle(), Ballon.BallonEtatUID.eSansAction, true, null);
					}
					Parent.Score.AjouterEtatScoreActuel();
				}
				// Referees, and then the coaches of every team in Equipes, repeat their position
				// for the same NbTicksAAttendre + 1 ticks.
				for (int j = 0; j < Parent.Arbitres.Count; j++)
				{
					for (int i = 0; i <= NbTicksAAttendre; i++)
					{
						Position_Utils.RemettreALaMemePosition(Parent.Arbitres[j]);
					}
				}
				for (int i = 0; i < Parent.Equipes.Length; i++)
				{
					for (int h = 0; h <= NbTicksAAttendre; h++)
					{
						Position_Utils.RemettreALaMemePosition(Parent.Equipes[i].Coach);
					}
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}
	}
}
