/*
 * Base class for offensive basketball elements: it rolls the random events that can interrupt an
 * attacking action and builds the resulting match actions. Its protected checks (offensive foul,
 * injury, ball loss, and defensive foul or interception by the matched defender) are visible only
 * to derived elements. Each check runs only while the game clock is running and inside a window of
 * the 24 clock. Each one turns fatigue, experience, aggressiveness or injury-proneness into a
 * figure passed to req.Parent.GetReussiteFromPourcentage100000. A check takes rep and returns it,
 * with rep.ActionPrecedente set when an event fires. When a draw succeeds, the public builders
 * record that previous action, queue statistics, whistle, log coefficients and let an AI-run team
 * make substitutions. The class also overrides the fatigue computed for attacking movement.
 */
using System;
using System.Xml.Serialization;

namespace LibMETIER.Systemes.ElementsSystemes
{
	/// <summary>
	/// Description résumée de FondamentalOffensif.
	/// </summary>
	[XmlRootAttribute("FondamentalOffensif", Namespace="BPM2014_METIER.Systemes.ElementsSystemes", IsNullable=false)]
	[XmlInclude(typeof(LibMETIER.Systemes.ElementsSystemes.Attaque.AttendreAvecBallon))]
	[XmlInclude(typeof(LibMETIER.Systemes.ElementsSystemes.Attaque.AttendreSansBallon))]
	[XmlInclude(typeof(LibMETIER.Systemes.ElementsSystemes.Attaque.DeplacementOffensifAvecBallon))]
	[XmlInclude(typeof(LibMETIER.Systemes.ElementsSystemes.Attaque.DeplacementOffensifSansBallon))]
	[XmlInclude(typeof(LibMETIER.Systemes.ElementsSystemes.Attaque.FaireEcran))]
	[XmlInclude(typeof(LibMETIER.Systemes.ElementsSystemes.Attaque.Passe))]
	[XmlInclude(typeof(LibMETIER.Systemes.ElementsSystemes.Attaque.ReceptionPasse))]
	[XmlInclude(typeof(LibMETIER.Systemes.ElementsSystemes.Attaque.Penetration))]
	[XmlInclude(typeof(LibMETIER.Systemes.ElementsSystemes.Attaque.ReceptionPasse))]
	[XmlInclude(typeof(LibMETIER.Systemes.ElementsSystemes.Attaque.Tir))]
	public class FondamentalOffensif : FondamentalBasket
	{
		#region Attributs

		/// <summary>
		/// Indique si c'est une montée de ballon ou non
		/// </summary>
		[XmlIgnore]
		public bool IsMonteeDeBalle { get; set; }

		#endregion

		#region Constructeurs

		/// <summary>
		/// Nothing to initialise; IsMonteeDeBalle keeps its default of false and is excluded from
		/// XML.
		/// </summary>
		public FondamentalOffensif()
        {
        }

		#endregion

		#region Méthodes de Classes virtuelles à overrider

		/// <summary>
		/// True si le joueur est capable de changer de trajectoire en fin de tick
		/// </summary>
		/// <param name="req">Requête</param>
		/// <returns></returns>
		public virtual bool ChangerDObjectifSurLaProchaineAction(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req, LibMETIER.Matchs.RepFaitTonBoulot rep, double duree_action_avant_en_ms, int duree_element_actuel_en_ticks)
		{
			// The base element never asks to change objective; derived elements override this to
			// allow a change of trajectory at the end of a tick.
			return false;
		}

		#endregion

		#region Méthodes génériques permettant d'obtenir les fautes

