/*
 * Keeps one venue's state as three XML trees in memory and reads or edits them through typed
 * getters and setters. The trees are: properties (signs, screens, dressing rooms, refreshment
 * stands, shops, entertainment and two crowns of eight stands), attendance (match count, latest
 * figures and running averages) and takings. An instance is filled in one of four ways: from a
 * decompressed DYN_salle row, from a reader already on a row, from raw XML strings, or from the
 * static builders when the team id is 0. Callers change values through the setters and read the
 * edited trees back as text through the three string properties. The static init methods build
 * default trees, either from a division number or from a seating capacity, budget and championship
 * renown.
 */
using LibCONSTANTES.Competitions.Clubs;
using LibMETIER.Competitions;
using LibMETIER.Equipes.Clubs;
using System;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Data.SQLite;
using System.Data.Common;
using System.Collections.Generic;

using LibBDD;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Equipes;
using System.Globalization;
using UnityEngine;
using LibMETIER.IHM;

namespace LibMETIER.Equipes.Salle
{

    public class SalleXML
    {
        private const string nomClasse = "SalleXML";

        /// <summary>
        /// The three parsed trees behind every accessor. Each stays null when the stored properties
        /// text is empty. Any getter or setter then throws NullReferenceException, and only some of
        /// them catch and log it.
        /// </summary>
        private XElement proprietesXML = null, affluenceXML = null, recettesXML = null;

        /// <summary>
        /// Used by nearly every numeric parse and many writes so that the decimal mark is always
        /// '.'. For example, the default beer price 2.5 is stored as "2.5" whatever the machine's
        /// regional settings. Being public and static, a reassignment changes parsing for every
        /// instance at once.
        /// </summary>
        public static CultureInfo cultureInfo = System.Globalization.CultureInfo.InvariantCulture;
        
        /// <summary>
        /// Serializes the current tree, including any changes made through the setters, back to
        /// text. An empty string stands for a tree that was never loaded.
        /// </summary>
        public string ProprietesStr { get { if (proprietesXML != null) return proprietesXML.ToString(); else return String.Empty; } }
        public string AffluenceStr { get { if (affluenceXML != null) return affluenceXML.ToString(); else return String.Empty; } }
        public string RecettesStr { get { if (recettesXML != null) return recettesXML.ToString(); else return String.Empty; } }

        private string nom_salle;
        public string NomSalle { get { return nom_salle; } set{ nom_salle = value; } }

        private int idEquipe;
        public int IdEquipe { get { return idEquipe; } set { idEquipe = value; } }

        private int _id_salle;
        public int IdSalle { get { return _id_salle; } set { _id_salle = value; } }

        /// <summary>
        /// Only the three loading constructors assign this, and there is no setter. The team-id-0
        /// path never copies it, so it stays 0 there.
        /// </summary>
        private int id_ville;
        public int IdVille { get { return id_ville; } }

        public bool AffluencesFaites { get; set; }

        /// <summary>
        /// Loads the venue for a team. Team id 0 builds the in-memory default through
        /// initDefaultSalle; any other id reads the DYN_salle row whose id_salle matches. Any
        /// exception is logged through Monitoring and swallowed, leaving whatever fields were set
        /// before it. Callers must not assume the trees are non-null afterwards.
        /// </summary>
        public SalleXML(int idEquipe, int id_salle)
        {
            try
            {
                IdEquipe = idEquipe;
                IdSalle = id_salle;

                // Team id 0 never touches the database. Only the name and the three trees are
                // copied from the default object, so IdVille keeps its initial 0.
                if (idEquipe == 0)
                {
                    // initDefaultSalle returns null when building fails. The next line then
                    // throws, and the catch below logs it with every tree still null.
                    SalleXML temp = initDefaultSalle(0, id_salle);
                    nom_salle = temp.NomSalle;
                    this.proprietesXML = temp.proprietesXML;
                    this.affluenceXML = temp.affluenceXML;
                    this.recettesXML = temp.recettesXML;
                }
                else
                {
                    // Item1 is the connection used for the query. Item2 decides, after the read,
                    // whether the current connection is reset.
                    DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                    // The salle id is bound as a parameter instead of being concatenated into the
                    // SQL text.
                    using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_salle WHERE id_salle = @id_salle", dbInfos.Item1))
                    {
                        command.Parameters.AddWithValue("@id_salle", _id_salle);
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            // Every returned row overwrites the fields, so if several rows share
                            // the id the last one read wins. No row at all leaves every tree null,
                            // the name unset and IdVille at 0.
                            while (reader.Read())
                            {
                                // The columns hold compressed text. The decompressed properties
                                // column alone decides whether the row counts as a populated
                                // venue.
                                String test = LibTRANSVERSE.Helper.String_Utils.DecompressString(Convert.ToString(reader["propriete"]));

                                // An empty properties text skips all three trees and the name,
                                // even if the other columns hold data. Every accessor then meets a
                                // null tree.
                                if(test.Length > 0)
                                {
                                    this.proprietesXML = XElement.Parse(test);
                                    this.affluenceXML = XElement.Parse(LibTRANSVERSE.Helper.String_Utils.DecompressString(Convert.ToString(reader["affluence"])));
                                    this.recettesXML = XElement.Parse(LibTRANSVERSE.Helper.String_Utils.DecompressString(Convert.ToString(reader["recettes"])));
                                    nom_salle = Convert.ToString(reader["nom_stade"]);
                                }
                                // The town id is read even for a row whose properties text was
                                // empty.
                                id_ville = Convert.ToInt32(reader["id_ville"]);
                            }
                            reader.Close();
                        }
                    }

                    // The reset happens only after the reader and command using blocks have
                    // closed, so it never runs while the reader is still open.
                    if (dbInfos.Item2)
                    {
                        Connexion_Bdd.resetCurrentSQLiteConnection();
                    }
                }
            }
            catch (Exception e)
            {
                // The message joins the runtime type and the current method name. The half-built
                // object is still returned to the caller.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }   
        }

