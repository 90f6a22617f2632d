///
/// Ce service gere les logos des équipes.
/// Les logos étant des images, les fonctions pour les récupérer seront retrouvées dans le projet LibSVC et non LibMETIER comme les autres objets.
///

using LibCONSTANTES.Competitions.Clubs;
using LibDAO.Images;
using LibMETIER;
using LibMETIER.Images;
using LibMETIER.Equipes.Clubs;


using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;


namespace LibSVC.Images
{
    /// <summary>
    /// Static service that builds team crests from shape, pattern, outline and symbol resources and
    /// stores them; every failure is logged through Monitoring and not rethrown.
    /// </summary>
    public static class LogoEquipe_SVC
    {
        #region Constantes

        private const string nomClasse = "LogoEquipe_SVC";

        #endregion

        /// <summary>
        /// Cette fonction va créer les logos de toutes les équipes via l'auto générateur
        /// </summary>
        /// <param name="path_folder"></param>
        /// <param name="nom_bdd"></param>
        public static void CreationLogoToutesEquipes(string path_folder = "", string nom_bdd = "")
        {
            try
            {
                Stopwatch watch = new Stopwatch();

                System.Console.WriteLine(" ");
                System.Console.WriteLine("===");
                System.Console.WriteLine("Starting logos' generation (" + nom_bdd + ")");
                System.Console.WriteLine("===");
                System.Console.WriteLine(" ");

                watch.Start();

                // On récupère les différents groupes d'images
                List<RessourceGenerationImage> formes = RessourcesGenerationImages_SVC.RechercherTouteLesRessourcesDunType((int)RessourceGenerationImage.TypeDeRessourceGenerationImage.Forme);
                List<RessourceGenerationImage> symboles = RessourcesGenerationImages_SVC.RechercherTouteLesRessourcesDunType((int)RessourceGenerationImage.TypeDeRessourceGenerationImage.Symbole);
                // On recupere toutes les équipes pour connaitre les couleurs
                List<EquipeClub> ListeTousLesClubs = LibDAO.Equipes.Clubs.EquipeClub_DAO.RechercherToutesLesEquipes();

                // All stored crests are deleted before any new one is made, so if generation fails
                // partway, only the crests made before the failure remain stored.
                Logos_Equipes_DAO.SupprimerTousLesLogosEquipes();

                ///Création de tous les logos
                foreach (EquipeClub equipe in ListeTousLesClubs)
                {
                    // Only active clubs get a crest; inactive clubs lose theirs to the deletion
                    // above and get no new one.
                    if ((equipe.IsEquipeActive == true))
                    {
                        // Resources are read from path_folder, and the finished images are written
                        // to its images/logos/Clubs subfolder.
                        LogoEquipe_SVC.CreerLogoAleatoireEquipe(formes, symboles, equipe, path_folder, System.IO.Path.Combine(path_folder, @"images/logos/Clubs"));
                    }
                }

                watch.Stop();
                
                System.Console.WriteLine("Logos' generation finished");
                System.Console.WriteLine("Execution time : " + watch.Elapsed);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a caller cannot tell a full run from a
                // partial one.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CreationLogoToutesEquipes"));
            }
        }