		/// <summary>
		/// Faute d'attaque : le joueur en défense n'a pas été assez proche/correctement du porteur de balle (joueur en attaque)
		/// </summary>
		/// <param name="req"></param>
		/// <param name="rep"></param>
		/// <returns></returns>
		protected virtual LibMETIER.Matchs.RepFaitTonBoulotJoueur EstCeQueJeFaisUneFauteOffensive(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req, LibMETIER.Matchs.RepFaitTonBoulotJoueur rep, double duree_action_avant_en_ms, int duree_element_actuel_en_ticks)
		{
			try
			{
				double duree_action_apres_en_ms = LibCONSTANTES.Systemes.Systemes_CONSTANTES.INTERVAL_TICK * duree_element_actuel_en_ticks;

				// Three conditions must all hold: the clock is running, Horloge24 minus the time
				// already spent is above 2000, and that figure minus this element's own duration
				// (INTERVAL_TICK per tick) is below 21000.
				if (req.Parent.Score.IsTempsDefileActuellement && ((req.Parent.Score.Horloge24 - duree_action_avant_en_ms) > 2000) && ((req.Parent.Score.Horloge24 - duree_action_avant_en_ms - duree_action_apres_en_ms) < 21000))
				{
					//Recherche du défenseur le plus proche
					int indexJoueurPlusProche = 0;
					// Starting at 500 means a defender at 500 or more is never picked; index 0
					// then stays selected, but the 1.1 test below fails, so nothing happens.
					double distanceMin = 500;
					LibTRANSVERSE.Classes.Position positionJoueurQuiFaitLAction = req.JoueurConcerne.GetLastPosition();
					byte joueurQuiDefend = req.RangEquipeAdverse;
					// Scans the five players of the team at req.RangEquipeAdverse and keeps the
					// first one with the strictly smallest distance, so on a tie the lower index
					// wins.
					for (int i = 0; i < 5; i++)
					{
						double dist = LibTRANSVERSE.Classes.Position.RetourneDistanceEntreDeuxPositions(positionJoueurQuiFaitLAction, req.Parent.Equipes[joueurQuiDefend].Joueurs[i].GetLastPosition());
						if (dist < distanceMin)
						{
							distanceMin = dist;
							indexJoueurPlusProche = i;
						}
					}

					if (distanceMin < 1.1) //Proche au sens foul
					{
						//Calcul du pourcentage de chance de faire faute
						int AgresssiviteDefenseur = req.Parent.Equipes[joueurQuiDefend].Joueurs[indexJoueurPlusProche].AgressiviteDefensive;
						int experience_joueur_faisant_action = req.JoueurConcerne.ObjetJoueur.Attributs.ExperienceMatch;
						double fatigue = req.JoueurConcerne.Fatigue;
						// 60 per tick, whatever INTERVAL_TICK is: 3 ticks give 180.
						double dureeActionEnSecondes = 60 * duree_element_actuel_en_ticks;

						//Influences diverses
						double influenceFatigue = (-0.0100450338 * fatigue + 2.00316487); //CST faute offensive: (-0.0100450338  * fatigue + 2.00316487)
						double influenceExperience = (-1.80751518E-06 * experience_joueur_faisant_action * experience_joueur_faisant_action * experience_joueur_faisant_action * experience_joueur_faisant_action
							+ 0.000100668483 * experience_joueur_faisant_action * experience_joueur_faisant_action * experience_joueur_faisant_action
							- 0.00188536071 * experience_joueur_faisant_action * experience_joueur_faisant_action + 0.00357312452 * experience_joueur_faisant_action + 1.09786894); //CST faute offensive: (-1.80751518E-06 * experience_joueur_faisant_action^4 + 0.000100668483  * experience_joueur_faisant_action^3 - 0.00188536071  * experience_joueur_faisant_action^2 + 0.00357312452  * experience_joueur_faisant_action + 1.09786894) valide a partir de 10 ans d'xp environ
						double influenceAgressiviteDefenseur = (9.32986596E-08 * AgresssiviteDefenseur * AgresssiviteDefenseur * AgresssiviteDefenseur * AgresssiviteDefenseur
							- 0.0000194297470 * AgresssiviteDefenseur * AgresssiviteDefenseur * AgresssiviteDefenseur
							+ 0.00132160005 * AgresssiviteDefenseur * AgresssiviteDefenseur - 0.0154169212 * AgresssiviteDefenseur + 0.122859525);//CST faute offensive: (9.32986596E-08 * AgresssiviteDefenseur *^4 - 0.0000194297470 * AgresssiviteDefenseur^3 + 0.00132160005 * AgresssiviteDefenseur^2 - 0.0154169212 * AgresssiviteDefenseur + 0.122859525)
						// Worked case for 1 tick, fatigue 100, experience 0, aggressiveness 0: 60
						// × 0.122859525 × 1.09786894 × 0.99866149, about 8.08, which then goes to
						// the draw.
						double pourcentageFauteOff = 1.00 * dureeActionEnSecondes * influenceAgressiviteDefenseur * influenceExperience * influenceFatigue;
						//On tire au sort le joueur coupable de la faute
						if (req.Parent.GetReussiteFromPourcentage100000(pourcentageFauteOff))
						{
							// The defender index is made 1-based here; FaireUneFauteOffensive
							// subtracts 1 again before indexing that team's players.
							rep = this.FaireUneFauteOffensive(indexJoueurPlusProche + 1, req, rep);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// The exception is logged and rep is returned as it stands, so a failure inside
				// the check does not reach the caller.
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EstCeQueJeFaisUneFauteOffensive"));
			}
			return rep;
		}

		/// <summary>
		/// Volée de balle : le joueur en défense n'a pas été assez proche/correctement du porteur de balle (joueur en attaque) et récupère la balle. La fonction envoie d'abord un false pour être sure de ne pas interrompre le MAJ de la position avec
		/// la MAJ des diverses statistiques qui vont suivrent le ECQJSUFDOUI/ECQJFUF.
		/// </summary>
		/// <param name="req"></param>
		/// <param name="rep"></param>
		/// <returns></returns>
		protected LibMETIER.Matchs.RepFaitTonBoulotJoueur EstCeQueJeSubisUneFauteDefensiveOuUneInterception(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req, LibMETIER.Matchs.RepFaitTonBoulotJoueur rep, byte vitesse_deplacement, LibTRANSVERSE.Classes.Position positionAAtteindre, double duree_action_avant_en_ms, int duree_element_en_ticks)
		{
			try
			{
				if (req.Parent.Score.IsTempsDefileActuellement)
				{
					//Recherche du joueur qui défendait sur la position que je vais rentrer
					byte rangEquipeQuiDefend = req.Parent.GetRangEquipeQuiDefend();
					LibMETIER.Matchs.Joue.JoueurMatchJoue joueur_quiDefendait = null;
					// Chooses how to find the defender from the defending team's defense type; a
					// type not listed leaves the defender null, and rep comes back unchanged.
					byte typeOrg = req.Parent.Equipes[rangEquipeQuiDefend].TypeDefense;
					switch (typeOrg)
					{
						case LibCONSTANTES.Matchs.EquipeMatch_CONSTANTES.SYSTEME_DEFENSE_INDIVIDUELLE:
						case LibCONSTANTES.Matchs.EquipeMatch_CONSTANTES.SYSTEME_DEFENSE_MIX:
							// For man-to-man and mixed defense, the attacker's DefenseurPosteIndex
							// is used directly as a 0-based index into the defending players.
							int indexDefenseurActuel = req.JoueurConcerne.DefenseurPosteIndex;
							joueur_quiDefendait = req.Parent.Equipes[rangEquipeQuiDefend].Joueurs[indexDefenseurActuel];
							break;
						case LibCONSTANTES.Matchs.EquipeMatch_CONSTANTES.SYSTEME_DEFENSE_ZONE23:
							// A zone object is built for each call, and JoueurSupposeLePlusProche
							// gives a 1-based rank of the defender covering positionAAtteindre; 0
							// means no defender, so the check is skipped.
							int zone23 = (new Systemes.ElementsSystemes.Defense.Zone.Zone23()).JoueurSupposeLePlusProche(positionAAtteindre);
							if (zone23 > 0)
								joueur_quiDefendait = req.Parent.Equipes[rangEquipeQuiDefend].Joueurs[zone23 - 1];
							break;
						case LibCONSTANTES.Matchs.EquipeMatch_CONSTANTES.SYSTEME_DEFENSE_ZONE32:
							int zone32 = (new Systemes.ElementsSystemes.Defense.Zone.Zone32()).JoueurSupposeLePlusProche(positionAAtteindre);
							if (zone32 > 0)
								joueur_quiDefendait = req.Parent.Equipes[rangEquipeQuiDefend].Joueurs[zone32 - 1];
							break;
						case LibCONSTANTES.Matchs.EquipeMatch_CONSTANTES.SYSTEME_DEFENSE_ZONE131:
							int zone131 = (new Systemes.ElementsSystemes.Defense.Zone.Zone131()).JoueurSupposeLePlusProche(positionAAtteindre);
							if (zone131 > 0)
								joueur_quiDefendait = req.Parent.Equipes[rangEquipeQuiDefend].Joueurs[zone131 - 1];
							break;
						case LibCONSTANTES.Matchs.EquipeMatch_CONSTANTES.SYSTEME_DEFENSE_PRESSING:
							int zonePress = (new Systemes.ElementsSystemes.Defense.Zone.ZonePress()).JoueurSupposeLePlusProche(positionAAtteindre);
							if (zonePress > 0)
								joueur_quiDefendait = req.Parent.Equipes[rangEquipeQuiDefend].Joueurs[zonePress - 1];
							break;

					}
					if (joueur_quiDefendait != null)
					{
						ObjectifARealiser ObjectifEnCours = joueur_quiDefendait.GetObjectifARealiserEnCours();
						// Only a defender whose current objective is a FondamentalDefensif gets to
						// decide; any other objective leaves rep untouched.
						if (ObjectifEnCours.ElementDESystemeAAccomplir is FondamentalDefensif)
						{
							// The defender's foul check gets eight times this element's duration
							// in ticks.
							rep = ((FondamentalDefensif)ObjectifEnCours.ElementDESystemeAAccomplir).EstCeQueCeJoueurFaitUneFauteRapidement(joueur_quiDefendait, req, rep, duree_action_avant_en_ms, duree_element_en_ticks * 8);
							// Interception is tried only when no previous action is set after the
							// foul check, so a foul (or an action already on rep) rules it out.
							// The duration is halved by integer division: 5 ticks give 2.
							if (rep.ActionPrecedente == null)
								rep = ((FondamentalDefensif)ObjectifEnCours.ElementDESystemeAAccomplir).EstCeQueCeJoueurFaitUneInterceptionRapidement(joueur_quiDefendait, req, rep, duree_action_avant_en_ms, Convert.ToInt32(duree_element_en_ticks / 2));
						}
					}
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EstCeQueJeSubisUneFauteDefensiveOuUneInterception"));
			}
			return rep;
		}

		/// <summary>
		/// Faute de blessure
		/// </summary>
		/// <param name="req"></param>
		/// <param name="rep"></param>
		/// <returns></returns>
		protected virtual LibMETIER.Matchs.RepFaitTonBoulotJoueur EstCeQueJeMeBlesse(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req, LibMETIER.Matchs.RepFaitTonBoulotJoueur rep, byte vitesse_deplacement, double duree_action_avant_en_ms, int duree_element_en_ticks)
		{
			try
			{
				// The injury window is narrower than the others: Horloge24 minus the time already
				// spent must lie strictly between 4000 and 15000.
				if (req.Parent.Score.IsTempsDefileActuellement && ((req.Parent.Score.Horloge24 - duree_action_avant_en_ms) > 4000) && ((req.Parent.Score.Horloge24 - duree_action_avant_en_ms) < 15000))
				{
					int experience_joueur_faisant_action = req.JoueurConcerne.ObjetJoueur.Attributs.ExperienceMatch;
					double fatigue = req.JoueurConcerne.Fatigue;
					double dureeActionEnSecondes = 80 * duree_element_en_ticks;
					// Worked case: fatigue 100 gives -0.81 + 1.7073 = 0.8973.
					double influenceFatigue = (-0.0081 * req.JoueurConcerne.Fatigue + 1.7073); //CST pour blessure: (-0.0081 * req.JoueurConcerne.Fatigue + 1.7073) valide pour les fatigues de 73% et +
					// With FrequenceBlessureMatch 0 the factor is 0.4307, and it grows
					// exponentially with that attribute.
					double influenceFreqBlessure = 0.4307 * Math.Exp(0.0946 * req.JoueurConcerne.ObjetJoueur.Attributs.FrequenceBlessureMatch); //CST pour blessure : 0.4307 * Math.Exp(0.0946 * req.JoueurConcerne.ObjetJoueur.Attributs.FrequenceBlessureMatch)
					double influenceBlessureActuelle = 1.00;
					// A player who is already injured (Blesse not 0) is twice as likely to be hurt
					// again.
					if (req.JoueurConcerne.Blesse != 0)
						influenceBlessureActuelle = 2.00;
					double pourcentageBlessure = 1.00 * dureeActionEnSecondes * influenceFreqBlessure * influenceFatigue * influenceBlessureActuelle;
					// Speeds 0, 1, 3 and 4 scale the chance by 0, 0.4, 1.3 and 2; speed 2 and any
					// other value leave it as is, and speed 0 can never cause an injury.
					switch (vitesse_deplacement)
					{
						case 0:
							pourcentageBlessure *= 0;
							break;
						case 1:
							pourcentageBlessure *= 0.4;
							break;
						case 3:
							pourcentageBlessure *= 1.3;
							break;
						case 4:
							pourcentageBlessure *= 2;
							break;
					}
					//on demande en premier, si le pourcentage de chance de se blesser correspond. Sachant que nous avons geré le tirage pour 100000, il faut renvoyé deux fois le meme test avec un pourcentage correspondant
					bool peutEtreBlesse = req.Parent.GetReussiteFromPourcentage100000(pourcentageBlessure);
					// Both draws always run, and the second uses ten times the figure; an injury
					// needs both to succeed and also needs the bounding coefficients not to forbid
					// one for this team.
					bool seBlesse = req.Parent.GetReussiteFromPourcentage100000(pourcentageBlessure * 10);
					if (peutEtreBlesse && seBlesse && !req.Parent.CoefficientsPourBorner.UneBlessureEstElleInterdite(req.RangEquipeDuJoueurConcerne))
					{
						rep = this.SeBlesser(req, rep);
					}
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EstCeQueJeMeBlesse"));
			}
			return rep;
		}

		/// <summary>
		/// Marcher, perdre une balle, passe ratée, mauvais rebond, etc.
		/// </summary>
		/// <param name="req"></param>
		/// <param name="rep"></param>
		/// <returns></returns>
		protected virtual LibMETIER.Matchs.RepFaitTonBoulotJoueur EstCeQueJePerdsLaBalle(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req, LibMETIER.Matchs.RepFaitTonBoulotJoueur rep, double duree_action_avant_en_ms, int duree_element_en_ticks)
		{
			try
			{
				// Same window start as the offensive foul (above 2000) but with an upper bound of
				// 15000, and this element's own duration is not subtracted.
				if (req.Parent.Score.IsTempsDefileActuellement && ((req.Parent.Score.Horloge24 - duree_action_avant_en_ms) > 2000) && ((req.Parent.Score.Horloge24 - duree_action_avant_en_ms) < 15000))
				{
					int experience_joueur_faisant_action = req.JoueurConcerne.ObjetJoueur.Attributs.ExperienceMatch;
					double fatigue = req.JoueurConcerne.Fatigue;
					// 200 per tick, more than the 60 used for offensive fouls, and no defender
					// factor applies.
					double dureeActionEnSecondes = 200 * duree_element_en_ticks;
					double influenceFatigue = (-0.0100450338 * fatigue + 2.00316487); //CST faute offensive: (-0.0100450338  * fatigue + 2.00316487)
					double influenceExperience = (-1.80751518E-06 * experience_joueur_faisant_action * experience_joueur_faisant_action * experience_joueur_faisant_action * experience_joueur_faisant_action
						+ 0.000100668483 * experience_joueur_faisant_action * experience_joueur_faisant_action * experience_joueur_faisant_action
						- 0.00188536071 * experience_joueur_faisant_action * experience_joueur_faisant_action + 0.00357312452 * experience_joueur_faisant_action + 1.09786894); //CST faute offensive: (-1.80751518E-06 * experience_joueur_faisant_action^4 + 0.000100668483  * experience_joueur_faisant_action^3 - 0.00188536071  * experience_joueur_faisant_action^2 + 0.00357312452  * experience_joueur_faisant_action + 1.09786894) valide a partir de 10 ans d'xp environ
					// Worked case for 1 tick, fatigue 100, experience 0: 200 × 1.09786894 ×
					// 0.99866149, about 219.3.
					double pourcentageMarcher = 1.00 * dureeActionEnSecondes * influenceExperience * influenceFatigue;
					if (req.Parent.GetReussiteFromPourcentage100000(pourcentageMarcher)) //Selon le pourcentage, le joueur commet la faute
					{
						rep = this.PerdreUneBalle(req, rep);
					}
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EstCeQueJePerdsLaBalle"));
			}
			return rep;
		}

		#endregion

		#region Méthodes génériques permettant de générer des actions

		/// <summary>
		/// Se blesse
		/// </summary>
		/// <param name="req"></param>
		/// <param name="rep"></param>
		/// <returns></returns>
		public LibMETIER.Matchs.RepFaitTonBoulotJoueur SeBlesser(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req, LibMETIER.Matchs.RepFaitTonBoulotJoueur rep)
		{
			try
			{
				//On cherche l'index du joueur fautif
				byte joueurQuiFaitOffensivement = req.Parent.GetRangEquipeQuiALaBalle();
				int indexJoueurFautif = 0;
				byte targetLoop = 0;
				// Looks for the concerned player among the five of the team with the ball and
				// stores a 1-based index; if no IdJoueur matches, the index stays 0.
				while (targetLoop < 5 && indexJoueurFautif == 0)
				{
					if (req.Parent.Equipes[joueurQuiFaitOffensivement].Joueurs[targetLoop].ObjetJoueur.EtatCivil.IdJoueur == req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur)
						indexJoueurFautif = targetLoop + 1;
					targetLoop++;
				}
				LibMETIER.Matchs.ActionsPrecedentes.Blessure blessure = new LibMETIER.Matchs.ActionsPrecedentes.Blessure(false, req.Parent);
				blessure.JoueurQuiSeBlesse = indexJoueurFautif;
				blessure.RangEquipeDuJoueurQuiSeBlesse = joueurQuiFaitOffensivement;

				// The whistle uses GetEnCours() - 1 for both of its ball arguments and the
				// player's last position.
				req.Parent.AjouterUnCoupDeSifflet(req.Parent.RechercherLArbitreQuiVaSiffler(blessure), req.Parent.BallonDuMatch.GetEnCours() - 1, req.Parent.BallonDuMatch.GetEnCours() - 1, req.JoueurConcerne.GetLastPosition());
				// Setting ActionPrecedente is how the caller learns that play stopped for an
				// injury.
				rep.ActionPrecedente = blessure;
				// Records the injury in the bounding coefficients, which EstCeQueJeMeBlesse
				// consults through UneBlessureEstElleInterdite.
				req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, LibMETIER.Matchs.Joue.CoefficientLastActionType.BLESSURE);

				// Only the team with the ball is checked for AI control before automatic
				// substitutions are made.
				if (req.Parent.IsEquipeIA(joueurQuiFaitOffensivement))
					req.Parent.FaireLesChangementsDeLIA();
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("SeBlesser"));
			}
			return rep;
		}

		/// <summary>
		/// Perd une balle, marche, etc
		/// </summary>
		/// <param name="req"></param>
		/// <param name="rep"></param>
		/// <returns></returns>
		public LibMETIER.Matchs.RepFaitTonBoulotJoueur PerdreUneBalle(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req, LibMETIER.Matchs.RepFaitTonBoulotJoueur rep)
		{
			try
			{
				//On cherche l'index du joueur fautif
				byte joueurQuiFaitOffensivement = req.Parent.GetRangEquipeQuiALaBalle();
				int indexJoueurFautif = 0;
				byte targetLoop = 0;
				while (targetLoop < 5 && indexJoueurFautif == 0)
				{
					if (req.Parent.Equipes[joueurQuiFaitOffensivement].Joueurs[targetLoop].ObjetJoueur.EtatCivil.IdJoueur == req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur)
						indexJoueurFautif = targetLoop + 1;
					targetLoop++;
				}
				LibMETIER.Matchs.ActionsPrecedentes.Marcher PerdreBalle = new LibMETIER.Matchs.ActionsPrecedentes.Marcher(false, req.Parent);
				PerdreBalle.JoueurQuiPerdLaBalle = indexJoueurFautif;
				PerdreBalle.RangEquipeDuJoueurQuiPerdLaBalle = joueurQuiFaitOffensivement;

				//Log pour le joueur qui fait la faute
				req.Parent.AjouterLogAction(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur, req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].ObjetEquipe.IdEquipe, 11, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());
				// A pending statistic gives the player one lost ball.
				PerdreBalle.StatsPendings.Add(new Statistiques.StatistiquesPendings() { IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur, RangEquipe = joueurQuiFaitOffensivement, Stats = new Statistiques.StatistiquesJoueur(0) { BallesPerdues = 1 } });

				rep.ActionPrecedente = PerdreBalle;
				// The pending statistics are applied through rep.ActionPrecedente, so
				// ActionPrecedente must be assigned first.
				rep.ActionPrecedente.AjouterLesStatistiques();

				// One referee is chosen and used for both the whistle and the travelling
				// announcement.
				LibMETIER.Matchs.Joue.Arbitres.ArbitreMatch ArbitreChoisi = req.Parent.RechercherLArbitreQuiVaSiffler(PerdreBalle);
				req.Parent.AjouterUnCoupDeSifflet(ArbitreChoisi, req.Parent.BallonDuMatch.GetEnCours() - 1, req.Parent.BallonDuMatch.GetEnCours() - 1, req.JoueurConcerne.GetLastPosition());
				Systemes.ElementsSystemes.Arbitres.AnnoncerMarcherArbitre ElementDaction = new Systemes.ElementsSystemes.Arbitres.AnnoncerMarcherArbitre(req.JoueurConcerne, joueurQuiFaitOffensivement);
				req.Parent.AjouterAnnonceArbitre(ArbitreChoisi, ElementDaction);

				// Logged as BALLE_PERDUE in the bounding coefficients for the concerned player's
				// team.
				req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, LibMETIER.Matchs.Joue.CoefficientLastActionType.BALLE_PERDUE);
				if (req.Parent.IsEquipeIA(joueurQuiFaitOffensivement))
					req.Parent.FaireLesChangementsDeLIA();
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("PerdreUneBalle"));
			}
			return rep;
		}

		/// <summary>
		/// Fautes volontaires
		/// </summary>
		/// <param name="req"></param>
		/// <param name="rep"></param>
		/// <returns></returns>
		public LibMETIER.Matchs.RepFaitTonBoulotJoueur FaireUneFauteOffensive(int JoueurSurLequelJeFaisFaute, LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req, LibMETIER.Matchs.RepFaitTonBoulotJoueur rep)
		{
			try
			{
				//On cherche l'index du joueur fautif et du joueur défenseur provoquant la faute
				byte rangEquipDefensif = req.Parent.GetRangEquipeQuiDefend();

				// The fouling player is searched in the team with the ball, and the provoked
				// player in the defending team.
				byte joueurQuiFaitOffensivement = req.Parent.GetRangEquipeQuiALaBalle();
				int indexJoueurFautif = 0;
				byte targetLoop = 0;
				while (targetLoop < 5 && indexJoueurFautif == 0)
				{
					if (req.Parent.Equipes[joueurQuiFaitOffensivement].Joueurs[targetLoop].ObjetJoueur.EtatCivil.IdJoueur == req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur)
						indexJoueurFautif = targetLoop + 1;
					targetLoop++;
				}
				LibMETIER.Matchs.ActionsPrecedentes.FauteOffensive Faute = new LibMETIER.Matchs.ActionsPrecedentes.FauteOffensive(false, req.Parent);
				Faute.JoueurQuiFaitLaFaute = indexJoueurFautif;
				// JoueurSurLequelJeFaisFaute is 1-based, as passed by
				// EstCeQueJeFaisUneFauteOffensive.
				Faute.JoueurQuiProvoqueLaFaute = JoueurSurLequelJeFaisFaute;
				Faute.RangEquipeDuJoueurQuiFaitLaFaute = joueurQuiFaitOffensivement;

				//Log pour le joueur qui fait la faute
				req.Parent.AjouterLogAction(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur, req.Parent.Equipes[joueurQuiFaitOffensivement].ObjetEquipe.IdEquipe, 14, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());
				// The defender's id comes from the 0-based rank, hence the - 1; that defender is
				// credited with one provoked foul.
				Faute.StatsPendings.Add(new Statistiques.StatistiquesPendings() { IdJoueur = req.Parent.Equipes[rangEquipDefensif].RechercherIdJoueurAPartirDuRang(JoueurSurLequelJeFaisFaute - 1), RangEquipe = rangEquipDefensif, Stats = new Statistiques.StatistiquesJoueur(0) { FautesProvoquees = 1 } });
				// An offensive foul counts for the attacker as both a foul and a lost ball.
				Faute.StatsPendings.Add(new Statistiques.StatistiquesPendings() { IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur, RangEquipe = joueurQuiFaitOffensivement, Stats = new Statistiques.StatistiquesJoueur(0) { Fautes = 1 , BallesPerdues = 1 } });

				rep.ActionPrecedente = Faute;
				rep.ActionPrecedente.AjouterLesStatistiques();

				LibMETIER.Matchs.Joue.Arbitres.ArbitreMatch ArbitreChoisi = req.Parent.RechercherLArbitreQuiVaSiffler(Faute);
				req.Parent.AjouterUnCoupDeSifflet(ArbitreChoisi, req.Parent.BallonDuMatch.GetEnCours() - 1, req.Parent.BallonDuMatch.GetEnCours() - 1, req.JoueurConcerne.GetLastPosition());
				// Two announcements by the same referee differ only in their boolean argument;
				// both use 50.
				req.Parent.AjouterAnnonceArbitre(ArbitreChoisi, new LibMETIER.Systemes.ElementsSystemes.Arbitres.AnnoncerFauteOffensiveArbitre(req.JoueurConcerne, req.RangEquipeDuJoueurConcerne, false, 50));
				req.Parent.AjouterAnnonceArbitre(ArbitreChoisi, new LibMETIER.Systemes.ElementsSystemes.Arbitres.AnnoncerFauteOffensiveArbitre(req.JoueurConcerne, req.RangEquipeDuJoueurConcerne, true, 50));

				//Une faute ça fatigue plus que du deplacement : on met a jour la fatigue des joueurs en defense et offense a ce moment
				req.JoueurConcerne.AjouterDerniereAction(-1, req.Parent.Score.TempsEcoule);
				// The attacker is given -1 and the defender +1, and both are stamped with the
				// current elapsed time.
				req.Parent.Equipes[rangEquipDefensif].Joueurs[JoueurSurLequelJeFaisFaute - 1].AjouterDerniereAction(1, req.Parent.Score.TempsEcoule);

				req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, LibMETIER.Matchs.Joue.CoefficientLastActionType.FAUTE);
				if (req.Parent.IsEquipeIA(joueurQuiFaitOffensivement))
					req.Parent.FaireLesChangementsDeLIA();
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("FaireUneFauteOffensive"));
			}
			return rep;
		}

