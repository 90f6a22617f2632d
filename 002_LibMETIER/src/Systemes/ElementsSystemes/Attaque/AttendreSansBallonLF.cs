using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    /// <summary>
    /// Un joueur attend pendant les lancers francs en regardant la position donnée ; au dernier
    /// lancer, il se tient prêt à aller au rebond.
    /// </summary>
    public class AttendreSansBallonLF : AttendreSansBallon
    {
        private readonly Position _positionARegarder;
        private readonly bool _isDernierLancer;

        public override int ValeurInteger => 12;

        public AttendreSansBallonLF(Position position_a_regarder, bool is_dernier_lancer)
        {
            _positionARegarder = position_a_regarder;
            _isDernierLancer = is_dernier_lancer;
            IsAttenteStricte = true;
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            return new AnimationToDisplay(_isDernierLancer ? Representations_CONSTANTES.AttendreSansBallonDef : Representations_CONSTANTES.AttendreSansBallon, 1f, _positionARegarder);
        }
    }
}