        /// <summary>
        /// Builds the venue from a reader that the caller has already advanced to a row; this
        /// constructor neither advances nor closes it. The team id is not read and stays 0.
        /// Failures are logged and swallowed, so a missing or malformed column leaves every later
        /// field at its default.
        /// </summary>
        public SalleXML(SQLiteDataReader r2)
        {
            try
            {
                // The name is read before the properties test. Unlike the id-based constructor, it
                // is kept even when the properties column is empty.
                nom_salle = Convert.ToString(r2["nom_stade"]);
                String test = LibTRANSVERSE.Helper.String_Utils.DecompressString(Convert.ToString(r2["propriete"]));
                // As in the id-based constructor, an empty properties text leaves all three trees
                // null, whatever the other two columns hold.
                if(test.Length > 0)
                {
                    this.proprietesXML = XElement.Parse(test);
                    this.affluenceXML = XElement.Parse(LibTRANSVERSE.Helper.String_Utils.DecompressString(Convert.ToString(r2["affluence"])));
                    this.recettesXML = XElement.Parse(LibTRANSVERSE.Helper.String_Utils.DecompressString(Convert.ToString(r2["recettes"])));
                }
                // The ids are read after the trees. A decompression or parse failure above leaves
                // IdSalle and IdVille at 0.
                _id_salle = Convert.ToInt32(r2["id_salle"]);
                id_ville = Convert.ToInt32(r2["id_ville"]);
            }
            catch (Exception e)
            {
                // The exception is logged, and the object is returned with whatever was set before
                // the failure.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Builds the venue from XML text that is already decompressed; initDefaultSalle uses this
        /// constructor. Nothing is caught here, so a null string or malformed XML throws to the
        /// caller.
        /// </summary>
        public SalleXML(int id_equipe, int id_salle, string nom, string proprieteXML, string affluenceXML1, string recettesXML1, int id_ville)
        {
            this.idEquipe = id_equipe;
            this._id_salle = id_salle;
            this.nom_salle = nom;
            this.id_ville = id_ville;

            // All three texts must be non-empty or none is parsed, so the trees are either all set
            // or all null. A null argument throws at its Length check.
            if (proprieteXML.Length > 0 && affluenceXML1.Length > 0 && recettesXML1.Length > 0)
            {
                this.proprietesXML = XElement.Parse(proprieteXML);
                this.affluenceXML = XElement.Parse(affluenceXML1);
                this.recettesXML = XElement.Parse(recettesXML1);
            }
        }

        #region STADE

        public string getStadiumName()
        {
            return nom_salle;
        }

        #region PANNEAUX

        /// <summary>
        /// Returns the gamme attribute of panneaux as an integer; the init builders write 0, 1 or
        /// 2. Throws if the element or attribute is missing or the tree was never loaded.
        /// </summary>
        public int getPanneauGamme()
        {
            return Int32.Parse(proprietesXML.Element("panneaux").Attribute("gamme").Value);
        }
        #endregion

        #region ECRANS
        /// <summary>
        /// nbEcrans is parsed as a Decimal with the invariant culture. The integers 0, 1 and 2
        /// written by the builders read back as whole values.
        /// </summary>
        public Decimal getNbEcran()
        {
            return Decimal.Parse(proprietesXML.Element("ecrans").Attribute("nbEcrans").Value, cultureInfo);
        }
        #endregion

        #region VESTIAIRES
        /// <summary>
        /// equipe names a child of vestiaires; the builders create only "locaux" and "visiteurs".
        /// Presence is true only for the exact text "True", which Boolean.TrueString and
        /// bool.ToString() both produce. Any other text, lowercase "true" included, reads as false.
        /// </summary>
        public bool getVestiairePresenceCasiers(String equipe)
        {
            if (!proprietesXML.Element("vestiaires").Element(equipe).Element("casiers").Attribute("presence").Value.Equals(Boolean.TrueString))
                return false;
            return true;
        }
        /// <summary>
        /// Same exact-"True" presence test, applied to the jacuzzis entry of the given side.
        /// </summary>
        public bool getVestiairePresenceJacuzzis(String equipe)
        {
            if (!proprietesXML.Element("vestiaires").Element(equipe).Element("jacuzzis").Attribute("presence").Value.Equals(Boolean.TrueString))
                return false;
            return true;
        }
        /// <summary>
        /// Same exact-"True" presence test, applied to the showers entry of the given side.
        /// </summary>
        public bool getVestiairePresenceDouches(String equipe)
        {
            if (!proprietesXML.Element("vestiaires").Element(equipe).Element("douches").Attribute("presence").Value.Equals(Boolean.TrueString))
                return false;
            return true;
        }
        /// <summary>
        /// Same exact-"True" presence test, applied to the board entry of the given side.
        /// </summary>
        public bool getVestiairePresenceTableau(String equipe)
        {
            if (!proprietesXML.Element("vestiaires").Element(equipe).Element("tableau").Attribute("presence").Value.Equals(Boolean.TrueString))
                return false;
            return true;
        }
        /// <summary>
        /// Gamme values are integers. The builders pair every absent item with -1, so a missing
        /// fitting reads as -1 rather than throwing, as long as its element exists.
        /// </summary>
        public int getVestiaireGammeTableau(String equipe)
        {
            return Int32.Parse(proprietesXML.Element("vestiaires").Element(equipe).Element("tableau").Attribute("gamme").Value);
        }
        public int getVestiaireGammeDouches(String equipe)
        {
            return Int32.Parse(proprietesXML.Element("vestiaires").Element(equipe).Element("douches").Attribute("gamme").Value);
        }
        public int getVestiaireGammeCasiers(String equipe)
        {
            return Int32.Parse(proprietesXML.Element("vestiaires").Element(equipe).Element("casiers").Attribute("gamme").Value);
        }
        public int getVestiaireGammeJacuzzis(String equipe)
        {
            return Int32.Parse(proprietesXML.Element("vestiaires").Element(equipe).Element("jacuzzis").Attribute("gamme").Value);
        }

        #endregion
        #region BOUTIQUES
        /// <summary>
        /// The count is parsed as a double and then converted by Convert.ToInt32, which rounds
        /// halves to even. A stored "2.5" gives 2 and "3.5" gives 4, so decimal text written by
        /// setNbBoutiques is still accepted.
        /// </summary>
        public int getNbBoutiques()
        { 
            return Convert.ToInt32(Double.Parse(proprietesXML.Element("boutiques").Attribute("nbBoutiques").Value, cultureInfo));
        }
        /// <summary>
        /// Shop prices are stored as invariant-culture text; the builders write "50" for the shirt.
        /// </summary>
        public double getBoutiquesPrixMaillot()
        {
            return Double.Parse(proprietesXML.Element("boutiques").Attribute("prixMaillot").Value, cultureInfo);
        }
        public double getBoutiquesPrixEcharpe()
        {
            return Double.Parse(proprietesXML.Element("boutiques").Attribute("prixEcharpe").Value, cultureInfo);
        }
        public double getBoutiquesPrixCasquette()
        {
            return Double.Parse(proprietesXML.Element("boutiques").Attribute("prixCasquette").Value, cultureInfo);
        }
        public double getBoutiquesPrixBallon()
        {
            return Double.Parse(proprietesXML.Element("boutiques").Attribute("prixBallon").Value, cultureInfo);
        }
        #endregion
        #region BUVETTES
        /// <summary>
        /// Same double-then-round read as the shop count. The default 6 gives 6, and a fractional
        /// value is rounded half to even.
        /// </summary>
        public int getNbBuvettes()
        {
            return Convert.ToInt32(Double.Parse(proprietesXML.Element("buvettes").Attribute("nbBuvettes").Value, cultureInfo));
        }
        /// <summary>
        /// Refreshment prices are invariant text; the builders write 2, 2.5, 3 and 2 for soda,
        /// beer, sandwich and chips.
        /// </summary>
        public double getBuvettePrixSoda()
        {
            return Double.Parse(proprietesXML.Element("buvettes").Attribute("prixSoda").Value, cultureInfo);
        }
        public double getBuvettePrixBiere()
        {
            return Double.Parse(proprietesXML.Element("buvettes").Attribute("prixBiere").Value, cultureInfo);
        }
        public double getBuvettePrixSandwich()
        {
            return Double.Parse(proprietesXML.Element("buvettes").Attribute("prixSandwich").Value, cultureInfo);
        }
        public double getBuvettePrixFrites()
        {
            return Double.Parse(proprietesXML.Element("buvettes").Attribute("prixFrites").Value, cultureInfo);
        }
        #endregion
        #region ANIMATIONS
        /// <summary>
        /// Presence test on the exact text "True". The builders write Boolean.TrueString or
        /// FalseString, and setAnimationMascotte writes bool.ToString(); both pass this comparison
        /// correctly.
        /// </summary>
        public bool getAnimationMascotte()
        {
            if (!proprietesXML.Element("animations").Element("mascotte").Attribute("presence").Value.Equals(Boolean.TrueString))
                return false;
            return true;
        }
        /// <summary>
        /// The builders write -1 here whenever the mascot is absent, and 1 when it is present.
        /// </summary>
        public int getAnimationGammeMascotte()
        {
            return Int32.Parse(proprietesXML.Element("animations").Element("mascotte").Attribute("gamme").Value);
        }

        public bool getAnimationCheerleaders()
        {
            if (!proprietesXML.Element("animations").Element("cheerleaders").Attribute("presence").Value.Equals(Boolean.TrueString))
                return false;
            return true;
        }
        public int getAnimationGammeCheerleaders()
        {
            return Int32.Parse(proprietesXML.Element("animations").Element("cheerleaders").Attribute("gamme").Value);
        }

        public bool getAnimationSpeaker()
        {
            if (!proprietesXML.Element("animations").Element("speaker").Attribute("presence").Value.Equals(Boolean.TrueString))
                return false;
            return true;
        }
        public int getAnimationGammeSpeaker()
        {
            return Int32.Parse(proprietesXML.Element("animations").Element("speaker").Attribute("gamme").Value);
        }
        #endregion
        #region TRIBUNES
        /// <summary>
        /// Reads the crown count. updateMoyenne uses it as its loop bound, while the total getters
        /// below visit crowns 1 and 2 whatever it says.
        /// </summary>
        public int getTribuneNbCouronne()
        {
            return Int32.Parse(proprietesXML.Element("tribunes").Attribute("nbCouronne").Value);
        }
        /// <summary>
        /// Adds the capacite of the eight directions in crowns 1 and 2, sixteen lookups in all. The
        /// builders always write both crowns, so the lookups succeed even when nbCouronne is 1. For
        /// the division-1 default each crown holds 1000+1000+500+500+4×1000 = 7000, giving 14000.
        /// Any missing stand throws out of getTribuneCapacite and aborts the sum.
        /// </summary>
        public int getTribuneCapaciteTotale()
        {
            int total = 0;

            for (int i = 1; i <= 2; i++)
            {
                total += getTribuneCapacite(i, "nord");
                total += getTribuneCapacite(i, "sud");
                total += getTribuneCapacite(i, "est");
                total += getTribuneCapacite(i, "ouest");

                total += getTribuneCapacite(i, "sudEst");
                total += getTribuneCapacite(i, "sudOuest");
                total += getTribuneCapacite(i, "nordEst");
                total += getTribuneCapacite(i, "nordOuest");
            }
            return total;
        }
        /// <summary>
        /// Same sixteen-stand sweep as the capacity total, summing confort instead. Unbuilt stands
        /// carry -1 in the builders' output, so each one lowers the sum by one.
        /// </summary>
        public int getTribuneConfortTotal()
        {
            int total = 0;

            for (int i = 1; i <= 2; i++)
            {
                total += getTribuneConfort(i, "nord");
                total += getTribuneConfort(i, "sud");
                total += getTribuneConfort(i, "est");
                total += getTribuneConfort(i, "ouest");

                total += getTribuneConfort(i, "sudEst");
                total += getTribuneConfort(i, "sudOuest");
                total += getTribuneConfort(i, "nordEst");
                total += getTribuneConfort(i, "nordOuest");
            }
            return total;
        }
        /// <summary>
        /// Finds the stand by crown id and direction name; both are concatenated into the XPath
        /// text. The foreach keeps the capacite attribute of the last match. With no match, val
        /// stays null and val.Value throws NullReferenceException.
        /// </summary>
        public int getTribuneCapacite(int id, String direction)
        {
            // The id is quoted as a string in the predicate, so it matches the attribute text the
            // builders write, such as id="1".
            var res = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            XAttribute val = null;
            foreach (XElement element in res)
            {
                val = element.Attribute("capacite");
            }
            return Int32.Parse(val.Value);
        }
        /// <summary>
        /// Same lookup as getTribuneCapacite, for the confort attribute. The builders write values
        /// from -1 for an unbuilt stand up to 2.
        /// </summary>
        public int getTribuneConfort(int id, String direction)
        {
            var res = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            XAttribute val = null;
            foreach (XElement element in res)
            {
                val = element.Attribute("confort");
            }
            return Int32.Parse(val.Value);
        }
        /// <summary>
        /// A plain sum of the sixteen stand prices, not weighted by seats. For example, a
        /// division-1 default crown contributes 7.5+7.5+5+5+0+0+0+0 = 25.
        /// </summary>
        public double getTribunePrixTotal()
        {
            double total = 0;

            for (int i = 1; i <= 2; i++)
            {
                total += getTribunePrix(i, "nord");
                total += getTribunePrix(i, "sud");
                total += getTribunePrix(i, "est");
                total += getTribunePrix(i, "ouest");

                total += getTribunePrix(i, "sudEst");
                total += getTribunePrix(i, "sudOuest");
                total += getTribunePrix(i, "nordEst");
                total += getTribunePrix(i, "nordOuest");
            }
            return total;
        }
        /// <summary>
        /// Prices are parsed with the invariant culture, which is how setTribunePrix and every
        /// builder write them.
        /// </summary>
        public double getTribunePrix(int id, String direction)
        {
            var res = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            XAttribute val = null;
            foreach (XElement element in res)
            {
                val = element.Attribute("prix");
            }
            return Double.Parse(val.Value, cultureInfo);
        }
        /// <summary>
        /// Unlike the other stand getters, any failure while reading or parsing the color attribute
        /// falls back to black. Black is also the color initCouronne writes for every stand.
        /// </summary>
        public Color getTribuneColor(int id, String direction)
        {
            var res = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            try
            {
                XAttribute val = null;
                foreach (XElement element in res)
                {
                    val = element.Attribute("color");
                }

                // The attribute holds SerializableColor's text form: both the builders and
                // setTribuneColor store that type's ToString output.
                return SerializableColor.Parse(val.Value).ToColor();
            }
            catch (Exception)
            {
                return UnityEngine.Color.black; // default
            }
        }
        /// <summary>
        /// Reads one stand's latest-match attendance from the dernier section. Unlike the property
        /// getters, a missing element returns 0 instead of throwing. This keeps getAffluenceTotale
        /// working after supprimerAffluenceTribune.
        /// </summary>
        public int getAffluenceTribune(int idTribune, String direction)
        {
            // Attendance queries take dernier or moyenne as their first step, matching the layout
            // initAffluenceSalle builds.
            var res = affluenceXML.XPathSelectElements("/dernier/couronne[@id='" + idTribune + "']/" + direction);
            String val = null;
            foreach (XElement element in res)
            {
                val = element.Value;
            }
            // A null val means no element matched, as after supprimerAffluenceTribune. Any text
            // that is present must parse as an integer.
            if (val == null)
                return 0;
            return Int32.Parse(val);
        }
        /// <summary>
        /// Removes every matching latest-attendance element. Afterwards getAffluenceTribune reports
        /// 0 for that stand, and setAffluenceTribune finds nothing to write, until
        /// resetAffluenceMatch rebuilds the tree.
        /// </summary>
        public void supprimerAffluenceTribune(int idTribune, String direction)
        {
            var res = affluenceXML.XPathSelectElements("/dernier/couronne[@id='" + idTribune + "']/" + direction);
            foreach (XElement element in res)
            {
                element.Remove();
            }
        }
        /// <summary>
        /// Boolean.Parse ignores case. It accepts the lowercase "true" that XAttribute writes for a
        /// bool in the builders, and the "True" that setEtatConstructionTribune writes.
        /// </summary>
        public bool getEtatConstructionTribune(int id, String direction)
        {
            var res = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            XAttribute val = null;
            foreach (XElement element in res)
            {
                val = element.Attribute("estConstruite");
            }
            return Boolean.Parse(val.Value.ToString());
        }
        /// <summary>
        /// Same case-insensitive parse as the construction flag, for the enTravaux attribute. A
        /// missing stand throws through the null val.
        /// </summary>
        public bool getEtatTravauxTribune(int id, String direction)
        {
            var res = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            XAttribute val = null;
            foreach (XElement element in res)
            {
                val = element.Attribute("enTravaux");
            }
            return Boolean.Parse(val.Value.ToString());
        }
        /// <summary>
        /// The works duration is a whole number of days, as getDateFinTravauxTribune uses it.
        /// </summary>
        public int getTempsTravauxTribune(int id, String direction)
        {
            var res = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            XAttribute val = null;
            foreach (XElement element in res)
            {
                val = element.Attribute("tempsTravaux");
            }
            return Int32.Parse(val.Value);
        }
        /// <summary>
        /// The invariant parse reads two forms. One is the round-trip text XAttribute writes for
        /// the DateTime(1, 1, 1) placeholder in the builders; the other is the invariant general
        /// format written by setDateDebutTravauxTribune.
        /// </summary>
        public DateTime getDateDebutTravauxTribune(int id, String direction)
        {
            var res = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            XAttribute val = null;
            foreach (XElement element in res)
            {
                val = element.Attribute("dateDebutTravaux");
            }
            return DateTime.Parse(val.Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The end of works is the start date plus tempsTravaux days. A start at midnight with a
        /// duration of 14 ends at midnight 14 days later; the placeholder start with duration 0
        /// returns the placeholder itself.
        /// </summary>
        public DateTime getDateFinTravauxTribune(int couronne, string direction)
        {
            DateTime debut = this.getDateDebutTravauxTribune(couronne, direction);
            int duree = this.getTempsTravauxTribune(couronne, direction);

            return debut.AddDays(duree);
        }
        #endregion

        #region AFFLUENCE
        /// <summary>
        /// Reads a stand's running average from the moyenne section. There is no null check: a
        /// missing element leaves val null, and Int32.Parse then throws ArgumentNullException.
        /// updateAffluenceMoyenneTribune catches that.
        /// </summary>
        public int getAffluenceMoyenneTribune(int idTribune, String direction)
        {
            var res = affluenceXML.XPathSelectElements("/moyenne/couronne[@id='" + idTribune + "']/" + direction);
            String val = null;
            foreach (XElement element in res)
            {
                val = element.Value;
            }
            return Int32.Parse(val);
        }
        /// <summary>
        /// nbMatch counts matches recorded since the last resetAffluenceMatch;
        /// incrementAffluenceNbMatch is what raises it.
        /// </summary>
        public int getAffluenceNbMatch()
        {
            return Int32.Parse(affluenceXML.Element("nbMatch").Value);
        }
        /// <summary>
        /// Returns the text of the adversaire element, which initAffluenceSalle creates empty.
        /// </summary>
        public String getAffluenceAdversaire()
        {
            return affluenceXML.Element("dernier").Element("adversaire").Value;
        }
        /// <summary>
        /// Sums latest-match attendance over the eight directions of crowns 1 and 2. Missing stands
        /// count 0. Any other exception is logged and the partial sum reached so far is returned,
        /// so a failure yields a smaller number instead of an error.
        /// </summary>
        public int getAffluenceTotale()
        {
            int total = 0;
            try
            {
                for (int i = 1; i <= 2; i++)
                {
                    total += getAffluenceTribune(i, "nord");
                    total += getAffluenceTribune(i, "sud");
                    total += getAffluenceTribune(i, "est");
                    total += getAffluenceTribune(i, "ouest");

                    total += getAffluenceTribune(i, "sudEst");
                    total += getAffluenceTribune(i, "sudOuest");
                    total += getAffluenceTribune(i, "nordEst");
                    total += getAffluenceTribune(i, "nordOuest");
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("getAffluenceTotale"));
            }
            return total;
        }

        #endregion

        #region RECETTES  
        /// <summary>
        /// Takings are element text parsed with the invariant culture. The decimal setters below
        /// clamp them at zero before writing.
        /// </summary>
        public double getRecettesBallons()
        { 
            return Double.Parse(recettesXML.Element("boutiques").Element("ballons").Value, cultureInfo);
        }
        public double getRecettesMaillots()
        {
            return Double.Parse(recettesXML.Element("boutiques").Element("maillots").Value, cultureInfo);
        }
        public double getRecettesEcharpes()
        {
            return Double.Parse(recettesXML.Element("boutiques").Element("echarpes").Value, cultureInfo);
        }
        public double getRecettesCasquettes()
        {
            return Double.Parse(recettesXML.Element("boutiques").Element("casquettes").Value, cultureInfo);
        }

        public double getRecettesSodas()
        {
            return Double.Parse(recettesXML.Element("buvettes").Element("sodas").Value, cultureInfo);
        }
        public double getRecettesFrites()
        {
            return Double.Parse(recettesXML.Element("buvettes").Element("frites").Value, cultureInfo);
        }
        public double getRecettesSandwichs()
        {
            return Double.Parse(recettesXML.Element("buvettes").Element("sandwichs").Value, cultureInfo);
        }
        public double getRecettesBieres()
        {
            return Double.Parse(recettesXML.Element("buvettes").Element("bieres").Value, cultureInfo);
        }
        /// <summary>
        /// Upkeep amounts are parsed as Int32, so they must be stored as whole numbers; the
        /// matching setters only write ints.
        /// </summary>
        public int getRecettesEntretienBuvettes()
        {
            return Int32.Parse(recettesXML.Element("buvettes").Element("entretien").Value);
        }
        public int getRecettesEntretienBoutiques()
        {
            return Int32.Parse(recettesXML.Element("boutiques").Element("entretien").Value);
        }
        public int getRecettesEntretienTribunes()
        {
            return Int32.Parse(recettesXML.Element("tribunes").Element("entretien").Value);
        }

        public double getRecettesPlaces()
        {
            return Double.Parse(recettesXML.Element("tribunes").Element("places").Value, cultureInfo);
        }
        /// <summary>
        /// The in, out and total elements are written together by setRecettesTotaux, as Int32 text.
        /// </summary>
        public int getRecettesIn()
        {
            return Int32.Parse(recettesXML.Element("total").Element("in").Value);
        }
        public int getRecettesOut()
        {
            return Int32.Parse(recettesXML.Element("total").Element("out").Value);
        }
        public int getRecettesTotal()
        {
            return Int32.Parse(recettesXML.Element("total").Element("total").Value);
        }
        /// <summary>
        /// Sums the three animation entries. setRecettesAnimations stores each as a negated price,
        /// so a positive price shows up here as a negative amount.
        /// </summary>
        public int getRecettesAnimations()
        {
            int total = 0;
            total += this.getRecettesAnimationsCheerleaders();
            total += this.getRecettesAnimationsMascotte();
            total += this.getRecettesAnimationsSpeaker();
            return total;
        }
        public int getRecettesAnimationsCheerleaders()
        {
            // Parsed as an integer. setRecettesAnimations writes the negated product of -1 and the
            // price from Salles_CONSTANTES.
            return Int32.Parse(recettesXML.Element("animations").Element("cheerleaders").Value);
        }
        public int getRecettesAnimationsMascotte()
        {
            return Int32.Parse(recettesXML.Element("animations").Element("mascotte").Value);
        }
        public int getRecettesAnimationsSpeaker()
        {
            return Int32.Parse(recettesXML.Element("animations").Element("speaker").Value);
        }
        #endregion

        #region Set Variables

        #region Stade

        public void setStadiumName(String value)
        {
            NomSalle = value;
        }

        #region Panneaux
        /// <summary>
        /// Overwrites an existing attribute only. Nothing here creates missing elements or
        /// attributes, so a tree without panneaux throws.
        /// </summary>
        public void setPanneauGamme(int value)
        {
            proprietesXML.Element("panneaux").Attribute("gamme").Value = value.ToString();
        }
        #endregion
        #region Ecrans
        /// <summary>
        /// Written with Decimal's default ToString. Whole counts such as 2 contain no separator and
        /// read back unchanged through getNbEcran.
        /// </summary>
        public void setNbEcran(Decimal value)
        {
            proprietesXML.Element("ecrans").Attribute("nbEcrans").Value = value.ToString();
        }
        #endregion
        #region Boutiques
        /// <summary>
        /// A fractional count is stored as given and only rounded when read back by getNbBoutiques;
        /// for example, 2.5 reads as 2.
        /// </summary>
        public void setNbBoutiques(Decimal value)
        {
            proprietesXML.Element("boutiques").Attribute("nbBoutiques").Value = value.ToString();
        }
        /// <summary>
        /// Written with the invariant culture, the same culture getBoutiquesPrixMaillot uses to
        /// parse it.
        /// </summary>
        public void setBoutiquesPrixMaillot(double value)
        {
            proprietesXML.Element("boutiques").Attribute("prixMaillot").Value = value.ToString(cultureInfo);
        }
        public void setBoutiquesPrixEcharpe(double value)
        {
            proprietesXML.Element("boutiques").Attribute("prixEcharpe").Value = value.ToString(cultureInfo);
        }
        public void setBoutiquesPrixCasquette(double value)
        {
            proprietesXML.Element("boutiques").Attribute("prixCasquette").Value = value.ToString(cultureInfo);
        }
        public void setBoutiquesPrixBallon(double value)
        {
            proprietesXML.Element("boutiques").Attribute("prixBallon").Value = value.ToString(cultureInfo);
        }
        #endregion
        #region Buvettes
        /// <summary>
        /// Written with the invariant culture. getNbBuvettes rounds any fractional value half to
        /// even when it reads it.
        /// </summary>
        public void setNbBuvettes(Decimal value)
        {
            proprietesXML.Element("buvettes").Attribute("nbBuvettes").Value = value.ToString(cultureInfo);
        }
        /// <summary>
        /// Refreshment prices are written as invariant text, keeping '.' as the decimal mark for
        /// the getters.
        /// </summary>
        public void setBuvettePrixSoda(double value)
        {
            proprietesXML.Element("buvettes").Attribute("prixSoda").Value = value.ToString(cultureInfo);
        }
        public void setBuvettePrixBiere(double value)
        {
            proprietesXML.Element("buvettes").Attribute("prixBiere").Value = value.ToString(cultureInfo);
        }
        public void setBuvettePrixSandwich(double value)
        {
            proprietesXML.Element("buvettes").Attribute("prixSandwich").Value = value.ToString(cultureInfo);
        }
        public void setBuvettePrixFrites(double value)
        {
            proprietesXML.Element("buvettes").Attribute("prixFrites").Value = value.ToString(cultureInfo);
        }
        #endregion     
        #region Vestiaires
        /// <summary>
        /// Writes bool.ToString(), "True" or "False", which is exactly the text the presence
        /// getters compare against.
        /// </summary>
        public void setVestiairePresenceCasiers(String equipe, bool value)
        {
            proprietesXML.Element("vestiaires").Element(equipe).Element("casiers").Attribute("presence").Value = value.ToString();
        }
        public void setVestiairePresenceJacuzzis(String equipe, bool value)
        {
            proprietesXML.Element("vestiaires").Element(equipe).Element("jacuzzis").Attribute("presence").Value = value.ToString();
        }
        public void setVestiairePresenceDouches(String equipe, bool value)
        {
            proprietesXML.Element("vestiaires").Element(equipe).Element("douches").Attribute("presence").Value = value.ToString();
        }
        public void setVestiairePresenceTableau(String equipe, bool value)
        {
            proprietesXML.Element("vestiaires").Element(equipe).Element("tableau").Attribute("presence").Value = value.ToString();
        }
        /// <summary>
        /// Board, shower, jacuzzi and locker gamme setters write the int as plain text, so -1 can
        /// mark an absent fitting as the builders do.
        /// </summary>
        public void setVestiaireGammeTableau(String equipe, int value)
        {
            proprietesXML.Element("vestiaires").Element(equipe).Element("tableau").Attribute("gamme").Value = value.ToString();
        }
        public void setVestiaireGammeDouches(String equipe, int value)
        {
            proprietesXML.Element("vestiaires").Element(equipe).Element("douches").Attribute("gamme").Value = value.ToString();
        }
        public void setVestiaireGammeJacuzzis(String equipe, int value)
        {
            proprietesXML.Element("vestiaires").Element(equipe).Element("jacuzzis").Attribute("gamme").Value = value.ToString();
        }
        public void setVestiaireGammeCasiers(String equipe, int value)
        {
            proprietesXML.Element("vestiaires").Element(equipe).Element("casiers").Attribute("gamme").Value = value.ToString();
        }
        #endregion      
        #region Animations
        /// <summary>
        /// Writes "True" or "False" for the mascot's presence; the gamme is left untouched.
        /// </summary>
        public void setAnimationMascotte(bool value)
        {
            proprietesXML.Element("animations").Element("mascotte").Attribute("presence").Value = value.ToString();
        }
        public void setAnimationGammeMascotte(int value)
        {
            proprietesXML.Element("animations").Element("mascotte").Attribute("gamme").Value = value.ToString();
        }
        public void setAnimationCheerleaders(bool value)
        {
            proprietesXML.Element("animations").Element("cheerleaders").Attribute("presence").Value = value.ToString();
        }
        public void setAnimationGammeCheerleaders(int value)
        {
            proprietesXML.Element("animations").Element("cheerleaders").Attribute("gamme").Value = value.ToString();
        }
        public void setAnimationSpeaker(bool value)
        {
            proprietesXML.Element("animations").Element("speaker").Attribute("presence").Value = value.ToString();
        }
        /// <summary>
        /// This is the only animation setter that catches and logs failures. The mascot and
        /// cheerleader setters let a missing element throw to the caller.
        /// </summary>
        public void setAnimationGammeSpeaker(int value)
        {
            try
            {
                proprietesXML.Element("animations").Element("speaker").Attribute("gamme").Value = value.ToString();
            }catch(Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("setAnimationGammeSpeaker"));
            }
        }
        #endregion     
        #region Tribunes
        /// <summary>
        /// Replaces the whole tribunes subtree with the parsed argument, so every crown, every
        /// stand and nbCouronne come from the text. Parsing happens before the replacement, so
        /// malformed XML is logged and leaves the old subtree in place. The new root's name is not
        /// checked; a root not named tribunes makes later lookups by that name fail.
        /// </summary>
        public void setTribunes(String tribunes)
        {
            try
            {
                XElement temp = XElement.Parse(tribunes);
                proprietesXML.Element("tribunes").ReplaceWith(temp);
            }catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("setTribunes"));
            }
        }
        /// <summary>
        /// Stores the text as given, with no check that it is an integer. getTribuneNbCouronne and
        /// updateMoyenne throw on a non-numeric value.
        /// </summary>
        public void setTribuneNbCouronne(String value)
        {
            try
            {
                proprietesXML.Element("tribunes").Attribute("nbCouronne").Value = value;
            }catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("setTribuneNbCouronne"));
            }
        }
        /// <summary>
        /// Updates every stand that matches the crown and direction. A pair that matches nothing
        /// changes nothing, and a stand without a capacite attribute is logged.
        /// </summary>
        public void setTribuneCapacite(int id, String direction, int value)
        {
            try
            {
                var res = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
                foreach (XElement element in res)
                {
                    element.Attribute("capacite").Value = value.ToString();
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("setTribuneCapacite"));
            }
        }