        /// <summary>
        /// Fonction qui va créer le logo d'une équipe
        /// </summary>
        /// <param name="formes"></param>
        /// <param name="symboles"></param>
        /// <param name="equipe"></param>
        /// <param name="path_folder_resources"></param>
        /// <param name="path_folder_save"></param>
        public static void CreerLogoAleatoireEquipe(List<RessourceGenerationImage> formes, List<RessourceGenerationImage> symboles, EquipeClub equipe, string path_folder_resources = "", string path_folder_save = "")
        {
            try
            {
                // A new Random is created on every call, so calls made close together may share a
                // seed and give the same choices.
                System.Random random = new Random();

                // création du logo de l'équipe
                LogoEquipe logo = new LogoEquipe(equipe.IdEquipe);
                // The crest colours are taken from the team's home and away colours, in that
                // order.
                logo.Couleurs = new List<int>() { equipe.CouleurHome, equipe.CouleurAway };

                // On sélectionne une forme aléatoire
                RessourceGenerationImage forme = null;

                int num_choix = 0;
                // Special shapes are dropped for teams outside championship 71, so several draws
                // may be needed; after 30 tries a plain random shape is used even if it is
                // special.
                while (forme == null && num_choix < 30) // On tente 30 fois de générer forme pour l'équipe (car certaines formes ne sont possible qu'une fois sur X, il ne s'agit pas d'élimination réelle)
                {
                    // The upper bound of Random.Next is exclusive, so every shape in the list can
                    // be drawn. An empty list makes this throw.
                    forme = formes[random.Next(0, formes.Count)];

                    // Conditions spéciales pour certaines forme (reservée à certaines compétitions)
                    if (forme.NomImage == "forme11" || forme.NomImage == "forme12" || forme.NomImage == "forme13" || forme.NomImage == "forme14")
                    {
                        // On réduit les chances que ce soit une forme spéciale
                        if (equipe.ChampionnatId != CompetitionConstantes.COMPETITION_NCAA)
                        {
                            // Setting null forces another draw in the while loop.
                            forme = null;
                        }
                        else if (equipe.NomCourtEquipe.Length > 0 && equipe.NomCourtEquipe[0] == 's')
                        {
                            // In championship 71 the first letter of the short name chooses the
                            // special shape, so any of the four special draws leads to the same
                            // shape for a given team.
                            forme = formes.Where(u => u.NomImage == "forme11").FirstOrDefault();
                        }
                        else if (equipe.NomCourtEquipe.Length > 0 &&  equipe.NomCourtEquipe[0] == 'c')
                        {
                            forme = formes.Where(u => u.NomImage == "forme12").FirstOrDefault();
                        }
                        else if (equipe.NomCourtEquipe.Length > 0 &&  equipe.NomCourtEquipe[0] == 'o')
                        {
                            forme = formes.Where(u => u.NomImage == "forme13").FirstOrDefault();
                        }
                        else if (equipe.NomCourtEquipe.Length > 0 &&  equipe.NomCourtEquipe[0] == 'b')
                        {
                            forme = formes.Where(u => u.NomImage == "forme14").FirstOrDefault();
                        }
                        else
                        {
                          // A team in championship 71 whose short name starts with none of the
                          // four letters gets a random non-special shape, picked by ordering on
                          // fresh Guids.
                          forme = formes.Where(u => u.NomImage != "forme11" && u.NomImage != "forme12" && u.NomImage != "forme13" && u.NomImage != "forme14").OrderBy(u => Guid.NewGuid()).FirstOrDefault();
                        }
                    }

                    num_choix++;
                }
                // Si on n'est pas parvenu à trouver une forme pour l'équipe, on assigne une forme au hasard quand même. 
                if (forme == null)
                {
                    // This fallback skips the special-shape rule, so a team outside championship
                    // 71 can still end up with a special shape here.
                    forme = formes[random.Next(0, formes.Count)];
                }

                logo.Forme = forme;
                // Resource paths are set on the shared resource objects themselves, so every team
                // that draws the same shape, pattern or symbol shares these instances.
                logo.Forme.PathFolder = path_folder_resources;

                // On sélectionne le motif de la forme aléatoire
                List<RessourceGenerationImage> motifs = RessourcesGenerationImages_SVC.RechercherTouteLesMotifsLiesAUneForme(logo.Forme.Id);
                // An empty pattern list makes this throw.
                logo.Motif = motifs[random.Next(0, motifs.Count)];
                logo.Motif.PathFolder = path_folder_resources;

                // On sélectionne l'outline de la forme aléatoire
                logo.Outline = RessourcesGenerationImages_SVC.RechercherOutlineLieAUneForme(logo.Forme.Id);
                // This throws if the shape has no outline; the exception is logged and no crest is
                // saved for that team.
                logo.Outline.PathFolder = path_folder_resources;

                // On sélectionne un logo de symbole aléatoire
                logo.Symbole = symboles.Count > 0 ? symboles[random.Next(0, symboles.Count)] : null;
                if (logo.Symbole != null)
                    logo.Symbole.PathFolder = path_folder_resources;

                logo.PathFolder = path_folder_resources;

                // Truquer les couleurs du logo
                LogoEquipe_SVC.TruquerLesCouleursDuLogo(logo);

                // Enregistrement de l'image de sorite
                logo.GetImage();
                // The image is built from the resource folder first, and only then is PathFolder
                // switched to the save folder; swapping these two steps would load the resources
                // from the wrong place.
                logo.PathFolder = path_folder_save;
                logo.SaveImage(equipe.AbrevLogo);

                // Enregistrement en base de donnée
                Logos_Equipes_DAO.AjouterLogoEquipe(logo, DateTime.Now);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CreerLogoAleatoireEquipe"));
            }
        }

        /// <summary>
        /// Fonction prévue pour truquer les couleurs des logos de certaines équipes (désactivée, elle ne fait rien)
        /// </summary>
        /// <param name="logo"></param>
        public static void TruquerLesCouleursDuLogo(LibMETIER.Images.LogoEquipe logo)
        {
            // desactivé non utilisé
        }

        /// <summary>
        /// Permet l'ajout en bdd du logo d'un club (le logo doit deja avoir ete crée)
        /// </summary>
        /// <param name="logo"></param>
        public static void AjouterLogoEquipe(LibMETIER.Images.LogoEquipe logo, DateTime time)
        {
            LibDAO.Images.Logos_Equipes_DAO.AjouterLogoEquipe(logo, time);
            // Saving a crest through this method also overwrites the team's colours with the
            // crest's colours.
            LibDAO.Equipes.Equipe_DAO.ModifierLesCouleursEquipe(logo.IdEquipe, logo.Couleurs);
        }

        /// <summary>
        /// Permet la recherche du logo d'un club(idequipe) en BDD
        /// </summary>
        /// <param name="idEquipe"></param>
        /// <returns></returns>
        public static LibMETIER.Images.LogoEquipe RechercherLogoEquipe(int idEquipe)
        {
            return LibDAO.Images.Logos_Equipes_DAO.RechercherLogoEquipe(idEquipe);
        }

        /// <summary>
        /// Permet la suppression en bdd du logo d'un club ciblé par son idéquipe
        /// </summary>
        /// <param name="logo"></param>
        public static void SupprimerLogoEquipe(LibMETIER.Images.LogoEquipe logo)
        {
            LibDAO.Images.Logos_Equipes_DAO.SupprimerLogoEquipe(logo);
        }
    }
}