		#endregion

		#region Fatigue

		/// <summary>
		/// Fatigue is lowered each call by a negative amount, starting from -0.0022 and scaled by
		/// endurance, form, the opponent's defense and speed.
		/// </summary>
		protected override void FatiguerLeJoueur(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req, double normeDeDeplacement)
		{
			double influenceVitesse = 0;
			double influenceSysTactique = 1;
			double influenceEndurance = 1;
			double fatigueMaxi = -0.0022;
			// Worked case: Forme 100 gives -0.531214 + 1.48948, about 0.958.
			double influenceForme = -0.00531214 * req.JoueurConcerne.ObjetJoueur.EtatDuJoueur.Forme + 1.48948; //CST fatigue des deplacements dans Deplacement: -0.00531214 * req.JoueurConcerne.ObjetJoueur.EtatDuJoueur.Forme + 1.48948

			influenceEndurance = InfluenceEndurance(req.JoueurConcerne.ObjetJoueur.Attributs.Attribut_endurance);
			fatigueMaxi = fatigueMaxi * influenceEndurance * influenceForme;

			byte JoueurDefendantFatigue = req.RangEquipeAdverse;
			// Uses the defense type of req.RangEquipeAdverse: types 1 and 5 give 1.1, type 3 gives
			// 0.9, and 0, 2, 4 or any other value give 1.
			switch (req.Parent.Equipes[JoueurDefendantFatigue].TypeDefense)
			{
				case 0:
					influenceSysTactique = 1;
					break;
				case 1:
					influenceSysTactique = 1.1;
					break;
				case 2: //zone 2-3
					influenceSysTactique = 1;
					break;
				case 3: //zone 3-2
					influenceSysTactique = 0.9;
					break;
				case 4: //zone 1-3-1
					influenceSysTactique = 1;
					break;
				case 5: //pressing
					influenceSysTactique = 1.1;
					break;
			}
			fatigueMaxi = fatigueMaxi * influenceSysTactique;
			// A negative norm skips InfluenceVitesse and uses a flat 0.3 instead; a norm of 0
			// still goes through InfluenceVitesse.
			if (normeDeDeplacement >= 0)
			{
				influenceVitesse = InfluenceVitesse(normeDeDeplacement);
				fatigueMaxi = fatigueMaxi * influenceVitesse;
			}
			else
				fatigueMaxi *= 0.3;
			// The result is negative, so Fatigue goes down: with every factor at 1 it drops by
			// 0.0022 per call.
			req.JoueurConcerne.Fatigue += fatigueMaxi;
		}

		#endregion
	}
}