        /// <summary>
        /// The color goes through SerializableColor.ToString(), the form that getTribuneColor reads
        /// back with SerializableColor.Parse.
        /// </summary>
        public void setTribuneColor(int id, String direction, Color color)
        {
            try
            {
                var res = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
                foreach (XElement element in res)
                {
                    SerializableColor c = new SerializableColor(color);
                    element.Attribute("color").Value = c.ToString();
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("setTribuneColor"));
            }
        }
    
        /// <summary>
        /// Unlike the capacity and color setters, the confort, price and works setters do not
        /// catch. A matched stand without the attribute throws to the caller.
        /// </summary>
        public void setTribuneConfort(int id, String direction, int value)
        {
            var res = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            foreach (XElement element in res)
            {
                element.Attribute("confort").Value = value.ToString();
            }
        }
        /// <summary>
        /// The price is written from a Decimal with the invariant culture, so getTribunePrix parses
        /// it back exactly; 7.5 stays "7.5".
        /// </summary>
        public void setTribunePrix(int id, String direction, Decimal value)
        {
            var res = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            foreach (XElement element in res)
            {
                element.Attribute("prix").Value = value.ToString(cultureInfo);
            }
        }
        /// <summary>
        /// Writes the latest-match attendance as element text in the dernier section. A stand
        /// removed by supprimerAffluenceTribune is not recreated, so the value is dropped.
        /// </summary>
        public void setAffluenceTribune(int id, String direction, int affluence)
        {
            try
            {
                var res = affluenceXML.XPathSelectElements("/dernier/couronne[@id='" + id + "']/" + direction);
                foreach (XElement element in res)
                {
                    element.Value = affluence.ToString();
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("setAffluenceTribune"));
            }
        }
        /// <summary>
        /// Overwrites one stand's stored average. updateAffluenceMoyenneTribune derives the value
        /// passed in here.
        /// </summary>
        public void setAffluenceMoyenneTribune(int couronne, String direction, int affluence)
        {
            try
            {
                var res = affluenceXML.XPathSelectElements("/moyenne/couronne[@id='" + couronne + "']/" + direction);
                foreach (XElement element in res)
                {
                    element.Value = affluence.ToString();
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("setAffluenceMoyenneTribune"));
            }
        }

