/*
 * Decides, each time a man-to-man defender acts, whether it fouls, intercepts or queues a foul to
 * commit, and where it moves and which animation it plays. Foul and interception chances come from
 * polynomials of aggressiveness, match skill and fatigue, then the match's bounding coefficients
 * can force or forbid the outcome. Movement places the defender on the basket-to-attacker line at
 * a distance from GetNormeSelonIntensite times GetCoefficientDistanceCercle. The main movement
 * method then hands off to the pas-chassés or speed-based overloads, which end in the inherited
 * MettreAJourLAnimationChoisie.
 */
using System;
using System.Xml.Serialization;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Defense.Individuelle;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Defense
{
	/// <summary>
	/// The XmlInclude attributes let the XmlSerializer write and read the IndivDemiTerrain and
	/// IndivToutTerrain subclasses through this base type.
	/// </summary>
	[XmlRoot("DefI", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
	[XmlInclude(typeof (IndivDemiTerrain))]
	[XmlInclude(typeof (IndivToutTerrain))]
	public class DefenseIndividuelle : FondamentalDefensif
	{
		public DefenseIndividuelle()
		{
		}

		public int JoueurSurLequelJeDefend { get; set; }

		#region Fonctions privées get

		/// <summary>
		/// Quadratic in the defender's aggressiveness, converted with GetValeurEnMetres.
		/// Aggressiveness 0 gives 39.9038 and 50 gives about 34.449, so for non-negative input a
		/// more aggressive defender gets a smaller spacing.
		/// </summary>
		protected double GetNormeSelonIntensite(ReqFaitTonBoulotJoueur req)
		{
			int agressivitedefensive = req.JoueurConcerne.AgressiviteDefensive;

			return
				Systemes_CONSTANTES.GetValeurEnMetres((-0.000786713286713287*(agressivitedefensive*agressivitedefensive))
				                                      - (0.0697552447552448*agressivitedefensive) + 39.9038461538462);
		}

		/// <summary>
		/// The returned factor depends only on the attacker-to-basket distance. Below 3 it is 0.7,
		/// above 9 it is 1.5, and from 3 to 9 inclusive it is 1; for example, 5 gives 1. The final
		/// bounds keep any result within 0.2 to 1.5.
		/// </summary>
		protected double GetCoefficientDistanceCercle(double NormeEntreAttaquantEtPanier)
		{
			double valeur = 1;

			double normeenpixel = Systemes_CONSTANTES.GetValeurEnPixels(NormeEntreAttaquantEtPanier);
			
      //Formule définie à partir des graphes de distance/Performance
	    valeur = (0.0000103572724 * normeenpixel * normeenpixel) + (0.00489111949 * normeenpixel) + 0.316949897;

	    if (NormeEntreAttaquantEtPanier < 3)
	    {
	      valeur = 0.7;
	    }
	    else if (NormeEntreAttaquantEtPanier > 9)
	    {
	      valeur = 1.5;
	    }
	    else
	    {
	      valeur = 1;
	    }

	    if (valeur < 0.2)
	      valeur = 0.2;
	    else if (valeur > 1.5)
	      valeur = 1.5;

			return valeur;
		}

		/// <summary>
		/// The matched attacker is the opponent at the same slot index (DefenseurPosteIndex) in the
		/// opposing team.
		/// </summary>
		protected Position GetPositionDeReference(ReqFaitTonBoulotJoueur req)
		{
			int indexopposant = req.JoueurConcerne.DefenseurPosteIndex;

			return req.Parent.Equipes[req.RangEquipeAdverse].Joueurs[indexopposant].CurrentPosition;
		}

		/// <summary>
		/// Returns the system element of the matched attacker's current objective, which
		/// ChoisirAnimationDeDeplacement uses to read that attacker's speed and destination.
		/// </summary>
		protected FondamentalBasket GetActionDeLAttaquant(ReqFaitTonBoulotJoueur req)
		{
			int indexopposant = req.JoueurConcerne.DefenseurPosteIndex;

			return req.Parent.Equipes[req.RangEquipeAdverse].Joueurs[indexopposant].GetObjectifARealiserEnCours().
				ElementDESystemeAAccomplir;
		}

		#endregion

		#region Fonctions privées - Coup de sifflet

		/// <summary>
		/// This runs only while the game clock is running. Because &amp;&amp; binds tighter than
		/// ||, the team's direct-foul flag alone is enough to continue; without it, Horloge24 must
		/// be strictly between 2000 and 18000.
		/// </summary>
		protected override RepFaitTonBoulotJoueur EstCeQueJeFaisUneFaute(ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
		{
			MatchJoue mp = req.Parent;

			if (mp.Score.IsTempsDefileActuellement)
			{
				//L'autre joueur a t'il tiré en vol ?
				if (mp.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement ||
				    (mp.Score.Horloge24 > 2000) &&
				    (mp.Score.Horloge24 < 18000))
				{
					int rangplusproche = 0;
					bool faireuneFautedirect = mp.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement;

					// 500 is a sentinel distance larger than any real one. If no opponent gets
					// selected, the 1.6 check below fails and no foul is made.
					double distanceentre = 500;
					Position myposition = req.JoueurConcerne.GetLastPosition();
					byte indexequipeadverse = req.RangEquipeAdverse;
					JoueurMatchJoue jmadverse = null;

					// Scans opponent slots 0 to 4. Normally it keeps the nearest opponent. In
					// direct-foul mode it keeps the last opponent whose objective requires the
					// ball, at whatever distance, and never updates through the first branch.
					for (int i = 0; i < 5; i++)
					{
						jmadverse = mp.Equipes[indexequipeadverse].Joueurs[i];

						double distancecalculee = Position.RetourneDistanceEntreDeuxPositions(myposition,
						                                                                      jmadverse.GetLastPosition());

						if (distancecalculee < distanceentre && !faireuneFautedirect)
						{
							distanceentre = distancecalculee;
							rangplusproche = i;
						}
						else if (faireuneFautedirect && (jmadverse.GetObjectifARealiserEnCours().ElementDESystemeAAccomplir.DoitPossederLaBalle))
						{
							distanceentre = distancecalculee;
							rangplusproche = i;
						}
					}

					// A foul is possible only when the chosen opponent is closer than 1.6.
					if (distanceentre < 1.6)
					{
						//L'agressivité du défenseur
						int Agressivite = req.JoueurConcerne.AgressiviteDefensive;
						int skillmatch = req.JoueurConcerne.ObjetJoueur.Attributs.ExperienceMatch;
						double fatigue = req.JoueurConcerne.Fatigue;

						double probabilitedebase = 40;

						// Quartic in fatigue. At fatigue 0 the factor is about 2.823.
						double probafatigue =
							(0.0000000215418377*(fatigue*fatigue*fatigue*fatigue)) -
							(0.00000339536841886159*(fatigue*fatigue*fatigue)) +
							(0.000178369437317338*(fatigue*fatigue)) -
							(0.0236014374142457*fatigue) + 2.82279903764278;

						// Quartic in match experience. At 0 the factor is about 2.053.
						double probamatchskill =
							-(0.0000260540948940473*(skillmatch*skillmatch*skillmatch*skillmatch))
							+ (0.00112988861770576*(skillmatch*skillmatch*skillmatch)) -
							(0.0128308778974398*(skillmatch*skillmatch)) -
							(0.0517658268770669*(skillmatch)) + 2.05328817938552;

						// Quartic in aggressiveness. At 0 the factor is about 0.1146.
						double facteuragressivite =
							(0.0000000662218169*(Agressivite*Agressivite*Agressivite*Agressivite)) -
							(0.0000150984001*(Agressivite*Agressivite*Agressivite)) +
							(0.0011066645*(Agressivite*Agressivite)) -
							(0.0120164327*Agressivite) + 0.114551549;

						// Full-court individual defense raises the foul chance by 2%.
						bool isIndivToutTerrain = (this is IndivToutTerrain);
						double facteurdeplacement = 1;

						if (isIndivToutTerrain)
							facteurdeplacement = 1.02;

						double facteurceuquijouse = 1;

						// If the chosen opponent's rank differs from the ball handler's rank,
						// Next(0, 5) returns 0 to 4, so in four draws out of five the chance is
						// halved.
						if (mp.GetRangDuJoueurQuiALaBalle() != rangplusproche)
						{
							if (mp.Aleatoire.Next(0, 5) != 1)
								facteurceuquijouse = 0.5;
						}

						// With all three inputs at 0 and both situational factors at 1, this gives
						// 40 × 0.96 × 0.1146 × 2.053 × 2.823 ≈ 25.5, which
						// GetReussiteFromPourcentage100000 turns into a random outcome.
						double probabilite = 1 * probabilitedebase * 0.96 * facteuragressivite * probamatchskill * probafatigue
						                     * facteurceuquijouse * facteurdeplacement;

						Boolean resultagressivite = mp.GetReussiteFromPourcentage100000(probabilite);

						// The bounding coefficients override the draw: "necessary" forces a foul
						// and is checked first, and "forbidden" cancels one otherwise.
						if (mp.CoefficientsPourBorner.UneFauteEstElleNecessaire(req))
							resultagressivite = true;
						else if (mp.CoefficientsPourBorner.UneFauteEstElleInterdite(req))
							resultagressivite = false;

						// The direct-foul flag triggers the foul even when the coefficients forbid
						// it. FaireUneFaute takes a 1-based player number, so the 0-based slot is
						// incremented.
						if (resultagressivite || faireuneFautedirect)
							rep = FaireUneFaute(rangplusproche + 1, req, rep);
					}
				}
			}

			return rep;
		}

		/// <summary>
		/// Interceptions are attempted only while the clock runs and Horloge24 is strictly between
		/// 2000 and 21000. That window is wider at the top than the foul window.
		/// </summary>
		protected override RepFaitTonBoulotJoueur EstCeQueJeFaisUneInterception(ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
		{
			MatchJoue mp = req.Parent;

			if (mp.Score.IsTempsDefileActuellement && (mp.Score.Horloge24 > 2000) &&
			    (mp.Score.Horloge24 < 21000))
			{
				int rangindexdujoueurquiaballe = mp.GetRangDuJoueurQuiALaBallePourInterception();
				int rangEquipequiaballe = mp.GetRangEquipeQuiALaBalle();

				// A rank of -1 means no player is eligible to be intercepted, and nothing happens.
				if (rangindexdujoueurquiaballe > -1)
				{
					double distentrelejoueurquialaballe = Position.RetourneDistanceEntreDeuxPositions(req.JoueurConcerne.GetLastPosition(),
					                                                                                        mp.Equipes[
						                                                                                        (int)
							                                                                                        rangEquipequiaballe].
					                                                                                        Joueurs[rangindexdujoueurquiaballe]
						                                                                                        .GetLastPosition());

					// The defender must be closer than 1.8 to the ball holder.
					if (distentrelejoueurquialaballe < 1.8)
					{
						int Agressivite = req.JoueurConcerne.AgressiviteDefensive;
						int skillmatch = req.JoueurConcerne.ObjetJoueur.Attributs.InterceptionMatch;

						double probabilitedebase = 75;

						double probacomptencesmatch =
							(0.0000119151961639393*(skillmatch*skillmatch*skillmatch*skillmatch)) -
							(0.000219971708504524*(skillmatch*skillmatch*skillmatch)) +
							(0.00110429553865828*(skillmatch*skillmatch)) +
							(0.0600307129260107*skillmatch) + 0.273213364418299;

						double facteuquiinfluelagressivite =
							(0.0000000879107483852491 * (Agressivite * Agressivite * Agressivite * Agressivite)) -
							(0.00000854982916316691 * (Agressivite * Agressivite * Agressivite)) +
							(0.000217578092824351 * (Agressivite * Agressivite)) +
							(0.00426270063419616 * (Agressivite)) +
							(0.192462686292513);

						// With skill and aggressiveness both 0: 75 × 0.1925 × 0.2732 ≈ 3.94. The
						// coefficient overrides below work the same way as for fouls.
						double probabilite = probabilitedebase * facteuquiinfluelagressivite * probacomptencesmatch;

						Boolean resultinterf = mp.GetReussiteFromPourcentage100000(probabilite);

						if (mp.CoefficientsPourBorner.UneInterceptionEstElleNecessaire(req))
							resultinterf = true;
						else if (mp.CoefficientsPourBorner.UneInterceptionEstElleInterdite(req))
							resultinterf = false;

						if (resultinterf)
						{
							// FaireUneInterception expects the ball holder's 1-based number, not
							// the 0-based slot.
							int NumeroJoueurQuiIntercepte = rangindexdujoueurquiaballe + 1;
							rep = FaireUneInterception(NumeroJoueurQuiIntercepte, req, rep);
						}
					}
				}
			}

			return rep;
		}

		#endregion

		#region Actions

		/// <summary>
		/// Only runs while the clock runs and the team's direct-foul flag is set. Next(0, 50) &gt;
		/// 40 holds for 41 to 49, which is 9 draws in 50 (18%).
		/// </summary>
		protected override void RapprocheMoiPourFaireFaute(ReqFaitTonBoulotJoueur req)
		{
			MatchJoue mp = req.Parent;

			if (mp.Score.IsTempsDefileActuellement)
			{
				//L'autre joueur a t'il tiré en vol ?
				if (mp.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement && mp.Aleatoire.Next(0, 50) > 40)
				{
					// Celui qui a la balle est l'index de l'adversaire
					byte RangEquipeQuiAlaBalle = mp.GetRangEquipeQuiALaBalle();

					int indexaccrocher = req.JoueurConcerne.DefenseurPosteIndex;

					// The target is the player at the defender's slot index in the team that has
					// the ball.
					JoueurMatchJoue jmajouer = mp.Equipes[RangEquipeQuiAlaBalle].Joueurs[indexaccrocher];

					// A foul objective is only queued when that player's current task requires the
					// ball.
					if (jmajouer.GetObjectifARealiserEnCours().ElementDESystemeAAccomplir.DoitPossederLaBalle)
					{
						FaireUneFaute fauteafaire = new FaireUneFaute(mp.Equipes[RangEquipeQuiAlaBalle].RechercherIdJoueurAPartirDuRang(indexaccrocher),
							RangEquipeQuiAlaBalle);

						ObjectifARealiser o = new ObjectifARealiser
						{
							ElementDESystemeAAccomplir = fauteafaire,
						};

						// Inserting at index 0 puts the foul ahead of the defender's other
						// objectives.
						req.JoueurConcerne.InsererUnObjectif(o, 0);
					}
				}
			}
		}

		/// <summary>
		/// Returns the position the defender should head to and sets the animation as a side
		/// effect. If an exception occurs, it is logged and the method returns
		/// _positionCalculeePourLeDefenseur as passed in or as last assigned.
		/// </summary>
		protected Position ChoisirAnimationDeDeplacement(Position _posActuelleDuDefenseur,
			Position _positionDeLAttaquant, FondamentalBasket actionDeLAttaquant, Position _positionCalculeePourLeDefenseur,
			Position _positionDuPanier, bool AttaqueADroite, ReqFaitTonBoulotJoueur req)
		{
			try
			{
				Position posCible = new Position(_positionDeLAttaquant);
				// Default speed class is 2. Moves carry their own class, and a penetration uses
				// class 3.
				byte vitessedeplacement = (byte) 2;

        #region Récupération de la vitesse

				if (actionDeLAttaquant is DeplacementOffensifAvecBallon)
				{
					vitessedeplacement = ((DeplacementOffensifAvecBallon) actionDeLAttaquant).VitesseDeDeplacement;
				}
				else if (actionDeLAttaquant is DeplacementOffensifSansBallon)
				{
					vitessedeplacement = ((DeplacementOffensifSansBallon) actionDeLAttaquant).VitesseDeDeplacement;
				}
				else if (actionDeLAttaquant is Penetration)
				{
					vitessedeplacement = (byte) 3;
				}

        #endregion

        #region Récupération de la position

				if (actionDeLAttaquant is DeplacementOffensifAvecBallon)
				{
					posCible = ((DeplacementOffensifAvecBallon) actionDeLAttaquant).PositionAAtteindre;
				}
				else if (actionDeLAttaquant is DeplacementOffensifSansBallon)
				{
					posCible = ((DeplacementOffensifSansBallon) actionDeLAttaquant).PositionAAtteindre;
				}
				else if (actionDeLAttaquant is Penetration)
				{
					posCible = ((Penetration) actionDeLAttaquant).PositionAAtteindre;
				}

				// With no destination, the attacker's current position is used, which makes the
				// displacement vector zero.
				if (posCible == null)
				{
					posCible = new Position(_positionDeLAttaquant);
				}

        #endregion

        #region Calcul des distances

				// Both vectors point away from the target point and from the basket toward the
				// attacker. The dot product uses only X and Y.
				Position vecteurDeplacementAttaquant =
					new Position(
						(_positionDeLAttaquant.X - posCible.X), (_positionDeLAttaquant.Y - posCible.Y),
						(_positionDeLAttaquant.Z - posCible.Z));

				Position vecteurAttaquantpanier =
					new Position(
						(_positionDeLAttaquant.X - _positionDuPanier.X), (_positionDeLAttaquant.Y - _positionDuPanier.Y),
						(_positionDeLAttaquant.Z - _positionDuPanier.Z));

				double Produitscalaire = ((vecteurDeplacementAttaquant.X*vecteurAttaquantpanier.X) +
				                          (vecteurDeplacementAttaquant.Y*vecteurAttaquantpanier.Y));

				double normes = Position.RetourneNormeDUnVecteur(vecteurDeplacementAttaquant)*
				                Position.RetourneNormeDUnVecteur(vecteurAttaquantpanier);


				// A zero-length displacement makes this 0/0, so Cosinus and the angle become NaN.
				// Every angle comparison below is then false.
				double Cosinus = Produitscalaire/normes;

				double angle = Math.Acos(Cosinus)*180/Math.PI;

				double NormeDuVecteurVitesse = Position.RetourneNormeDUnVecteur(vecteurDeplacementAttaquant);

				double distanceEntreDefenseurEtPanier = Position.RetourneDistanceEntreDeuxPositions(_posActuelleDuDefenseur,
					_positionDuPanier);

				// Despite its name, Distancedefenseurpanier holds the attacker's distance to the
				// basket.
				double Distancedefenseurpanier = Position.RetourneDistanceEntreDeuxPositions(_positionDeLAttaquant,
					_positionDuPanier);

				// Time cancels out, so vitessedemable equals the defender-to-attacker
				// basket-distance ratio times the attacker's speed. For example, a defender 4 from
				// the basket against an attacker 8 away gets half of GetVitesseMs(class).
				double distanceDuDefenseurEnFonctionDeLaVitesseDeLAttaquant = (distanceEntreDefenseurEtPanier/
				                                                               Distancedefenseurpanier)*
				                                                              NormeDuVecteurVitesse;


				double tempsDeplacementAttaquant = NormeDuVecteurVitesse/Systemes_CONSTANTES.GetVitesseMs(vitessedeplacement);

				double vitessedemable = distanceDuDefenseurEnFonctionDeLaVitesseDeLAttaquant/tempsDeplacementAttaquant;

				Position Pospuresortie = new Position(_posActuelleDuDefenseur);

        #endregion

				// A motionless attacker gives 0/0 here, and 4 is used instead.
				if (double.IsNaN(vitessedemable))
				{
					vitessedemable = 4;
				}

				// The defender's spot is shifted from the basket toward the attacker by the
				// aggressiveness spacing scaled by the distance factor. AttaqueADroite selects the
				// court side.
				Position PositionADAtteindre = Position.DecalerPositionSelonNorme(_positionDuPanier, _positionDeLAttaquant,
					GetNormeSelonIntensite(req)*GetCoefficientDistanceCercle(Distancedefenseurpanier), AttaqueADroite);

				_positionCalculeePourLeDefenseur = Position_Utils.GetPositionDeplacement(req, PositionADAtteindre, vitessedemable, true, false);

				Pospuresortie = posCible;

				// The speed is recomputed from the defender's actual move. The earlier estimate
				// only feeds GetPositionDeplacement.
				vitessedemable = CalculerLaVitesseDeDeplacement(
					_posActuelleDuDefenseur, _positionCalculeePourLeDefenseur);

        #region Choix du skin

				// Above 4, an angle over 20 uses the speed-based run animation facing the
				// attacker's destination. At lower speeds, angles between 30 and 150 use side
				// shuffles and others use backward shuffles. Angles of exactly 20, 30 or 150, or
				// NaN, leave the animation unchanged.
				if (vitessedemable > 4)
				{
					if (angle > 20)
					{
						ChoisirAnimationDeDeplacement(vitessedemable, Pospuresortie);
					}
					else if (angle < 20)
					{
						if (vitessedemable < 1.5)
						{
							float vitespe = (float) vitessedemable/1.5f;
							MettreAJourLAnimationChoisie(Representations_CONSTANTES.MarcheArriereSansBallon,
								_positionDeLAttaquant, vitespe);
						}
						else
						{
							float vitespe = (float) vitessedemable/2.52f;

							MettreAJourLAnimationChoisie(Representations_CONSTANTES.CourseArriereSansBallon,
								_positionDeLAttaquant, vitespe);
						}
					}
				}
				else
				{
					// A zero speed would freeze the shuffle animation, so speed class 4 is
					// substituted.
					if (vitessedemable.Equals(0))
					{
						vitessedemable = Systemes_CONSTANTES.GetVitesseMs((byte) 4);
					}

					if (angle > 30 && angle < 150)
					{
						ChoisirAnimationDePasChasses(_posActuelleDuDefenseur, _positionDeLAttaquant, Pospuresortie,
							vecteurDeplacementAttaquant, actionDeLAttaquant, _positionCalculeePourLeDefenseur,
							_positionDuPanier,
							AttaqueADroite, vitessedemable);
					}
					else if (angle < 30)
					{
						float vitespe = (float) vitessedemable/1.25f;
						MettreAJourLAnimationChoisie(Representations_CONSTANTES.PasChassesArriereSansBallon, _positionDeLAttaquant, vitespe);
					}
					else if (angle > 150)
					{
						float vitespe = (float) vitessedemable/1.25f;
						MettreAJourLAnimationChoisie(Representations_CONSTANTES.PasChassesArriereSansBallon, _positionDeLAttaquant, vitespe);
					}
				}

        #endregion

			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex,
					GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirAnimationDeDeplacement"));
			}

			return _positionCalculeePourLeDefenseur;
		}

		/// <summary>
		/// direction is the X/Y slope of the attacker's displacement, or 0 when Y is 0. A positive
		/// slope selects the right shuffle and anything else the left one, for either attack side.
		/// For example, (2, -1) gives -2, which selects the left shuffle. Playback speed is the
		/// defender speed divided by 1.25.
		/// </summary>
		protected void ChoisirAnimationDePasChasses(Position _posActuelleDuDefenseur, Position _positionDeLAttaquant,
			Position _positionFinaleAttaquant,
			Position VecteurDeplacementAttaquant, FondamentalBasket actionDeLAttaquant, Position _positionCalculeePourLeDefenseur,
			Position _positionDuPanier, bool AttaqueADroite, double vitesse_defenseur)
		{
			double direction = 0f;

			if (VecteurDeplacementAttaquant.Y != 0)
			{
				direction = (VecteurDeplacementAttaquant.X/VecteurDeplacementAttaquant.Y);
			}

			if (AttaqueADroite)
			{
				if (direction > 0)
				{
					float vitespe = (float) vitesse_defenseur/1.25f;

					MettreAJourLAnimationChoisie(Representations_CONSTANTES.PasChassesDroiteSansBallon,
						_positionDeLAttaquant, vitespe);
				}
				else
				{
					float vitespe = (float) vitesse_defenseur/1.25f;

					MettreAJourLAnimationChoisie(Representations_CONSTANTES.PasChassesGaucheSansBallon,
						_positionDeLAttaquant, vitespe);
				}
			}
			else
			{
				if (direction > 0)
				{
					float vitespe = (float) vitesse_defenseur/1.25f;

					MettreAJourLAnimationChoisie(Representations_CONSTANTES.PasChassesDroiteSansBallon,
						_positionDeLAttaquant, vitespe);
				}
				else
				{
					float vitespe = (float) vitesse_defenseur/1.25f;

					MettreAJourLAnimationChoisie(Representations_CONSTANTES.PasChassesGaucheSansBallon,
						_positionDeLAttaquant, vitespe);
				}
			}
		}

		/// <summary>
		/// Picks the skin by comparing _vitesse with speed classes 0 to 3 plus small margins. Each
		/// band divides the speed by its own factor to get playback speed; for example, the class-2
		/// band uses normal run at _vitesse / 3.2. If an exception occurs, it is logged and the
		/// update still runs with the values set so far: the default normal run, speed 0 and
		/// possibly a null point.
		/// </summary>
		protected void ChoisirAnimationDeDeplacement(double _vitesse, Position _pointRegarde)
		{
			AnimationDetails animationSkin = Representations_CONSTANTES.CourseNormaleSansBallon;
			float animationVitesse = 0;
			Position pointRegarde = null;

			try
			{
				pointRegarde = new Position(_pointRegarde);

				if (_vitesse <= Systemes_CONSTANTES.GetVitesseMs((byte) 0) + 0.2)
				{
					animationSkin = Representations_CONSTANTES.MarcheSansBallon;
					animationVitesse = (float) _vitesse/1.5f;
				}
				else if (_vitesse <= Systemes_CONSTANTES.GetVitesseMs((byte) 1) + 0.5)
				{
					animationSkin = Representations_CONSTANTES.CourseLenteSansBallon;
					animationVitesse = (float) _vitesse/2.0f;
				}
				else if (_vitesse <= Systemes_CONSTANTES.GetVitesseMs((byte) 2) + 0.5)
				{
					animationSkin = Representations_CONSTANTES.CourseNormaleSansBallon;
					animationVitesse = (float) _vitesse/3.2f;
				}
				else if (_vitesse <= Systemes_CONSTANTES.GetVitesseMs((byte) 3) + 0.3)
				{
					animationSkin = Representations_CONSTANTES.CourseNormaleSansBallon;
					animationVitesse = (float) _vitesse/4.8f;
				}
				else
				{
					animationSkin = Representations_CONSTANTES.CourseRapideSansBallon;
					animationVitesse = (float) _vitesse/6.1f;
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex,
					GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirAnimationDeDeplacement"));
			}

			double animationVitesseLocal = animationVitesse;

			MettreAJourLAnimationChoisie(animationSkin, pointRegarde, animationVitesseLocal);
		}

		/// <summary>
		/// Chooses an interior or exterior waiting stance, then the left or right variant, from the
		/// half of the court the defender stands in. The mapping flips with droite: when droite is
		/// true, the upper half (Y above half the court height) gets the left variant; when it is
		/// false, the upper half gets the right variant.
		/// </summary>
		protected void ChoisirAnimationDAttente(MatchJoue parent, Position _posActuelleDuDefenseur, Position _positionDeLAttaquant,
			bool droite)
		{
			if (parent.EstCeQueLeJoueurEstALInterieur(_posActuelleDuDefenseur, droite))
			{
				if (droite &&
					(_posActuelleDuDefenseur.Y > Terrain_CONSTANTES.DimensionTerrainHauteur/2))
				{
					MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseInterieureGauche,
						_positionDeLAttaquant);
				}
				else if (droite)
				{
					MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseInterieureDroite,
						_positionDeLAttaquant);
				}
				else if (
					(_posActuelleDuDefenseur.Y > Terrain_CONSTANTES.DimensionTerrainHauteur/2))
				{
					MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseInterieureDroite,
						_positionDeLAttaquant);
				}
				else
				{
					MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseInterieureGauche,
						_positionDeLAttaquant);
				}
			}
			else
			{
				if (droite &&
					(_posActuelleDuDefenseur.Y > Terrain_CONSTANTES.DimensionTerrainHauteur/2))
				{
					MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseExterieureGauche,
						_positionDeLAttaquant);
				}
				else if (droite)
				{
					MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseExterieureDroite,
						_positionDeLAttaquant);
				}
				else if (
					(_posActuelleDuDefenseur.Y > Terrain_CONSTANTES.DimensionTerrainHauteur/2))
				{
					MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseExterieureDroite,
						_positionDeLAttaquant);
				}
				else
					MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseExterieureGauche,
						_positionDeLAttaquant);
			}
		}

		#endregion
	}
}
