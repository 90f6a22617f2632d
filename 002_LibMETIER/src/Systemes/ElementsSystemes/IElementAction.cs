using System.Xml.Serialization;
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;

namespace LibMETIER.Systemes.ElementsSystemes
{
	/// <summary>
	/// Description résumée de IElementAction.
	/// </summary>
	[XmlRootAttribute("IElementSysteme", Namespace="BPM2014_METIER.Systemes.ElementsSystemes", IsNullable=false)]
	[XmlInclude(typeof(FondamentalBasket))]
	public class IElementAction
	{
		/// <summary>
		/// Indique si le joueur doit posséder la balle
		/// </summary>
		[XmlElement("dplb123456")]
		public virtual bool DoitPossederLaBalle { get; set; }

		/// <summary>
		/// Dplacement jusqu'à la prochaine action ? Auxquels cas on ajoue la fatigue calculée à partir d'un differentiel d'instant comme pour un Dplt hors terrain
		/// </summary>
		[XmlElement("dpddqlb123456")]
		public virtual bool EstCeQuIlYaUnDeplacementDansLAction { get; set; }

		/// <summary>
		/// Le nombre de ticks à l'instant T début de l'action
		/// </summary>
		[XmlIgnore]
		public int NbTicksAuDebutDeLAction { get; set; }

		/// <summary>
		/// Le nombre d'itérations avant changement du verouillage du moteur d'animation du match (depuis le dernier appuit sur le bouton) ou 0 si jamais de verouillage
		/// </summary>
		[XmlIgnore]
		public int NombreIterations { get; set; }

		/// <summary>
		/// Si vrai, il ne faut garder qu'une position fixe pour l'humain correspondant. Il faut à partir de là, relancer la méthode de calcul d'actions
		/// </summary>
		[XmlIgnore]
		public bool NePasEffectuerLAction { get; set; }

		/// <summary>
		/// Oblige l'ajout du commentaire du coup (toujours indiquer la bonne durée de l'action que l'on est amené a écrire dans ce coup
		/// </summary>
		[XmlIgnore]
		public bool ForcerCommentaire { get; set; }

		/// <summary>
		/// Effectue les changements temporaires, et confirme les changements dans les étatsHumain (utiliser AjouterPosition au lieu de AJouterEtatHumain)
		/// </summary>
		/// <param name="reqFaitTonBoulot"></param>
		public virtual RepFaitTonBoulot FaisTonBoulot(LibMETIER.Matchs.Reqs.ReqFaitTonBoulot reqFaitTonBoulot)
		{
			// The base does nothing and returns null; derived classes cast this result, so
			// overrides are expected to supply it.
			return null;
		}

		/// <summary>
		/// Effectue les changements temporaires, et confirme les changements dans les étatsHumain (utiliser AjouterPosition au lieu de AJouterEtatHumain) : DOIT retourner ActionEncoreRapide = false
		/// </summary>
		public virtual RepFaitTonBoulot FaisTonBoulotRapidement(LibMETIER.Matchs.Reqs.ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
		{
			return null;
		}

		/// <summary>
		/// Retourne un tableau contenant TOUTES les positions estimées à partir de la position initiale passée en paramètre
		/// </summary>
		public virtual System.Collections.Generic.List<double>[] PositionsEstimees(LibTRANSVERSE.Classes.Position _positionInitiale)
		{
			return null;
		}

		/// <summary>
		/// Retourne la durée de l'action en supposant qu'on n'attend pas de changements sur la position avant 
		/// </summary>
		public virtual int DureeElementEnTicks(LibTRANSVERSE.Classes.Position _positionInitiale)
		{
			// 0 ticks in the base, so callers looping up to this value get a single step.
			return 0;
		}

		/// <summary>
		/// Retourne l'interface graphique associée a l'élément du systeme, et l'animation à utiliser
		/// </summary>
		/// <param name="humain"></param>
		/// <param name="matchParent"></param>
		/// <param name="match_en_cours"></param>
		/// <returns></returns>
		public virtual LibTRANSVERSE.Classes.AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
		{
			// With the ball, the waiting-with-ball animation is shown, otherwise the plain waiting
			// one; both face the current target basket.
			if (this.DoitPossederLaBalle)
				return new LibTRANSVERSE.Classes.AnimationToDisplay(LibCONSTANTES.Matchs.Representations_CONSTANTES.AttendreAvecBallonInterieurDroite, 1.0f, new LibTRANSVERSE.Classes.Position(matchParent.GetPositionCible(matchParent.Score.IsDroite)));
			else
				return new LibTRANSVERSE.Classes.AnimationToDisplay(LibCONSTANTES.Matchs.Representations_CONSTANTES.AttendreSansBallon, 1.0f, new LibTRANSVERSE.Classes.Position(matchParent.GetPositionCible(matchParent.Score.IsDroite)));
		}

		/// <summary>
		/// Animation choisie pour l'élément
		/// </summary>
		[XmlIgnore]
		public LibTRANSVERSE.Classes.AnimationDetails _AnimationChoisie = LibCONSTANTES.Matchs.Representations_CONSTANTES.AttendreSansBallon;

		/// <summary>
		/// Retourne True si il faut afficher le ballon dans l'anim proposée par argument
		/// </summary>
		public virtual bool EstCeQueLaBalleEstVisibleDansLAnim(int match_en_cours)
		{
			return true;
		}
	}
}