        /// <summary>
        /// Writes "True" or "False", which getEtatConstructionTribune reads back
        /// case-insensitively.
        /// </summary>
        public void setEtatConstructionTribune(int id, String direction, bool etat)
        {
            var res = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            foreach (XElement element in res)
            {
                element.Attribute("estConstruite").Value = etat.ToString();
            }
        }

        public void setEtatTravauxTribune(int id, String direction, bool etat)
        {
            var res = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            foreach (XElement element in res)
            {
                element.Attribute("enTravaux").Value = etat.ToString();
            }
        }

        /// <summary>
        /// The duration is in days: getDateFinTravauxTribune adds it with AddDays.
        /// </summary>
        public void setTempsTravauxTribune(int id, String direction, int temps)
        {
            var res = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            foreach (XElement element in res)
            {
                element.Attribute("tempsTravaux").Value = temps.ToString();
            }
        }

        /// <summary>
        /// Stored in the invariant culture's general date format, which getDateDebutTravauxTribune
        /// parses back with the same culture.
        /// </summary>
        public void setDateDebutTravauxTribune(int id, String direction, DateTime date)
        {
            var res = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            foreach (XElement element in res)
            {
                element.Attribute("dateDebutTravaux").Value = date.ToString(CultureInfo.InvariantCulture);
            }
        }
        #endregion

        #region Affluence
        /// <summary>
        /// The opponent name is kept beside the latest figures in dernier. resetAffluenceMatch
        /// clears it to an empty string.
        /// </summary>
        public void setAffluenceNomAdversaire(String teamName)
        {
            affluenceXML.Element("dernier").Element("adversaire").Value = teamName;
        }
        #endregion

        #region Recettes

        /// <summary>
        /// Negative takings are clamped to 0 before storing, so -3 is stored as "0". Positive
        /// values keep their decimals in invariant form.
        /// </summary>
        public void setRecettesBallons(Decimal p)
        {
            if (p < 0)
                p = 0;
            recettesXML.Element("boutiques").Element("ballons").Value = p.ToString(cultureInfo);

        }
        /// <summary>
        /// Same clamp-then-store rule for shirt takings.
        /// </summary>
        public void setRecettesMaillots(Decimal p)
        {
            if (p < 0)
                p = 0;
            recettesXML.Element("boutiques").Element("maillots").Value = p.ToString(cultureInfo);
        }
        public void setRecettesEcharpes(Decimal p)
        {
            if (p < 0)
                p = 0;

            recettesXML.Element("boutiques").Element("echarpes").Value = p.ToString(cultureInfo);
        }
        public void setRecettesCasquettes(Decimal p)
        {
            if (p < 0)
                p = 0;

            recettesXML.Element("boutiques").Element("casquettes").Value = p.ToString(cultureInfo);
        }

        /// <summary>
        /// Refreshment takings follow the same clamp at zero and invariant text as the shop
        /// takings.
        /// </summary>
        public void setRecettesSodas(Decimal p)
        {
            if (p < 0)
                p = 0;
            recettesXML.Element("buvettes").Element("sodas").Value = p.ToString(cultureInfo);
        }
        public void setRecettesFrites(Decimal p)
        {
            if (p < 0)
                p = 0;

            recettesXML.Element("buvettes").Element("frites").Value = p.ToString(cultureInfo);
        }
        public void setRecettesSandwichs(Decimal p)
        {
            if (p < 0)
                p = 0;

            recettesXML.Element("buvettes").Element("sandwichs").Value = p.ToString(cultureInfo);
        }
        public void setRecettesBieres(Decimal p)
        {
            if (p < 0)
                p = 0;

            recettesXML.Element("buvettes").Element("bieres").Value = p.ToString(cultureInfo);
        }

        /// <summary>
        /// Upkeep is stored as given, without the clamp the takings setters apply, so negative
        /// values are kept.
        /// </summary>
        public void setRecettesEntretienBuvettes(int p)
        {
            recettesXML.Element("buvettes").Element("entretien").Value = p.ToString();
        }
        public void setRecettesEntretienBoutiques(int p)
        {
            recettesXML.Element("boutiques").Element("entretien").Value = p.ToString();
        }
        public void setRecettesEntretienTribunes(int p)
        {
            recettesXML.Element("tribunes").Element("entretien").Value = p.ToString();
        }

        /// <summary>
        /// Place takings are not clamped, unlike the shop and refreshment takings.
        /// resetAffluenceMatch sets them to 0.
        /// </summary>
        public void setRecettesPlaces(double p)
        {
            recettesXML.Element("tribunes").Element("places").Value = p.ToString(cultureInfo);
        }

