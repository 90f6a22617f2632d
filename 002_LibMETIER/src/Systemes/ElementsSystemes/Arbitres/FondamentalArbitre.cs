#region

using System.Xml.Serialization;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;

#endregion

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    /// <summary>
    /// Every referee action type must be listed with XmlInclude here, or XmlSerializer cannot write
    /// or read it through a base-typed reference.
    /// </summary>
    [XmlRoot("FondamentalArbitre", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres",
        IsNullable = false)]
    [XmlInclude(typeof(AttendreAvecBallonArbitre))]
    [XmlInclude(typeof(AttendreSansBallonArbitre))]
    [XmlInclude(typeof(DeplacementSansBallonArbitre))]
    [XmlInclude(typeof(PasseAUnJoueur))]
    [XmlInclude(typeof(ReceptionPasseJoueur))]
    [XmlInclude(typeof(DeplacementAvecBallonArbitre))]
    [XmlInclude(typeof(AnnoncerMarcherArbitre))]
    [XmlInclude(typeof(SifflerArbitre))]
    [XmlInclude(typeof(AnnoncerFauteDefensiveArbitre))]
    [XmlInclude(typeof(AnnoncerFauteOffensiveArbitre))]
    [XmlInclude(typeof(AnnoncerRepriseDeDribblesArbitre))]
    [XmlInclude(typeof(AnnoncerSensPossessionArbitre))]
    public class FondamentalArbitre : FondamentalBasket
    {
        //Cet attribut n'est pas réellement une action en tant que telle.
        //Il est créée à chaque fois que toute action doit être annulée
        //Elle permet de ne pas laisser en  file d'attente les différentes actions
        public bool CanBeDeleted { get; set; }

        /// <summary>
        /// Actions default to deletable when a pending queue is cleared; subclasses that must
        /// survive a cancellation reset CanBeDeleted to false.
        /// </summary>
        public FondamentalArbitre()
        {
            CanBeDeleted = true;
        }
    }
}
