using System;
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.ActionsFutures
{
    /// <summary>
    /// L'entre-deux au centre du terrain qui ouvre le match : chacun prend sa première place (les
    /// deux cinq autour du rond central, les bancs, les coachs, les arbitres), le meilleur sauteur
    /// gagne le ballon pour son équipe, l'autre équipe aura la prochaine possession alternée, puis
    /// le chronomètre part et l'équipe qui a le ballon le monte.
    /// </summary>
    public class EntreDeuxMilieuDeTerrain : ActionFuture
    {
        /// <summary>
        /// Place des cinq joueurs d'une équipe qui attaque vers la droite, par rapport au centre du
        /// terrain : le sauteur au rond, puis les autres dans sa moitié ; l'équipe qui attaque vers
        /// la gauche les prend en miroir.
        /// </summary>
        private static readonly double[,] PLACES_AUTOUR_DU_ROND = { { -0.5, 0 }, { -2.5, -3.0 }, { -2.5, 3.0 }, { -5.0, -1.5 }, { -5.0, 1.5 } };

        /// <summary>
        /// Place des arbitres : le premier lance le ballon au centre, les autres sur les touches.
        /// </summary>
        private static readonly double[,] PLACES_DES_ARBITRES = { { 14.0, 6.0 }, { 14.0, 15.8 }, { 14.0, -0.8 } };

        public EntreDeuxMilieuDeTerrain(MatchJoue _parent) : base(_parent) { }

        public override void MettreEnPlaceLAction()
        {
            try
            {
                int[] sauteurs = new int[] { ChercherLeSauteur(0), ChercherLeSauteur(1) };
                byte gagnant = GagnerLEntreDeux(sauteurs);
                Parent.Score.EquipeQuiPossedeLaBalle = gagnant;
                Parent.Score.BalleRemiseEnJeu = Match.GetEquipeAutre(gagnant);

                Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();
                PlacerLesJoueurs(sauteurs, gagnant);
                PlacerLesArbitres();
                Parent.AjouterUnePositionAuxRemplacants();
                Parent.AjouterUnePositionAuxCoachs();

                Position centre = new Position(Terrain_CONSTANTES.DimensionDemiTerrainLargeur, Terrain_CONSTANTES.DimensionTerrainHauteur / 2d);
                Parent.BallonDuMatch.AjouterPosition(centre, Ballon.DEFAULT_TAILLE_BALLON, Ballon.BallonEtatUID.eSansAction, true, null);

                new Reset24Secondes().AppliquerLEvenement(Parent);
                new RemettreTempsADefiler().AppliquerLEvenement(Parent);

                Parent.MettreEnPlaceLaMonteeDeBalle(Parent.ChercherUnSystemeAAppliquer());
                Parent.EtatDuMatch = MatchJoue.CONSTANTE_AUCUN_EVT;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("MettreEnPlaceLAction"));
            }
        }

        /// <summary>
        /// Le sauteur d'une équipe : parmi ses cinq, le plus grand, sa détente comptant pour deux
        /// centimètres par point.
        /// </summary>
        private int ChercherLeSauteur(byte rang_equipe)
        {
            int sauteur = 0;
            double meilleurSaut = double.MinValue;
            for (int i = 0; i < 5; i++)
            {
                double saut = Portee(Parent.Equipes[rang_equipe].Joueurs[i]);
                if (saut > meilleurSaut)
                {
                    meilleurSaut = saut;
                    sauteur = i;
                }
            }
            return sauteur;
        }

        private static double Portee(JoueurMatchJoue joueur)
        {
            return joueur.ObjetJoueur.EtatCivil.Taille + 2d * joueur.ObjetJoueur.Attributs.DetenteMatch;
        }

        /// <summary>
        /// L'équipe qui gagne l'entre-deux : chaque sauteur tire sa portée plus un aléa de 0 à 20
        /// ; à égalité, l'équipe à domicile.
        /// </summary>
        private byte GagnerLEntreDeux(int[] sauteurs)
        {
            double saut0 = Portee(Parent.Equipes[0].Joueurs[sauteurs[0]]) + Parent.Aleatoire.Next(0, 21);
            double saut1 = Portee(Parent.Equipes[1].Joueurs[sauteurs[1]]) + Parent.Aleatoire.Next(0, 21);
            return saut1 > saut0 ? (byte)1 : (byte)0;
        }

        /// <summary>
        /// Les deux cinq autour du rond central, chacun dans la moitié qu'il défend, tournés vers le
        /// ballon.
        /// </summary>
        private void PlacerLesJoueurs(int[] sauteurs, byte gagnant)
        {
            Position centre = new Position(Terrain_CONSTANTES.DimensionDemiTerrainLargeur, Terrain_CONSTANTES.DimensionTerrainHauteur / 2d);
            for (byte rang = 0; rang < 2; rang++)
            {
                // L'équipe qui a le ballon attaque du côté IsDroite, l'autre du côté opposé.
                bool attaqueADroite = rang == gagnant ? Parent.Score.IsDroite : !Parent.Score.IsDroite;
                int sens = attaqueADroite ? 1 : -1;
                int place = 1;
                for (int i = 0; i < 5; i++)
                {
                    int p = i == sauteurs[rang] ? 0 : place++;
                    Position position = new Position(centre.X + sens * PLACES_AUTOUR_DU_ROND[p, 0], centre.Y + PLACES_AUTOUR_DU_ROND[p, 1]);
                    Parent.Equipes[rang].Joueurs[i].AjouterPosition(position, new Position(centre), new AttendreSansBallon());
                }
            }
        }

        private void PlacerLesArbitres()
        {
            Position centre = new Position(Terrain_CONSTANTES.DimensionDemiTerrainLargeur, Terrain_CONSTANTES.DimensionTerrainHauteur / 2d);
            for (int i = 0; i < Parent.Arbitres.Count; i++)
            {
                int place = Math.Min(i, PLACES_DES_ARBITRES.GetLength(0) - 1);
                Parent.Arbitres[i].AjouterPosition(new Position(PLACES_DES_ARBITRES[place, 0], PLACES_DES_ARBITRES[place, 1]), new Position(centre), new AttendreSansBallonArbitre());
            }
        }
    }
}