        /// <summary>
        /// Recomputes the in, out and total elements from the current entries. Any missing or
        /// unparsable element aborts before anything is written; the failure is logged and the
        /// previous totals stay.
        /// </summary>
        public void setRecettesTotaux()
        {
            try
            {

                int totalEntree = 0;
                // Each takings value is rounded to an int on its own, halves to even. Shop entries
                // of 12.5 and 13.5 add 12 and 14, and the sum can differ from rounding the exact
                // total.
                totalEntree += Convert.ToInt32(getRecettesBallons());
                totalEntree += Convert.ToInt32(getRecettesBieres());
                totalEntree += Convert.ToInt32(getRecettesCasquettes());
                totalEntree += Convert.ToInt32(getRecettesEcharpes());
                totalEntree += Convert.ToInt32(getRecettesFrites());
                totalEntree += Convert.ToInt32(getRecettesMaillots());
                totalEntree += Convert.ToInt32(getRecettesPlaces());
                totalEntree += Convert.ToInt32(getRecettesSandwichs());
                totalEntree += Convert.ToInt32(getRecettesSodas());

                // Expenses add the three upkeep values and the animation entries. Animations are
                // stored as negated prices, so they lower this sum.
                int totalDepense = 0;
                totalDepense += getRecettesEntretienBoutiques();
                totalDepense += getRecettesEntretienBuvettes();
                totalDepense += getRecettesEntretienTribunes();
                totalDepense += getRecettesAnimations();

                // The total adds the expense sum to income, relying on the sign each entry
                // carries. For example, income 500 with zero upkeep and animations of -150 gives
                // out -150 and total 350.
                int total = (totalEntree + totalDepense);

                // All three values are computed before any is written, so a failed read above
                // never leaves the totals half updated.
                recettesXML.Element("total").Element("in").Value = totalEntree.ToString();
                recettesXML.Element("total").Element("out").Value = totalDepense.ToString();
                recettesXML.Element("total").Element("total").Value = total.ToString();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("setRecettesTotaux"));
            }

        }

        /// <summary>
        /// Stores each animation's cost for its current gamme, taken from Salles_CONSTANTES, as a
        /// negative amount. A failure partway is logged and can leave the earlier entries already
        /// updated.
        /// </summary>
        public void setRecettesAnimations()
        {
            int rep_mascotte = getAnimationGammeCheerleaders();
            try
            {
                recettesXML.Element("animations").Element("cheerleaders").Value = (-1 * Salles_CONSTANTES.getPrixCheerleaders(getAnimationGammeCheerleaders())).ToString();
                recettesXML.Element("animations").Element("mascotte").Value = (-1 * Salles_CONSTANTES.getPrixMascotte(getAnimationGammeMascotte())).ToString();
                recettesXML.Element("animations").Element("speaker").Value = (-1 * Salles_CONSTANTES.getPrixSpeaker(getAnimationGammeSpeaker())).ToString();

            }catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("setRecettesAnimations"));
            }
        }
        #endregion
        #region Affluences

        /// <summary>
        /// Read-modify-write of the match count: 3 becomes 4. updateAffluenceMoyenneTribune divides
        /// by this count, so it yields a true running mean only when this increment runs first for
        /// the same match.
        /// </summary>
        public void incrementAffluenceNbMatch()
        {
            int nbMatch = getAffluenceNbMatch() + 1;
            affluenceXML.Element("nbMatch").Value = nbMatch.ToString();

            String test = affluenceXML.Element("nbMatch").Value;
        }

        /// <summary>
        /// Replaces the whole attendance tree with a fresh one from initAffluenceSalle. This sets
        /// nbMatch to 0, empties the opponent, sets every latest and average figure to 0, and
        /// restores stands removed by supprimerAffluenceTribune.
        /// </summary>
        public void resetAffluenceMatch()
        {
            try
            {
                affluenceXML = XElement.Parse(SalleXML.initAffluenceSalle());

                // Place takings are zeroed only when a takings tree is loaded, so a venue with
                // null trees does not throw here.
                if(recettesXML != null)
                        this.setRecettesPlaces(0);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("resetAffluenceMatch"));
            }

        }

        private void setAffluenceNbMatch(int p)
        {
            affluenceXML.Element("nbMatch").Value = p.ToString();
        }

        /// <summary>
        /// Updates the running average of every stand in crowns 1 through nbCouronne; a crown
        /// beyond that count keeps its old averages. Each stand catches and logs its own failure,
        /// so one bad stand does not stop the rest. A non-numeric nbCouronne is logged here, and no
        /// averages are updated.
        /// </summary>
        public void updateMoyenne()
        {
            
            try
            {
                int nbMatch = getAffluenceNbMatch();

                for (int i = 1; i <= this.getTribuneNbCouronne(); i++)
                {
                        updateAffluenceMoyenneTribune(i, "nord");
                        updateAffluenceMoyenneTribune(i, "sud");
                        updateAffluenceMoyenneTribune(i, "est");
                        updateAffluenceMoyenneTribune(i, "ouest");

                        updateAffluenceMoyenneTribune(i, "sudEst");
                        updateAffluenceMoyenneTribune(i, "sudOuest");
                        updateAffluenceMoyenneTribune(i, "nordEst");
                        updateAffluenceMoyenneTribune(i, "nordOuest");

                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("updateMoyenne"));
            }
           
        }

        /// <summary>
        /// Running-mean update: new = old + (latest - old) / nbMatch, in integer arithmetic that
        /// truncates toward zero. With an old average of 100, 130 spectators and nbMatch 3, the
        /// average becomes 110. With 101 spectators it stays 100, because 1 / 3 is 0.
        /// </summary>
        private void updateAffluenceMoyenneTribune(int idTribune, String direction)
        {
            try
            {
                // A stand removed from dernier reads as 0 latest spectators, which pulls its
                // average down rather than failing.
                int dernierSpectateur = getAffluenceTribune(idTribune, direction);
                int nbMatch = getAffluenceNbMatch();
                // A missing average element throws ArgumentNullException here. The catch logs it,
                // and that stand's average stays unchanged.
                int oldMoyenne = getAffluenceMoyenneTribune(idTribune, direction);
                int newMoyenne = 0;
                // With nbMatch 1 the average becomes the latest figure itself. A count of 0 stores
                // 0 instead of dividing by zero.
                if (nbMatch > 0)
                    newMoyenne = ((dernierSpectateur - oldMoyenne) / nbMatch) + oldMoyenne;

                setAffluenceMoyenneTribune(idTribune, direction, newMoyenne);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("updateAffluenceMoyenneTribune"));
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion

        #region INIT

        /// <summary>
        /// Builds the fallback venue: name "Arena", division-1 properties, empty attendance, zero
        /// takings and town id 0. Returns null after logging when building fails; the id-based
        /// constructor relies on this method.
        /// </summary>
        public static SalleXML initDefaultSalle(int id_equipe, int id_salle)
        {
            try
            {
                String nom, propr, aff, rec;
                nom = "Arena";
                propr = initProprieteSalle(1);
                aff = initAffluenceSalle();
                rec = initRecettesSalle();
                return new SalleXML(id_equipe, id_salle, nom, propr, aff, rec, 0);
            }catch (Exception e)
            {
                Monitoring.Exception(e, "SalleXML > " + MethodInfoHelper.GetCurrentMethod("initDefaultSalle"));
                return null;
            }
            
        }

        /// <summary>
        /// Every takings entry starts at 0. The element names here are the ones the recettes
        /// getters and setters navigate, so renaming one here breaks them.
        /// </summary>
        public static String initRecettesSalle()
        {
            XElement temp =
                new XElement("recettes",
                    new XElement("boutiques",
                        new XElement("ballons", 0),
                        new XElement("maillots", 0),
                        new XElement("casquettes", 0),
                        new XElement("echarpes", 0),
                        new XElement("entretien", 0)
                    ),
                    new XElement("buvettes",
                        new XElement("sodas", 0),
                        new XElement("bieres", 0),
                        new XElement("sandwichs", 0),
                        new XElement("frites", 0),
                        new XElement("entretien", 0)
                    ),
                    new XElement("tribunes",
                        new XElement("places", 0),
                        new XElement("entretien", 0)
                    ),
                    new XElement("animations",
                        new XElement("cheerleaders", 0),
                        new XElement("mascotte", 0),
                        new XElement("speaker", 0)
                    ),
                    new XElement("total",
                        new XElement("in", 0),
                        new XElement("out", 0),
                        new XElement("total", 0)
                    ));
            return temp.ToString();
        }


        /// <summary>
        /// Assembles the salle root from the seven sections. Each accessor finds a section by its
        /// element name.
        /// </summary>
        public static String initProprieteSalle(int division)
        {
            XElement SalleXML = new XElement("salle",
                initPanneaux(division),
                initEcrans(division),
                initVestiaires(division),
                initBuvettes(division),
                initBoutiques(division),
                initAnimations(division),
                initTribunes(division));

            return SalleXML.ToString();
        }

        /// <summary>
        /// Builds properties scaled to seating capacity, budget and championship renown. An
        /// exception escaping the builders is logged with the inputs, and the division-1 default is
        /// returned instead. initTribunesFromCapacite catches its own failures and returns null,
        /// which the XElement constructor skips as content. That case yields a venue without a
        /// tribunes section rather than the fallback.
        /// </summary>
        public static String initProprieteSalleFromCapacite(int capacite, long budget, double renomee_champ, int id_championnat, EquipeClub equipe)
        {
            String SalleXML = String.Empty;
            try
            {
                SalleXML = new XElement("salle",
                                initPanneauxFromCapacite(capacite, renomee_champ),
                                initEcransFromCapacite(capacite, renomee_champ),
                                initVestiairesFromCapacite(capacite, budget, renomee_champ),
                                initBuvettesFromCapacite(capacite, renomee_champ),
                                initBoutiquesFromCapacite(capacite, renomee_champ),
                                initAnimationsFromCapacite(capacite, budget, renomee_champ),
                                initTribunesFromCapacite(capacite, renomee_champ, id_championnat, equipe)).ToString();
            }catch(Exception e)
            {
                Monitoring.Exception(e, "initProprieteSalleFromCapacite > " + MethodInfoHelper.GetCurrentMethod("initProprieteSalleFromCapacite") + ", capacite : " + capacite + ", budget:" + budget + ", renomee_champ:" + renomee_champ + ", id_championnat:" + id_championnat + ", equipe :" + equipe.IdEquipe);
                SalleXML = initProprieteSalle(1);
            }
            return SalleXML;
        }

        /// <summary>
        /// Division 1 gives sign gamme 2, division 2 gives 1, and any other value gives 0.
        /// </summary>
        public static XElement initPanneaux(int division)
        {
            int panneaux = 0;
            switch (division)
            {
                case 1: panneaux = 2; break;
                case 2: panneaux = 1; break;
                default: panneaux = 0; break;
            }
            return new XElement("panneaux", new XAttribute("gamme", panneaux));
        }
        /// <summary>
        /// A capacity of 3500 or more, or renown of 90 or more, gives gamme 2. Capacity from 2000
        /// to 3499 gives 1, and anything else 0. For example, 1500 seats with renown 95 still gets
        /// 2, since renown alone meets the first test.
        /// </summary>
        public static XElement initPanneauxFromCapacite(int capacite, double renomee_champ)
        {
            int panneaux = 0;
            if (capacite >= 3500 || renomee_champ >= 90)
            {
                panneaux = 2;
            }
            else if (capacite >= 2000 && capacite < 3500)
            {
                panneaux = 1;
            }

            return new XElement("panneaux", new XAttribute("gamme", panneaux));
        }

        /// <summary>
        /// Division 1 gets two screens, division 2 one, and any other division none.
        /// </summary>
        public static XElement initEcrans(int division)
        {
            int nbEcrans = 0;
            switch (division)
            {
                case 1: nbEcrans = 2; break;
                case 2: nbEcrans = 1; break;
                default: nbEcrans = 0; break;
            }
            return new XElement("ecrans", new XAttribute("nbEcrans", nbEcrans));
        }
        /// <summary>
        /// Same shape as the signs, with a 4500 threshold. 4500 or more seats, or renown of 90 or
        /// more, gives 2 screens; 2000 to 4499 gives 1; fewer gives 0. For example, 4000 seats at
        /// renown 60 gives 1.
        /// </summary>
        public static XElement initEcransFromCapacite(int capacite, double renomee_champ)
        {
            int nbEcrans = 0;
            if (capacite >= 4500 || renomee_champ >= 90)
            {
                nbEcrans = 2;
            }
            else if (capacite >= 2000 && capacite < 4500)
            {
                nbEcrans = 1;
            }
            return new XElement("ecrans", new XAttribute("nbEcrans", nbEcrans));
        }

        /// <summary>
        /// Both the home ("locaux") and visitor ("visiteurs") dressing rooms are created. These are
        /// the equipe names the vestiaire accessors expect.
        /// </summary>
        public static XElement initVestiaires(int division)
        {
            return new XElement("vestiaires",
                                initVestiaire("locaux", division),
                                initVestiaire("visiteurs", division));
        }
        /// <summary>
        /// Division 1 gives lockers and board at gamme 1 on both sides. The home side also gets a
        /// jacuzzi at gamme 0 and showers at 1, while visitors get showers at 0 and no jacuzzi.
        /// Division 2 treats both sides alike, with no jacuzzi, and other divisions also drop the
        /// lockers. Absent items carry presence False with gamme -1 throughout.
        /// </summary>
        public static XElement initVestiaire(string equipe, int division)
        {
            XElement casiers = null;
            XElement tableau = null;
            XElement douches = null;
            XElement jacuzzis = null;

            bool locaux = equipe.Equals("locaux");

            switch (division)
            {
                case 1: casiers = new XElement("casiers", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 1));
                        tableau = new XElement("tableau", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 1));
                        if (locaux)
                        {
                            jacuzzis = new XElement("jacuzzis", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 0));
                            douches = new XElement("douches", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 1));
                        }
                        else
                        {
                            jacuzzis = new XElement("jacuzzis", new XAttribute("presence", Boolean.FalseString), new XAttribute("gamme", -1));
                            douches = new XElement("douches", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 0));
                        }
                break;

                case 2: casiers = new XElement("casiers", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 0));
                        tableau = new XElement("tableau", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 1));
                        douches = new XElement("douches", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 0));
                        jacuzzis = new XElement("jacuzzis", new XAttribute("presence", Boolean.FalseString), new XAttribute("gamme", -1));
                        break;

                default: casiers = new XElement("casiers", new XAttribute("presence", Boolean.FalseString), new XAttribute("gamme", -1));
                        tableau = new XElement("tableau", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 0));
                        douches = new XElement("douches", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 0));
                        jacuzzis = new XElement("jacuzzis", new XAttribute("presence", Boolean.FalseString), new XAttribute("gamme", -1));
                        break;
            }

            return new XElement(equipe, casiers, tableau, douches, jacuzzis);
        }
        /// <summary>
        /// Both sides get the same equipment, chosen from the budget bands in
        /// initVestiaireFromCapacite.
        /// </summary>
        public static XElement initVestiairesFromCapacite(int capacite, long budget, double renomee_champ)
        {
            return new XElement("vestiaires",
                                initVestiaireFromCapacite("locaux", capacite, budget),
                                initVestiaireFromCapacite("visiteurs", capacite, budget));
        }

        /// <summary>
        /// Budget bands: under 1,300,000 gives board and showers at gamme 0, with no lockers or
        /// jacuzzi. Under 2,000,000 adds lockers at 0. Under 4,000,000 raises board and showers to
        /// 1 and adds a jacuzzi at 0. Under 7,000,000 puts lockers at 1 and the rest at 2, and
        /// anything higher puts every item at 2. For example, a budget of 3,000,000 lands in the
        /// third band.
        /// </summary>
        public static XElement initVestiaireFromCapacite(string equipe, int capacite, long budget)
        {
            XElement casiers = null;
            XElement tableau = null;
            XElement douches = null;
            XElement jacuzzis = null;

            bool locaux = equipe.Equals("locaux");

            if (budget < 1300000)
            {
                casiers = new XElement("casiers", new XAttribute("presence", Boolean.FalseString), new XAttribute("gamme", -1));
                tableau = new XElement("tableau", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 0));
                douches = new XElement("douches", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 0));
                jacuzzis = new XElement("jacuzzis", new XAttribute("presence", Boolean.FalseString), new XAttribute("gamme", -1));
            }
            else if (budget < 2000000)
            {
                casiers = new XElement("casiers", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 0));
                tableau = new XElement("tableau", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 0));
                douches = new XElement("douches", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 0));
                jacuzzis = new XElement("jacuzzis", new XAttribute("presence", Boolean.FalseString), new XAttribute("gamme", -1));
            }
            else if (budget < 4000000)
            {
                casiers = new XElement("casiers", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 0));
                tableau = new XElement("tableau", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 1));
                douches = new XElement("douches", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 1));
                jacuzzis = new XElement("jacuzzis", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 0));
            }
            else if (budget < 7000000)
            {
                casiers = new XElement("casiers", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 1));
                tableau = new XElement("tableau", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 2));
                douches = new XElement("douches", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 2));
                jacuzzis = new XElement("jacuzzis", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 2));
            }
            else
            {
                casiers = new XElement("casiers", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 2));
                tableau = new XElement("tableau", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 2));
                douches = new XElement("douches", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 2));
                jacuzzis = new XElement("jacuzzis", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 2));
            }

            return new XElement(equipe, casiers, tableau, douches, jacuzzis);
        }

        /// <summary>
        /// Six, four or two refreshment stands for division 1, 2 or any other, all with the same
        /// default prices written as invariant text (2, 2.5, 3, 2).
        /// </summary>
        public static XElement initBuvettes(int division)
        {
            int nbBuvettes = 0;
            switch (division)
            {
                case 1: nbBuvettes = 6; break;
                case 2: nbBuvettes = 4; break;
                default: nbBuvettes = 2; break;
            }

            return new XElement("buvettes",
                                new XAttribute("nbBuvettes", nbBuvettes),

                                new XAttribute("prixSoda", 2.ToString(cultureInfo)),
                                new XAttribute("prixBiere", 2.5.ToString(cultureInfo)),
                                new XAttribute("prixSandwich", 3.ToString(cultureInfo)),
                                new XAttribute("prixFrites", 2.ToString(cultureInfo)));
        }
        /// <summary>
        /// Fewer than 2000 seats keeps the starting 2 stands, 2000 to 4499 gives 4, and 4500 or
        /// more gives 6. Prices match initBuvettes.
        /// </summary>
        public static XElement initBuvettesFromCapacite(int capacite, double renomee_champ)
        {
            int nbBuvettes = 2;
            if (capacite >= 2000 && capacite < 4500)
            {
                nbBuvettes = 4;
            }
            else if (capacite >= 4500)
            {
                nbBuvettes = 6;
            }

            return new XElement("buvettes",
                                new XAttribute("nbBuvettes", nbBuvettes),

                                new XAttribute("prixSoda", 2.ToString(cultureInfo)),
                                new XAttribute("prixBiere", 2.5.ToString(cultureInfo)),
                                new XAttribute("prixSandwich", 3.ToString(cultureInfo)),
                                new XAttribute("prixFrites", 2.ToString(cultureInfo)));
        }

        /// <summary>
        /// Three, two or no shops for division 1, 2 or any other, priced 50, 15, 10 and 15 for
        /// shirt, scarf, cap and ball.
        /// </summary>
        public static XElement initBoutiques(int division)
        {
            int nbBoutiques = 0;
            switch (division)
            {
                case 1: nbBoutiques = 3; break;
                case 2: nbBoutiques = 2; break;
                default: nbBoutiques = 0; break;
            }

            return new XElement("boutiques",
                                new XAttribute("nbBoutiques", nbBoutiques),

                                new XAttribute("prixMaillot", 50.ToString(cultureInfo)),
                                new XAttribute("prixEcharpe", 15.ToString(cultureInfo)),
                                new XAttribute("prixCasquette", 10.ToString(cultureInfo)),
                                new XAttribute("prixBallon", 15.ToString(cultureInfo)));
        }
        /// <summary>
        /// Shops by capacity: below 2000 none, 2000 to 4499 two, 4500 or more three, with the same
        /// prices as initBoutiques.
        /// </summary>
        public static XElement initBoutiquesFromCapacite(int capacite, double renomee_champ)
        {
            int nbBoutiques = 0;
            if (capacite >= 2000 && capacite < 4500)
            {
                nbBoutiques = 2;
            }
            else if (capacite >= 4500)
            {
                nbBoutiques = 3;
            }

            return new XElement("boutiques",
                                new XAttribute("nbBoutiques", nbBoutiques),

                                new XAttribute("prixMaillot", 50.ToString(cultureInfo)),
                                new XAttribute("prixEcharpe", 15.ToString(cultureInfo)),
                                new XAttribute("prixCasquette", 10.ToString(cultureInfo)),
                                new XAttribute("prixBallon", 15.ToString(cultureInfo)));
        }

        /// <summary>
        /// Division 1 has mascot and cheerleaders at gamme 1 and speaker at 2. Division 2 drops the
        /// cheerleaders and sets the speaker to 1. Other divisions have no entertainment, with
        /// every entry at presence False and gamme -1.
        /// </summary>
        public static XElement initAnimations(int division)
        {
            XElement mascotte = null;
            XElement cheerleaders = null;
            XElement speaker = null;

            switch (division)
            {
                case 1: mascotte = new XElement("mascotte", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 1));
                        cheerleaders = new XElement("cheerleaders", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 1));
                        speaker = new XElement("speaker", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 2));
                        break;

                case 2: mascotte = new XElement("mascotte", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 1));
                        cheerleaders = new XElement("cheerleaders", new XAttribute("presence", Boolean.FalseString), new XAttribute("gamme", -1));
                        speaker = new XElement("speaker", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 1));
                        break;

                default: mascotte = new XElement("mascotte", new XAttribute("presence", Boolean.FalseString), new XAttribute("gamme", -1));
                        cheerleaders = new XElement("cheerleaders", new XAttribute("presence", Boolean.FalseString), new XAttribute("gamme", -1));
                        speaker = new XElement("speaker", new XAttribute("presence", Boolean.FalseString), new XAttribute("gamme", -1));
                        break;
            }

            return new XElement("animations", mascotte, cheerleaders, speaker);
        }
        /// <summary>
        /// The capacity bands reproduce the division presets. 2000 to 4499 seats matches division
        /// 2, 4500 or more matches division 1, and fewer than 2000 matches the empty default.
        /// </summary>
        public static XElement initAnimationsFromCapacite(int capacite, long budget, double renomee_champ)
        {
            XElement mascotte = null;
            XElement cheerleaders = null;
            XElement speaker = null;
            if (capacite >= 2000 && capacite < 4500)
            {
                mascotte = new XElement("mascotte", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 1));
                cheerleaders = new XElement("cheerleaders", new XAttribute("presence", Boolean.FalseString), new XAttribute("gamme", -1));
                speaker = new XElement("speaker", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 1));
            }
            else if (capacite >= 4500)
            {
                mascotte = new XElement("mascotte", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 1));
                cheerleaders = new XElement("cheerleaders", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 1));
                speaker = new XElement("speaker", new XAttribute("presence", Boolean.TrueString), new XAttribute("gamme", 2));
            }
            else
            {
                mascotte = new XElement("mascotte", new XAttribute("presence", Boolean.FalseString), new XAttribute("gamme", -1));
                cheerleaders = new XElement("cheerleaders", new XAttribute("presence", Boolean.FalseString), new XAttribute("gamme", -1));
                speaker = new XElement("speaker", new XAttribute("presence", Boolean.FalseString), new XAttribute("gamme", -1));
            }

            return new XElement("animations", mascotte, cheerleaders, speaker);
        }

        /// <summary>
        /// Division 1 gets two full crowns from initCouronne with 4. Division 2 gets one full crown
        /// and an empty second. Other divisions get crown 1 with only the north stand. Both
        /// couronne elements are always present, so lookups on crown 2 succeed even when nbCouronne
        /// is 1.
        /// </summary>
        public static XElement initTribunes(int division)
        {
            XElement tribunes = null;
            switch (division)
            {
                case 1: tribunes = new XElement("tribunes", new XAttribute("nbCouronne", 2),
                                initCouronne(1, 4), initCouronne(2, 4)); break;
                case 2: tribunes = new XElement("tribunes", new XAttribute("nbCouronne", 1),
                                initCouronne(1, 4), initCouronne(2, 0)); break;
                default: tribunes = new XElement("tribunes", new XAttribute("nbCouronne", 1),
                                initCouronne(1, 1), initCouronne(2, 0)); break;
            }

            return tribunes;
        }
        /// <summary>
        /// Distributes the capacity greedily over sixteen stands in a fixed order. Each stand takes
        /// up to its cap, or whatever remains, and a stand reached with nothing left is written as
        /// unbuilt. Home colors go on the four main stands of each crown, and away colors on the
        /// corners. If anything throws, for instance a null team when reading its colors, the error
        /// is logged and null is returned.
        /// </summary>
        public static XElement initTribunesFromCapacite(int capacite, double renomee_champ, int id_championnat, EquipeClub equipe)
        {
            XElement tribunes = null;
            // restant counts the seats still to place. Each block below either takes its full cap
            // and subtracts it, or takes all of restant and sets it to 0.
            int restant = capacite;

            XElement nord1 = null, sud1 = null, est1 = null, ouest1 = null, sudEst1 = null, sudOuest1 = null, nordEst1 = null, nordOuest1 = null;
            try
            {

                // Team colors are stored as ARGB32 values. They are converted to Unity colors and
                // wrapped so the attribute text uses SerializableColor's format.
                SerializableColor HomeTeam = new SerializableColor(LibTRANSVERSE.Helper.ColorExtensions.GetColorFromARGB32(equipe.CouleurHome));
                SerializableColor AwayTeam = new SerializableColor(LibTRANSVERSE.Helper.ColorExtensions.GetColorFromARGB32(equipe.CouleurAway));

                // prixTribune1 prices the crown-1 north and south stands, and prixTribune0 the
                // other crown-1 stands. prixTribune3 prices crown-2 north and south, and
                // prixTribune2 the other crown-2 stands.
                int prixTribune0 = 20, prixTribune1 = 30;
                int prixTribune2 = 10, prixTribune3 = 20;
                // The two named championships are checked before renown, so they keep their own
                // prices at any renown. Otherwise renown picks the band: renown 55, for example,
                // gives 10, 25, 15 and 20 for prices 0 to 3.
                if (id_championnat == Competition.Championnat_MELTANIA_ID)
                {
                    prixTribune0 = 60;
                    prixTribune1 = 90;
                    prixTribune2 = 25;
                    prixTribune3 = 40;
                }
                else if (id_championnat == CompetitionConstantes.COMPETITION_NCAA)
                {
                    prixTribune0 = 20;
                    prixTribune1 = 30;
                    prixTribune2 = 15;
                    prixTribune3 = 20;
                }
                else if (renomee_champ > 70)
                {
                    prixTribune0 = 20;
                    prixTribune1 = 30;
                    prixTribune2 = 15;
                    prixTribune3 = 20;
                }
                else if (renomee_champ >= 50)
                {
                    prixTribune0 = 10;
                    prixTribune1 = 25;
                    prixTribune2 = 15;
                    prixTribune3 = 20;
                }
                else if (renomee_champ >= 30)
                {
                    prixTribune0 = 7;
                    prixTribune1 = 15;
                    prixTribune2 = 10;
                    prixTribune3 = 12;
                }
                else
                {
                    prixTribune0 = 5;
                    prixTribune1 = 15;
                    prixTribune2 = 7;
                    prixTribune3 = 12;
                }

                // Comfort for the north and south stands is 2 from renown 80, 1 from renown 60,
                // else 0; renown 75 gives 1.
                int confortMax = 0;
                if (renomee_champ >= 80 ) confortMax = 2;
                else if(renomee_champ >= 60 ) confortMax = 1;

                // Crown-1 caps are 1000 for north and south, 500 for east and west, and 1000 for
                // each of the four corners: 7000 seats in all. For example, 2500 seats fill north
                // 1000, south 1000 and east 500, leaving west and every later stand at 0 and
                // unbuilt.
                if (restant >= 1000)
                {
                    nord1 = new XElement("nord",
                            new XAttribute("capacite", 1000),
                            new XAttribute("confort", confortMax),
                            new XAttribute("color", HomeTeam),
                            new XAttribute("prix", prixTribune1.ToString(cultureInfo)),
                            new XAttribute("estConstruite", true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant -= 1000;
                }
                else
                {
                    // A partial stand takes all of restant and is still marked built. Only with
                    // restant 0 is it unbuilt at capacity 0, and it then keeps this crown's
                    // comfort and price rather than -1.
                    nord1 = new XElement("nord",
                            new XAttribute("capacite", restant),
                            new XAttribute("confort", confortMax),
                            new XAttribute("color", HomeTeam),
                            new XAttribute("prix", prixTribune1.ToString(cultureInfo)),
                            new XAttribute("estConstruite", (restant == 0) ? false : true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = 0;
                }

                if (restant >= 1000)
                {
                    sud1 = new XElement("sud",
                            new XAttribute("capacite", 1000),
                            new XAttribute("confort", confortMax),
                            new XAttribute("color", HomeTeam),
                            new XAttribute("prix", prixTribune1.ToString(cultureInfo)),
                            new XAttribute("estConstruite", true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant -= 1000;
                }
                else
                {
                    sud1 = new XElement("sud",
                            new XAttribute("capacite", restant),
                            new XAttribute("confort", confortMax),
                            new XAttribute("color", HomeTeam),
                            new XAttribute("prix", prixTribune1.ToString(cultureInfo)),
                            new XAttribute("estConstruite", (restant == 0) ? false : true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = 0;
                }


                // East and west in crown 1 have comfort 0 and price prixTribune0, whatever the
                // renown.
                if (restant >= 500)
                {
                    est1 = new XElement("est",
                            new XAttribute("capacite", 500),
                            new XAttribute("confort", 0),
                            new XAttribute("color", HomeTeam),
                            new XAttribute("prix", prixTribune0.ToString(cultureInfo)),
                            new XAttribute("estConstruite", true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant -= 500;
                }
                else
                {
                    est1 = new XElement("est",
                            new XAttribute("capacite", restant),
                            new XAttribute("confort", 0),
                            new XAttribute("color", HomeTeam),
                            new XAttribute("prix", prixTribune0.ToString(cultureInfo)),
                            new XAttribute("estConstruite", (restant == 0) ? false : true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = 0;
                }

                if (restant >= 500)
                {
                    ouest1 = new XElement("ouest",
                            new XAttribute("capacite", 500),
                            new XAttribute("confort", 0),
                            new XAttribute("color", HomeTeam),
                            new XAttribute("prix", prixTribune0.ToString(cultureInfo)),
                            new XAttribute("estConstruite", true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant -= 500;
                }
                else
                {
                    ouest1 = new XElement("ouest",
                            new XAttribute("capacite", restant),
                            new XAttribute("confort", 0),
                            new XAttribute("color", HomeTeam),
                            new XAttribute("prix", prixTribune0.ToString(cultureInfo)),
                            new XAttribute("estConstruite", (restant == 0) ? false : true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = 0;
                }

                // The corners start the away-colored section. They fill in the order south-east,
                // south-west, north-east, north-west, 1000 seats each.
                if (restant >= 1000)
                {
                    sudEst1 = new XElement("sudEst",
                         new XAttribute("capacite", 1000),
                         new XAttribute("confort", 0),
                         new XAttribute("color", AwayTeam),
                         new XAttribute("prix", prixTribune0.ToString(cultureInfo)),
                         new XAttribute("estConstruite", true),
                         new XAttribute("enTravaux", false),
                         new XAttribute("tempsTravaux", 0),
                         new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant -= 1000;
                }
                else
                {
                    sudEst1 = new XElement("sudEst",
                         new XAttribute("capacite", restant),
                         new XAttribute("confort", 0),
                         new XAttribute("color", AwayTeam),
                         new XAttribute("prix", prixTribune0.ToString(cultureInfo)),
                         new XAttribute("estConstruite", (restant == 0) ? false : true),
                         new XAttribute("enTravaux", false),
                         new XAttribute("tempsTravaux", 0),
                         new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = 0;
                }

                if (restant >= 1000)
                {
                    sudOuest1 = new XElement("sudOuest",
                        new XAttribute("capacite", 1000),
                        new XAttribute("confort", 0),
                        new XAttribute("color", AwayTeam),
                        new XAttribute("prix", prixTribune0.ToString(cultureInfo)),
                        new XAttribute("estConstruite", true),
                        new XAttribute("enTravaux", false),
                        new XAttribute("tempsTravaux", 0),
                        new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant -= 1000;
                }
                else
                {
                    sudOuest1 = new XElement("sudOuest",
                        new XAttribute("capacite", restant),
                        new XAttribute("color", AwayTeam),
                        new XAttribute("confort", 0),
                        new XAttribute("prix", prixTribune0.ToString(cultureInfo)),
                        new XAttribute("estConstruite", (restant == 0) ? false : true),
                        new XAttribute("enTravaux", false),
                        new XAttribute("tempsTravaux", 0),
                        new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = 0;
                }

                if (restant >= 1000)
                {
                    nordEst1 = new XElement("nordEst",
                            new XAttribute("capacite", 1000),
                            new XAttribute("color", AwayTeam),
                            new XAttribute("confort", 0),
                            new XAttribute("prix", prixTribune0.ToString(cultureInfo)),
                            new XAttribute("estConstruite", true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant -= 1000;
                }
                else
                {
                    nordEst1 = new XElement("nordEst",
                            new XAttribute("capacite", restant),
                            new XAttribute("color", AwayTeam),
                            new XAttribute("confort", 0),
                            new XAttribute("prix", prixTribune0.ToString(cultureInfo)),
                            new XAttribute("estConstruite", (restant == 0) ? false : true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = 0;
                }

                if (restant >= 1000)
                {
                    nordOuest1 = new XElement("nordOuest",
                            new XAttribute("capacite", 1000),
                            new XAttribute("confort", 0),
                            new XAttribute("color", AwayTeam),
                            new XAttribute("prix", prixTribune0.ToString(cultureInfo)),
                            new XAttribute("estConstruite", true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant -= 1000;
                }
                else
                {
                    nordOuest1 = new XElement("nordOuest",
                            new XAttribute("capacite", restant),
                            new XAttribute("color", AwayTeam),
                            new XAttribute("confort", 0),
                            new XAttribute("prix", prixTribune0.ToString(cultureInfo)),
                            new XAttribute("estConstruite", (restant == 0) ? false : true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = 0;
                }

                // Crown 1 is complete here; restant now holds only the seats beyond its 7000.
                XElement first = new XElement("couronne",
                             new XAttribute("id", 1),
                             nord1, sud1, est1, ouest1, sudEst1, sudOuest1, nordEst1, nordOuest1);

                XElement nord2 = null, sud2 = null, est2 = null, ouest2 = null, sudEst2 = null, sudOuest2 = null, nordEst2 = null, nordOuest2 = null;

                // Crown-2 main stands cap at 1200 for north and south and 600 for east and west:
                // 3600 seats together. For example, 12000 seats leave 5000 after crown 1 and 1400
                // after these four.
                if (restant >= 1200)
                {
                    nord2 = new XElement("nord",
                            new XAttribute("capacite", 1200),
                            new XAttribute("confort", confortMax),
                            new XAttribute("color", HomeTeam),
                            new XAttribute("prix", prixTribune3.ToString(cultureInfo)),
                            new XAttribute("estConstruite", true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant -= 1200;
                }
                else
                {
                    nord2 = new XElement("nord",
                            new XAttribute("capacite", restant),
                            new XAttribute("confort", confortMax),
                            new XAttribute("color", HomeTeam),
                            new XAttribute("prix", prixTribune3.ToString(cultureInfo)),
                            new XAttribute("estConstruite", (restant == 0) ? false : true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = 0;
                }

                if (restant >= 1200)
                {
                    sud2 = new XElement("sud",
                            new XAttribute("capacite", 1200),
                            new XAttribute("confort", confortMax),
                            new XAttribute("color", HomeTeam),
                            new XAttribute("prix", prixTribune3.ToString(cultureInfo)),
                            new XAttribute("estConstruite", true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant -= 1200;
                }
                else
                {
                    sud2 = new XElement("sud",
                            new XAttribute("capacite", restant),
                            new XAttribute("confort", confortMax),
                            new XAttribute("color", HomeTeam),
                            new XAttribute("prix", prixTribune3.ToString(cultureInfo)),
                            new XAttribute("estConstruite", (restant == 0) ? false : true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = 0;
                }

                // Crown-2 west carries confortMax in both branches. East carries 0 at its full 600
                // and confortMax when it takes a partial or zero remainder.
                if (restant >= 600)
                {
                    est2 = new XElement("est",
                            new XAttribute("capacite", 600),
                            new XAttribute("confort", 0),
                            new XAttribute("color", HomeTeam),
                            new XAttribute("prix", prixTribune2.ToString(cultureInfo)),
                            new XAttribute("estConstruite", true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant -= 600;
                }
                else
                {
                    est2 = new XElement("est",
                            new XAttribute("capacite", restant),
                            new XAttribute("confort", confortMax),
                            new XAttribute("color", HomeTeam),
                            new XAttribute("prix", prixTribune2.ToString(cultureInfo)),
                            new XAttribute("estConstruite", (restant == 0) ? false : true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = 0;
                }

                if (restant >= 600)
                {
                    ouest2 = new XElement("ouest",
                            new XAttribute("capacite", 600),
                            new XAttribute("confort", confortMax),
                            new XAttribute("color", HomeTeam),
                            new XAttribute("prix", prixTribune2.ToString(cultureInfo)),
                            new XAttribute("estConstruite", true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant -= 600;
                }
                else
                {
                    ouest2 = new XElement("ouest",
                            new XAttribute("capacite", restant),
                            new XAttribute("confort", confortMax),
                            new XAttribute("color", HomeTeam),
                            new XAttribute("prix", prixTribune2.ToString(cultureInfo)),
                            new XAttribute("estConstruite", (restant == 0) ? false : true),
                            new XAttribute("enTravaux", false),
                            new XAttribute("tempsTravaux", 0),
                            new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = 0;
                }

                // What remains after the crown-2 main stands is split evenly over the four
                // corners, rounded down, with no cap: 1400 gives 350 each and 9400 gives 2350
                // each. A remainder not divisible by four leaves up to three seats unplaced; 1402
                // also gives 350 each and 2 seats are never assigned.
                int capSub = Convert.ToInt32(Math.Floor(restant / 4.0));

                // With 1 to 3 seats left, capSub is 0 and restant never falls. All four corners
                // are then marked built with capacity 0.
                if (restant > 0)
                {
                    sudEst2 = new XElement("sudEst",
                                        new XAttribute("capacite", capSub),
                                        new XAttribute("confort", 0),
                                        new XAttribute("color", AwayTeam),
                                        new XAttribute("prix", prixTribune2.ToString(cultureInfo)),
                                        new XAttribute("estConstruite", true),
                                        new XAttribute("enTravaux", false),
                                        new XAttribute("tempsTravaux", 0),
                                        new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant -= capSub;
                }
                else
                {
                    // A corner reached with nothing left gets confort -1, like the unbuilt stands
                    // of initCouronne, unlike the partial stands of crown 1.
                    sudEst2 = new XElement("sudEst",
                                        new XAttribute("capacite", 0),
                                        new XAttribute("confort", -1),
                                        new XAttribute("color", AwayTeam),
                                        new XAttribute("prix", prixTribune2.ToString(cultureInfo)),
                                        new XAttribute("estConstruite", false),
                                        new XAttribute("enTravaux", false),
                                        new XAttribute("tempsTravaux", 0),
                                        new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = 0;
                }

                if (restant > 0)
                {
                    sudOuest2 = new XElement("sudOuest",
                                        new XAttribute("capacite", capSub),
                                        new XAttribute("confort", 0),
                                        new XAttribute("color", AwayTeam),
                                        new XAttribute("prix", prixTribune2.ToString(cultureInfo)),
                                        new XAttribute("estConstruite", true),
                                        new XAttribute("enTravaux", false),
                                        new XAttribute("tempsTravaux", 0),
                                        new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = restant - capSub;
                }
                else
                {
                    sudOuest2 = new XElement("sudOuest",
                                        new XAttribute("capacite", 0),
                                        new XAttribute("confort", -1),
                                        new XAttribute("color", AwayTeam),
                                        new XAttribute("prix", prixTribune2.ToString(cultureInfo)),
                                        new XAttribute("estConstruite", false),
                                        new XAttribute("enTravaux", false),
                                        new XAttribute("tempsTravaux", 0),
                                        new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = 0;
                }

                if (restant > 0)
                {
                    nordEst2 = new XElement("nordEst",
                                        new XAttribute("capacite", capSub),
                                        new XAttribute("confort", 0),
                                        new XAttribute("color", AwayTeam),
                                        new XAttribute("prix", prixTribune2.ToString(cultureInfo)),
                                        new XAttribute("estConstruite", true),
                                        new XAttribute("enTravaux", false),
                                        new XAttribute("tempsTravaux", 0),
                                        new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = restant - capSub;
                }
                else
                {
                    nordEst2 = new XElement("nordEst",
                                        new XAttribute("capacite", 0),
                                        new XAttribute("confort", -1),
                                        new XAttribute("color", AwayTeam),
                                        new XAttribute("prix", prixTribune2.ToString(cultureInfo)),
                                        new XAttribute("estConstruite", false),
                                        new XAttribute("enTravaux", false),
                                        new XAttribute("tempsTravaux", 0),
                                        new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = 0;
                }

                if (restant > 0)
                {
                    nordOuest2 = new XElement("nordOuest",
                                        new XAttribute("capacite", capSub),
                                        new XAttribute("confort", 0),
                                        new XAttribute("color", AwayTeam),
                                        new XAttribute("prix", prixTribune2.ToString(cultureInfo)),
                                        new XAttribute("estConstruite", true),
                                        new XAttribute("enTravaux", false),
                                        new XAttribute("tempsTravaux", 0),
                                        new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = restant - capSub;
                }
                else
                {
                    nordOuest2 = new XElement("nordOuest",
                                        new XAttribute("capacite", 0),
                                        new XAttribute("confort", -1),
                                        new XAttribute("color", AwayTeam),
                                        new XAttribute("prix", prixTribune2.ToString(cultureInfo)),
                                        new XAttribute("estConstruite", false),
                                        new XAttribute("enTravaux", false),
                                        new XAttribute("tempsTravaux", 0),
                                        new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    restant = 0;
                }

                // Crown 2 carries id 2. Attendance lookups use the same id to pair each stand with
                // its figures.
                XElement second = new XElement("couronne",
                                    new XAttribute("id", 2),
                                    nord2, sud2, est2, ouest2, sudEst2, sudOuest2, nordEst2, nordOuest2);

                // nbCouronne is 2 even when the capacity left crown 2 entirely unbuilt, so
                // updateMoyenne always visits both crowns for these venues.
                tribunes = new XElement("tribunes", new XAttribute("nbCouronne", 2), first, second);
            }
            catch(Exception e)
            {
                Monitoring.Exception(e, "SalleXML > " + MethodInfoHelper.GetCurrentMethod("initTribunesFromCapacite"));
            }

            return tribunes;
        }

        /// <summary>
        /// Builds one crown with all eight stands; unbuilt ones have capacity 0, confort -1 and
        /// price 0. nbTribune 1 builds only the north stand. nbTribune 4 builds north and south at
        /// 1000 seats for 7.5, east and west at 500 for 5.0, and the four corners at 1000 seats
        /// priced 0: 7000 seats. Zero or any other count gives the all-unbuilt crown.
        /// </summary>
        public static XElement initCouronne(int rang, int nbTribune)
        {
            XElement nord = null;
            XElement sud = null;
            XElement est = null;
            XElement ouest = null;
            XElement sudEst = null;
            XElement sudOuest = null;
            XElement nordEst = null;
            XElement nordOuest = null;

            // A l'initalisation, on met le noir comme couleur d'affichage pour ne pas fausser la lecture
            SerializableColor Black = new SerializableColor(UnityEngine.Color.black);

            switch (nbTribune)
            {
                // Case 0 and the default branch build identical all-unbuilt crowns, so
                // initTribunes can request an empty second crown either way.
                case 0:
                    nord = new XElement("nord",
                               new XAttribute("capacite", 0),
                               new XAttribute("confort", -1),
                               new XAttribute("color", Black),
                               new XAttribute("prix", 0.ToString(cultureInfo)),
                               new XAttribute("estConstruite", false),
                               new XAttribute("enTravaux", false),
                               new XAttribute("tempsTravaux", 0),
                               new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sud = new XElement("sud",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    est = new XElement("est",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    ouest = new XElement("ouest",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sudEst = new XElement("sudEst",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sudOuest = new XElement("sudOuest",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    nordEst = new XElement("nordEst",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    nordOuest = new XElement("nordOuest",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    break;

                // Only the north stand is built, with 1000 seats at 7.5; this is the single-stand
                // crown used for the lowest divisions.
                case 1:
                    nord = new XElement("nord",
                                new XAttribute("capacite", 1000),
                                new XAttribute("confort", 0),
                                new XAttribute("color", Black),
                                new XAttribute("prix", (7.5).ToString(cultureInfo)),
                                new XAttribute("estConstruite", true),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sud = new XElement("sud",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    est = new XElement("est",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    ouest = new XElement("ouest",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sudEst = new XElement("sudEst",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sudOuest = new XElement("sudOuest",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    nordEst = new XElement("nordEst",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    nordOuest = new XElement("nordOuest",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    break;

                // The full crown: 7000 seats. The corner stands are built but priced 0, so they
                // add seats without adding to getTribunePrixTotal.
                case 4:
                    nord = new XElement("nord",
                                new XAttribute("capacite", 1000),
                                new XAttribute("confort", 0),
                                new XAttribute("color", Black),
                                new XAttribute("prix", (7.5).ToString(cultureInfo)),
                                new XAttribute("estConstruite", true),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sud = new XElement("sud",
                                new XAttribute("capacite", 1000),
                                new XAttribute("confort", 0),
                                new XAttribute("color", Black),
                                new XAttribute("prix", (7.5).ToString(cultureInfo)),
                                new XAttribute("estConstruite", true),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));

                    est = new XElement("est",
                                new XAttribute("capacite", 500),
                                new XAttribute("confort", 0),
                                new XAttribute("color", Black),
                                new XAttribute("prix", (5.0).ToString(cultureInfo)),
                                new XAttribute("estConstruite", true),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    ouest = new XElement("ouest",
                                new XAttribute("capacite", 500),
                                new XAttribute("confort", 0),
                                new XAttribute("color", Black),
                                new XAttribute("prix", (5.0).ToString(cultureInfo)),
                                new XAttribute("estConstruite", true),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));

                    sudEst = new XElement("sudEst",
                                new XAttribute("capacite", 1000),
                                new XAttribute("confort", 0),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", true),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sudOuest = new XElement("sudOuest",
                                new XAttribute("capacite", 1000),
                                new XAttribute("confort", 0),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", true),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    nordEst = new XElement("nordEst",
                                new XAttribute("capacite", 1000),
                                new XAttribute("confort", 0),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", true),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    nordOuest = new XElement("nordOuest",
                                new XAttribute("capacite", 1000),
                                new XAttribute("confort", 0),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", true),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    break;

                default:
                    nord = new XElement("nord",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sud = new XElement("sud",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    est = new XElement("est",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    ouest = new XElement("ouest", 
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sudEst = new XElement("sudEst",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sudOuest = new XElement("sudOuest",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    nordEst = new XElement("nordEst",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    nordOuest = new XElement("nordOuest",
                                new XAttribute("capacite", 0),
                                new XAttribute("confort", -1),
                                new XAttribute("color", Black),
                                new XAttribute("prix", 0.ToString(cultureInfo)),
                                new XAttribute("estConstruite", false),
                                new XAttribute("enTravaux", false),
                                new XAttribute("tempsTravaux", 0),
                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    break;
            }

            // Every stand element is added even when unbuilt. The stand getters can therefore look
            // up any direction without meeting a missing element.
            return new XElement("couronne",
                                new XAttribute("id", rang),
                                nord, sud, est, ouest, sudEst, sudOuest, nordEst, nordOuest);
        }

        /// <summary>
        /// Attendance layout: nbMatch, then a dernier section with the opponent name plus latest
        /// figures per crown, and a moyenne section with averages per crown. resetAffluenceMatch
        /// parses this text to start over.
        /// </summary>
        public static String initAffluenceSalle()
        {
            XElement temp =
                new XElement("affluence",
                    new XElement("nbMatch", 0),
                    new XElement("dernier",
                        new XElement("adversaire", ""),
                        initAffluenceCouronne(1),
                        initAffluenceCouronne(2)
                    ),
                    new XElement("moyenne",
                        initAffluenceCouronne(1),
                        initAffluenceCouronne(2)
                    )
                 );
            return temp.ToString();
        }
        /// <summary>
        /// Eight zero counts under one couronne element. The direction names must match those used
        /// by the attendance getters, getAffluenceTotale and updateMoyenne.
        /// </summary>
        public static XElement initAffluenceCouronne(int idCouronne)
        {
            XElement nord = new XElement("nord", 0);
            XElement sud = new XElement("sud", 0);
            XElement est = new XElement("est", 0);
            XElement ouest = new XElement("ouest", 0);
            XElement sudEst = new XElement("sudEst", 0);
            XElement sudOuest = new XElement("sudOuest", 0);
            XElement nordEst = new XElement("nordEst", 0);
            XElement nordOuest = new XElement("nordOuest", 0);
            return new XElement("couronne",
                new XAttribute("id", idCouronne), nord, sud, est, ouest, sudEst, sudOuest, nordEst, nordOuest);
        }
        #endregion
    }
}
