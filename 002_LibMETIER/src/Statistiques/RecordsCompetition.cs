/*
 * Keeps, for one competition and phase, the best single-player performance in each of sixteen
 * statistic categories, along with every player who shares that best value. Each category is a
 * list whose entries all carry the same Valeur, so only the first entry is compared against
 * anything new. UpdateUnRecord feeds individual records in one at a time, and MergerLesRecords
 * folds in another instance's lists one category at a time. GetRecordsFromType and the properties
 * hand out the live lists for reading. All of these work on the same list instances created by the
 * constructor, so a change made through a returned list is seen by later updates and merges.
 */
using System;
using System.Collections.Generic;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Statistiques
{
	/// <summary>
	///	Objet représentant les records toutes catégories confondues pour un type de competition donné.
	///		- pour une competition donnée
	/// </summary>
	public class RecordsCompetition
	{
		// idcompet
		protected int _idCompetition;
		// idphase
		protected int _idPhase;

		/// <summary>
		/// There is one list per category. Each list holds only the records tied at the highest
		/// Valeur seen so far, and it stays empty until the first record of that type arrives.
		/// </summary>
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_TEMPS_JEU;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_POINTS;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_REBONDS;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_REBOND_DEFENSIF;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_REBOND_OFFENSIF;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_PASSES_DECISIVES;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_INTERCEPTIONS;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_CONTRES;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_TIRS_REUSSIS;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_TIRS_TENTES;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_3PTS_REUSSIS;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_3PTS_TENTES;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_LF_REUSSIS;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_LF_TENTES;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_BALLES_PERDUES;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_EVALUATION;

		/// <summary>
		/// Initialise un objet vide
		/// </summary>
		public RecordsCompetition(int idCompetition, int id_phase)
		{
			// The two identifiers are only stored and returned by ToString and the properties. No
			// update or merge compares them, so records and instances from any competition or
			// phase are accepted as they come.
			_idCompetition = idCompetition;
			_idPhase = id_phase;

			// Every list starts empty rather than null. That is what lets UpdateUnRecord and
			// MergerLesRecords read Count, and then index 0 once Count is positive, without any
			// further checks.
			TYPE_RECORD_3PTS_REUSSIS		= new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_3PTS_TENTES			= new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_BALLES_PERDUES		= new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_CONTRES				= new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_EVALUATION			= new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_INTERCEPTIONS		= new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_LF_REUSSIS			= new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_LF_TENTES			= new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_PASSES_DECISIVES	= new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_POINTS				= new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_REBOND_DEFENSIF		= new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_REBOND_OFFENSIF		= new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_REBONDS				= new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_TEMPS_JEU			= new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_TIRS_REUSSIS		= new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_TIRS_TENTES			= new List<StatistiquesRecordJoueur>();
		}

		/// <summary>
		/// Gives a short label built from the two identifiers only, without any record content.
		/// </summary>
		public override string ToString()
		{
			// For example, competition 12 with phase 3 produces "12, phase :3".
			return _idCompetition.ToString() + ", phase :" + _idPhase.ToString();
		}


		/// <summary>
		/// Sélectionne la liste de records en fonction du type de record
		/// </summary>
		public List<StatistiquesRecordJoueur> GetRecordsFromType(byte type_record)
		{
			// Maps each type constant of StatistiquesRecordJoueur to its matching list. The list
			// returned is the field instance itself, not a copy, so adding to it or clearing it
			// through the result changes this object's records directly.
			switch (type_record)
			{
				case StatistiquesRecordJoueur.TYPE_RECORD_0_TEMPS_JEU:
					return TYPE_RECORD_TEMPS_JEU;
				case StatistiquesRecordJoueur.TYPE_RECORD_1_POINTS:
					return TYPE_RECORD_POINTS;
					
				case StatistiquesRecordJoueur.TYPE_RECORD_2_REBONDS:
					return TYPE_RECORD_REBONDS;
				case StatistiquesRecordJoueur.TYPE_RECORD_3_REBOND_DEFENSIF:
					return TYPE_RECORD_REBOND_DEFENSIF;
				case StatistiquesRecordJoueur.TYPE_RECORD_4_REBOND_OFFENSIF:
					return TYPE_RECORD_REBOND_OFFENSIF;
					
				case StatistiquesRecordJoueur.TYPE_RECORD_5_PASSES_DECISIVES:
					return TYPE_RECORD_PASSES_DECISIVES;
					
				case StatistiquesRecordJoueur.TYPE_RECORD_6_INTERCEPTIONS:
					return TYPE_RECORD_INTERCEPTIONS;
				case StatistiquesRecordJoueur.TYPE_RECORD_7_CONTRES:
					return TYPE_RECORD_CONTRES;
					
				case StatistiquesRecordJoueur.TYPE_RECORD_8_TIRS_REUSSIS:
					return TYPE_RECORD_TIRS_REUSSIS;
				case StatistiquesRecordJoueur.TYPE_RECORD_9_TIRS_TENTES:
					return TYPE_RECORD_TIRS_TENTES;
					
				case StatistiquesRecordJoueur.TYPE_RECORD_10_3PTS_REUSSIS:
					return TYPE_RECORD_3PTS_REUSSIS;
				case StatistiquesRecordJoueur.TYPE_RECORD_11_3PTS_TENTES:
					return TYPE_RECORD_3PTS_TENTES;
					
				case StatistiquesRecordJoueur.TYPE_RECORD_12_LF_REUSSIS:
					return TYPE_RECORD_LF_REUSSIS;
				case StatistiquesRecordJoueur.TYPE_RECORD_13_LF_TENTES:
					return TYPE_RECORD_LF_TENTES;
					
				case StatistiquesRecordJoueur.TYPE_RECORD_14_BALLES_PERDUES:
					return TYPE_RECORD_BALLES_PERDUES;

				case StatistiquesRecordJoueur.TYPE_RECORD_15_EVALUATION:
					return TYPE_RECORD_EVALUATION;

				// A type with no matching constant yields null instead of an exception, so callers
				// must test the result before reading Count or iterating.
				default:
					return null;
			}
		}

		/// <summary>
		/// Adds one record to the list matching its TypeRecord and keeps only the best value. Each
		/// list holds records that all share the same Valeur, so index 0 stands for the whole list.
		/// A higher value always wins, including for turnovers and attempts. A TypeRecord with no
		/// matching case falls through the switch and the record is silently ignored. prendreEnCompte_Match2TourComme2Matchs is
		/// not read here.
		/// </summary>
		public void UpdateUnRecord(StatistiquesRecordJoueur record, bool prendreEnCompte_Match2TourComme2Matchs = false)
		{
			// Every case below applies the same rule against the first entry of its list. An empty
			// list takes the record. A strictly higher value clears the list and then adds the
			// record. An equal value is appended as a tie. A lower value is dropped and the list
			// is left untouched.
			switch (record.TypeRecord)
			{
				#region Récupération des 3pts réussies
					case StatistiquesRecordJoueur.TYPE_RECORD_10_3PTS_REUSSIS:
						// Example: the list holds one record at 12. A new record at 12 passes this
						// test and is appended, giving two entries. Then one at 15 clears both and
						// stays alone. Then one at 10 fails this test and is ignored.
						if (TYPE_RECORD_3PTS_REUSSIS.Count == 0 || TYPE_RECORD_3PTS_REUSSIS[0].Valeur <= record.Valeur)
						{
							// The clear happens only on a strict increase, which keeps every entry
							// at the same Valeur. Passing the same record object twice appends it
							// twice, because it ties with itself.
							if (TYPE_RECORD_3PTS_REUSSIS.Count > 0 && TYPE_RECORD_3PTS_REUSSIS[0].Valeur < record.Valeur)
							{
								TYPE_RECORD_3PTS_REUSSIS.Clear();
							}
							// The record is appended after any earlier ties, so entries stay in
							// arrival order among equals.
							TYPE_RECORD_3PTS_REUSSIS.Add(record);
						}
						break;
				#endregion

				#region Récupération des 3pts tentés
					case StatistiquesRecordJoueur.TYPE_RECORD_11_3PTS_TENTES:
						if (TYPE_RECORD_3PTS_TENTES.Count == 0 || TYPE_RECORD_3PTS_TENTES[0].Valeur <= record.Valeur)
						{
							if (TYPE_RECORD_3PTS_TENTES.Count > 0 && TYPE_RECORD_3PTS_TENTES[0].Valeur < record.Valeur)
							{
								TYPE_RECORD_3PTS_TENTES.Clear();
							}
							TYPE_RECORD_3PTS_TENTES.Add(record);
						}
						break;
				#endregion

				#region Récupération des balles perdues
					case StatistiquesRecordJoueur.TYPE_RECORD_14_BALLES_PERDUES:
						if (TYPE_RECORD_BALLES_PERDUES.Count == 0 || TYPE_RECORD_BALLES_PERDUES[0].Valeur <= record.Valeur)
						{
							if (TYPE_RECORD_BALLES_PERDUES.Count > 0 && TYPE_RECORD_BALLES_PERDUES[0].Valeur < record.Valeur)
							{
								TYPE_RECORD_BALLES_PERDUES.Clear();
							}
							TYPE_RECORD_BALLES_PERDUES.Add(record);
						}
						break;
				#endregion

				#region Récupération des contres
					case StatistiquesRecordJoueur.TYPE_RECORD_7_CONTRES:
						if (TYPE_RECORD_CONTRES.Count == 0 || TYPE_RECORD_CONTRES[0].Valeur <= record.Valeur)
						{
							if (TYPE_RECORD_CONTRES.Count > 0 && TYPE_RECORD_CONTRES[0].Valeur < record.Valeur)
							{
								TYPE_RECORD_CONTRES.Clear();
							}
							TYPE_RECORD_CONTRES.Add(record);
						}
						break;
				#endregion

				#region Récupération des interceptions
					case StatistiquesRecordJoueur.TYPE_RECORD_6_INTERCEPTIONS:
						if (TYPE_RECORD_INTERCEPTIONS.Count == 0 || TYPE_RECORD_INTERCEPTIONS[0].Valeur <= record.Valeur)
						{
							if (TYPE_RECORD_INTERCEPTIONS.Count > 0 && TYPE_RECORD_INTERCEPTIONS[0].Valeur < record.Valeur)
							{
								TYPE_RECORD_INTERCEPTIONS.Clear();
							}
							TYPE_RECORD_INTERCEPTIONS.Add(record);
						}
						break;
				#endregion

				#region Récupération des lancers francs réussies
					case StatistiquesRecordJoueur.TYPE_RECORD_12_LF_REUSSIS:
						if (TYPE_RECORD_LF_REUSSIS.Count == 0 || TYPE_RECORD_LF_REUSSIS[0].Valeur <= record.Valeur)
						{
							if (TYPE_RECORD_LF_REUSSIS.Count > 0 && TYPE_RECORD_LF_REUSSIS[0].Valeur < record.Valeur)
							{
								TYPE_RECORD_LF_REUSSIS.Clear();
							}
							TYPE_RECORD_LF_REUSSIS.Add(record);
						}
						break;
				#endregion

				#region Récupération des lancers francs tentes
					case StatistiquesRecordJoueur.TYPE_RECORD_13_LF_TENTES:
						if (TYPE_RECORD_LF_TENTES == null || TYPE_RECORD_LF_TENTES.Count == 0 || TYPE_RECORD_LF_TENTES[0].Valeur <= record.Valeur)
						{
							if (TYPE_RECORD_LF_TENTES.Count > 0 && TYPE_RECORD_LF_TENTES[0].Valeur < record.Valeur)
							{
								TYPE_RECORD_LF_TENTES.Clear();
							}
							TYPE_RECORD_LF_TENTES.Add(record);
						}
						break;
				#endregion

				#region Récupération des minutes passées en match
					// Playing time uses the same comparison as the counted statistics, so the
					// largest Valeur is kept.
					case StatistiquesRecordJoueur.TYPE_RECORD_0_TEMPS_JEU:
						if (TYPE_RECORD_TEMPS_JEU.Count == 0 || TYPE_RECORD_TEMPS_JEU[0].Valeur <= record.Valeur)
						{
							if (TYPE_RECORD_TEMPS_JEU.Count > 0 && TYPE_RECORD_TEMPS_JEU[0].Valeur < record.Valeur)
							{
								TYPE_RECORD_TEMPS_JEU.Clear();
							}
							TYPE_RECORD_TEMPS_JEU.Add(record);
						}
						break;
				#endregion

				#region Récupération des passes décisives
					case StatistiquesRecordJoueur.TYPE_RECORD_5_PASSES_DECISIVES:
						if (TYPE_RECORD_PASSES_DECISIVES.Count == 0 || TYPE_RECORD_PASSES_DECISIVES[0].Valeur <= record.Valeur)
						{
							if (TYPE_RECORD_PASSES_DECISIVES.Count > 0 && TYPE_RECORD_PASSES_DECISIVES[0].Valeur < record.Valeur)
							{
								TYPE_RECORD_PASSES_DECISIVES.Clear();
							}
							TYPE_RECORD_PASSES_DECISIVES.Add(record);
						}
						break;
				#endregion

				#region Récupération des points
					// This case and the free-throw-attempts case also test the field for null
					// first. The lists are never null after construction, so in practice the Count
					// test decides.
					case StatistiquesRecordJoueur.TYPE_RECORD_1_POINTS:
						if (TYPE_RECORD_POINTS == null || TYPE_RECORD_POINTS.Count == 0 || TYPE_RECORD_POINTS[0].Valeur <= record.Valeur)
						{
							if (TYPE_RECORD_POINTS.Count > 0 && TYPE_RECORD_POINTS[0].Valeur < record.Valeur)
							{
								TYPE_RECORD_POINTS.Clear();
							}
							TYPE_RECORD_POINTS.Add(record);
						}
						break;
				#endregion

				#region Récupération des rebonds défensifs
					case StatistiquesRecordJoueur.TYPE_RECORD_3_REBOND_DEFENSIF:
						if (TYPE_RECORD_REBOND_DEFENSIF.Count == 0 || TYPE_RECORD_REBOND_DEFENSIF[0].Valeur <= record.Valeur)
						{
							if (TYPE_RECORD_REBOND_DEFENSIF.Count > 0 && TYPE_RECORD_REBOND_DEFENSIF[0].Valeur < record.Valeur)
							{
								TYPE_RECORD_REBOND_DEFENSIF.Clear();
							}
							TYPE_RECORD_REBOND_DEFENSIF.Add(record);
						}
						break;
				#endregion

				#region Récupération des rebonds offensifs
					case StatistiquesRecordJoueur.TYPE_RECORD_4_REBOND_OFFENSIF:
						if (TYPE_RECORD_REBOND_OFFENSIF.Count == 0 || TYPE_RECORD_REBOND_OFFENSIF[0].Valeur <= record.Valeur)
						{
							if (TYPE_RECORD_REBOND_OFFENSIF.Count > 0 && TYPE_RECORD_REBOND_OFFENSIF[0].Valeur < record.Valeur)
							{
								TYPE_RECORD_REBOND_OFFENSIF.Clear();
							}
							TYPE_RECORD_REBOND_OFFENSIF.Add(record);
						}
						break;
				#endregion

				#region Récupération des tirs réussies
					case StatistiquesRecordJoueur.TYPE_RECORD_8_TIRS_REUSSIS:
						if (TYPE_RECORD_TIRS_REUSSIS.Count == 0 || TYPE_RECORD_TIRS_REUSSIS[0].Valeur <= record.Valeur)
						{
							if (TYPE_RECORD_TIRS_REUSSIS.Count > 0 && TYPE_RECORD_TIRS_REUSSIS[0].Valeur < record.Valeur)
							{
								TYPE_RECORD_TIRS_REUSSIS.Clear();
							}
							TYPE_RECORD_TIRS_REUSSIS.Add(record);
						}
						break;
				#endregion

				#region Récupération des tirs tentés
					case StatistiquesRecordJoueur.TYPE_RECORD_9_TIRS_TENTES:
						if (TYPE_RECORD_TIRS_TENTES.Count == 0 || TYPE_RECORD_TIRS_TENTES[0].Valeur <= record.Valeur)
						{
							if (TYPE_RECORD_TIRS_TENTES.Count > 0 && TYPE_RECORD_TIRS_TENTES[0].Valeur < record.Valeur)
							{
								TYPE_RECORD_TIRS_TENTES.Clear();
							}
							TYPE_RECORD_TIRS_TENTES.Add(record);
						}
						break;
				#endregion

				#region Récupération des rebonds
					case StatistiquesRecordJoueur.TYPE_RECORD_2_REBONDS:
						if (TYPE_RECORD_REBONDS.Count == 0 || TYPE_RECORD_REBONDS[0].Valeur <= record.Valeur)
						{
							if (TYPE_RECORD_REBONDS.Count > 0 && TYPE_RECORD_REBONDS[0].Valeur < record.Valeur)
							{
								TYPE_RECORD_REBONDS.Clear();
							}
							TYPE_RECORD_REBONDS.Add(record);
						}
						break;
				#endregion

				#region Récupération des évaluations
					// Evaluation follows the identical rule. A record equal to the current best
					// joins the list beside it, whatever its other fields hold.
					case StatistiquesRecordJoueur.TYPE_RECORD_15_EVALUATION:
						if (TYPE_RECORD_EVALUATION.Count == 0 || TYPE_RECORD_EVALUATION[0].Valeur <= record.Valeur)
						{
							if (TYPE_RECORD_EVALUATION.Count > 0 && TYPE_RECORD_EVALUATION[0].Valeur < record.Valeur)
							{
								TYPE_RECORD_EVALUATION.Clear();
							}
							TYPE_RECORD_EVALUATION.Add(record);
						}
						break;
				#endregion
			}
		}

		/// <summary>
		/// Merges another instance into this one, category by category. It applies UpdateUnRecord's
		/// keep-the-best rule to whole lists, using the other instance's first entry to stand for
		/// all of its entries. prendreEnCompte_Match2TourComme2Matchs is not read. The argument's
		/// lists are only read; the merged entries are added to this object's lists.
		/// </summary>
		public void MergerLesRecords(RecordsCompetition record, bool prendreEnCompte_Match2TourComme2Matchs = false)
		{
			// Any exception is caught and logged below. A failure partway through leaves the
			// categories handled before it already merged and the rest unchanged. A null argument
			// fails at the first category and ends up there too.
			try
			{
				#region Concaténation des records des 3ptreussis
					// An empty incoming list is skipped outright. This also keeps the next line
					// from reading index 0 of an empty list.
					if (record.TYPE_RECORD_3PTS_REUSSIS.Count > 0)
					{
						// Example: this holds one record at 20 and the other holds two at 25.
						// Since 20 is less than 25, this list is cleared and both incoming entries
						// are added. Had the other held records at 20, they would be appended
						// beside the existing one as ties. At 18 they would be ignored entirely.
						if (TYPE_RECORD_3PTS_REUSSIS.Count == 0 || TYPE_RECORD_3PTS_REUSSIS[0].Valeur <= record.TYPE_RECORD_3PTS_REUSSIS[0].Valeur)
						{
							if (TYPE_RECORD_3PTS_REUSSIS.Count > 0 && TYPE_RECORD_3PTS_REUSSIS[0].Valeur < record.TYPE_RECORD_3PTS_REUSSIS[0].Valeur)
							{
								TYPE_RECORD_3PTS_REUSSIS.Clear();
							}

							// AddRange appends all incoming entries in their order, so ties
							// already present keep their places at the front.
							TYPE_RECORD_3PTS_REUSSIS.AddRange(record.TYPE_RECORD_3PTS_REUSSIS);
						}
					}
				#endregion

				#region Concaténation des records des 3pttentes
					if (record.TYPE_RECORD_3PTS_TENTES.Count > 0)
					{
						if (TYPE_RECORD_3PTS_TENTES.Count == 0 || TYPE_RECORD_3PTS_TENTES[0].Valeur <= record.TYPE_RECORD_3PTS_TENTES[0].Valeur)
						{
							if (TYPE_RECORD_3PTS_TENTES.Count > 0 && TYPE_RECORD_3PTS_TENTES[0].Valeur < record.TYPE_RECORD_3PTS_TENTES[0].Valeur)
							{
								TYPE_RECORD_3PTS_TENTES.Clear();
							}

							TYPE_RECORD_3PTS_TENTES.AddRange(record.TYPE_RECORD_3PTS_TENTES);
						}
					}
				#endregion

				#region Concaténation des records des balles perdues
					if (record.TYPE_RECORD_BALLES_PERDUES.Count > 0)
					{
						if (TYPE_RECORD_BALLES_PERDUES.Count == 0 || TYPE_RECORD_BALLES_PERDUES[0].Valeur <= record.TYPE_RECORD_BALLES_PERDUES[0].Valeur)
						{
							if (TYPE_RECORD_BALLES_PERDUES.Count > 0 && TYPE_RECORD_BALLES_PERDUES[0].Valeur < record.TYPE_RECORD_BALLES_PERDUES[0].Valeur)
							{
								TYPE_RECORD_BALLES_PERDUES.Clear();
							}

							TYPE_RECORD_BALLES_PERDUES.AddRange(record.TYPE_RECORD_BALLES_PERDUES);
						}
					}
				#endregion

				#region Concaténation des records des contres
					if (record.TYPE_RECORD_CONTRES.Count > 0)
					{
						if (TYPE_RECORD_CONTRES.Count == 0 || TYPE_RECORD_CONTRES[0].Valeur <= record.TYPE_RECORD_CONTRES[0].Valeur)
						{
							if (TYPE_RECORD_CONTRES.Count > 0 && TYPE_RECORD_CONTRES[0].Valeur < record.TYPE_RECORD_CONTRES[0].Valeur)
							{
								TYPE_RECORD_CONTRES.Clear();
							}

							TYPE_RECORD_CONTRES.AddRange(record.TYPE_RECORD_CONTRES);
						}
					}
				#endregion

				#region Concaténation des records des interceptions
					if (record.TYPE_RECORD_INTERCEPTIONS.Count > 0)
					{
						if (TYPE_RECORD_INTERCEPTIONS.Count == 0 || TYPE_RECORD_INTERCEPTIONS[0].Valeur <= record.TYPE_RECORD_INTERCEPTIONS[0].Valeur)
						{
							if (TYPE_RECORD_INTERCEPTIONS.Count > 0 && TYPE_RECORD_INTERCEPTIONS[0].Valeur < record.TYPE_RECORD_INTERCEPTIONS[0].Valeur)
							{
								TYPE_RECORD_INTERCEPTIONS.Clear();
							}

							TYPE_RECORD_INTERCEPTIONS.AddRange(record.TYPE_RECORD_INTERCEPTIONS);
						}
					}
				#endregion

				#region Concaténation des records des lancers francs réussies
					if (record.TYPE_RECORD_LF_REUSSIS.Count > 0)
					{
						if (TYPE_RECORD_LF_REUSSIS.Count == 0 || TYPE_RECORD_LF_REUSSIS[0].Valeur <= record.TYPE_RECORD_LF_REUSSIS[0].Valeur)
						{
							if (TYPE_RECORD_LF_REUSSIS.Count > 0 && TYPE_RECORD_LF_REUSSIS[0].Valeur < record.TYPE_RECORD_LF_REUSSIS[0].Valeur)
							{
								TYPE_RECORD_LF_REUSSIS.Clear();
							}

							TYPE_RECORD_LF_REUSSIS.AddRange(record.TYPE_RECORD_LF_REUSSIS);
						}
					}
				#endregion

				#region Concaténation des records des lancers francs tentes
					if (record.TYPE_RECORD_LF_TENTES.Count > 0)
					{
						if (TYPE_RECORD_LF_TENTES.Count == 0 || TYPE_RECORD_LF_TENTES[0].Valeur <= record.TYPE_RECORD_LF_TENTES[0].Valeur)
						{
							if (TYPE_RECORD_LF_TENTES.Count > 0 && TYPE_RECORD_LF_TENTES[0].Valeur < record.TYPE_RECORD_LF_TENTES[0].Valeur)
							{
								TYPE_RECORD_LF_TENTES.Clear();
							}

							TYPE_RECORD_LF_TENTES.AddRange(record.TYPE_RECORD_LF_TENTES);
						}
					}
				#endregion

				#region Concaténation des records des minutes passées en match
					// Playing time merges the same way, so after several merges the list holds
					// every entry from every source that reached the overall maximum.
					if (record.TYPE_RECORD_TEMPS_JEU.Count > 0)
					{
						if (TYPE_RECORD_TEMPS_JEU.Count == 0 || TYPE_RECORD_TEMPS_JEU[0].Valeur <= record.TYPE_RECORD_TEMPS_JEU[0].Valeur)
						{
							if (TYPE_RECORD_TEMPS_JEU.Count > 0 && TYPE_RECORD_TEMPS_JEU[0].Valeur < record.TYPE_RECORD_TEMPS_JEU[0].Valeur)
							{
								TYPE_RECORD_TEMPS_JEU.Clear();
							}

							TYPE_RECORD_TEMPS_JEU.AddRange(record.TYPE_RECORD_TEMPS_JEU);
						}
					}
				#endregion

				#region Concaténation des records des passes décisives
					if (record.TYPE_RECORD_PASSES_DECISIVES.Count > 0)
					{
						if (TYPE_RECORD_PASSES_DECISIVES.Count == 0 || TYPE_RECORD_PASSES_DECISIVES[0].Valeur <= record.TYPE_RECORD_PASSES_DECISIVES[0].Valeur)
						{
							if (TYPE_RECORD_PASSES_DECISIVES.Count > 0 && TYPE_RECORD_PASSES_DECISIVES[0].Valeur < record.TYPE_RECORD_PASSES_DECISIVES[0].Valeur)
							{
								TYPE_RECORD_PASSES_DECISIVES.Clear();
							}

							TYPE_RECORD_PASSES_DECISIVES.AddRange(record.TYPE_RECORD_PASSES_DECISIVES);
						}
					}
				#endregion

				#region Concaténation des records de points
					// When two merged instances tie on points, both sets of scorers are kept. A
					// record present in both sources therefore appears twice.
					if (record.TYPE_RECORD_POINTS.Count > 0)
					{
						if (TYPE_RECORD_POINTS.Count == 0 || TYPE_RECORD_POINTS[0].Valeur <= record.TYPE_RECORD_POINTS[0].Valeur)
						{
							if (TYPE_RECORD_POINTS.Count > 0 && TYPE_RECORD_POINTS[0].Valeur < record.TYPE_RECORD_POINTS[0].Valeur)
							{
								TYPE_RECORD_POINTS.Clear();
							}

							TYPE_RECORD_POINTS.AddRange(record.TYPE_RECORD_POINTS);
						}
					}
				#endregion

				#region Concaténation des records des rebonds defensifs
					if (record.TYPE_RECORD_REBOND_DEFENSIF.Count > 0)
					{
						if (TYPE_RECORD_REBOND_DEFENSIF.Count == 0 || TYPE_RECORD_REBOND_DEFENSIF[0].Valeur <= record.TYPE_RECORD_REBOND_DEFENSIF[0].Valeur)
						{
							if (TYPE_RECORD_REBOND_DEFENSIF.Count > 0 && TYPE_RECORD_REBOND_DEFENSIF[0].Valeur < record.TYPE_RECORD_REBOND_DEFENSIF[0].Valeur)
							{
								TYPE_RECORD_REBOND_DEFENSIF.Clear();
							}

							TYPE_RECORD_REBOND_DEFENSIF.AddRange(record.TYPE_RECORD_REBOND_DEFENSIF);
						}
					}
				#endregion

				#region Concaténation des records des rebonds Offensifs
					if (record.TYPE_RECORD_REBOND_OFFENSIF.Count > 0)
					{
						if (TYPE_RECORD_REBOND_OFFENSIF.Count == 0 || TYPE_RECORD_REBOND_OFFENSIF[0].Valeur <= record.TYPE_RECORD_REBOND_OFFENSIF[0].Valeur)
						{
							if (TYPE_RECORD_REBOND_OFFENSIF.Count > 0 && TYPE_RECORD_REBOND_OFFENSIF[0].Valeur < record.TYPE_RECORD_REBOND_OFFENSIF[0].Valeur)
							{
								TYPE_RECORD_REBOND_OFFENSIF.Clear();
							}

							TYPE_RECORD_REBOND_OFFENSIF.AddRange(record.TYPE_RECORD_REBOND_OFFENSIF);
						}
					}
				#endregion

				#region Concaténation des records des tirs réussies
					if (record.TYPE_RECORD_TIRS_REUSSIS.Count > 0)
					{
						if (TYPE_RECORD_TIRS_REUSSIS.Count == 0 || TYPE_RECORD_TIRS_REUSSIS[0].Valeur <= record.TYPE_RECORD_TIRS_REUSSIS[0].Valeur)
						{
							if (TYPE_RECORD_TIRS_REUSSIS.Count > 0 && TYPE_RECORD_TIRS_REUSSIS[0].Valeur < record.TYPE_RECORD_TIRS_REUSSIS[0].Valeur)
							{
								TYPE_RECORD_TIRS_REUSSIS.Clear();
							}

							TYPE_RECORD_TIRS_REUSSIS.AddRange(record.TYPE_RECORD_TIRS_REUSSIS);
						}
					}
				#endregion

				#region Concaténation des records des tirs tentés
					if (record.TYPE_RECORD_TIRS_TENTES.Count > 0)
					{
						if (TYPE_RECORD_TIRS_TENTES.Count == 0 || TYPE_RECORD_TIRS_TENTES[0].Valeur <= record.TYPE_RECORD_TIRS_TENTES[0].Valeur)
						{
							if (TYPE_RECORD_TIRS_TENTES.Count > 0 && TYPE_RECORD_TIRS_TENTES[0].Valeur < record.TYPE_RECORD_TIRS_TENTES[0].Valeur)
							{
								TYPE_RECORD_TIRS_TENTES.Clear();
							}

							TYPE_RECORD_TIRS_TENTES.AddRange(record.TYPE_RECORD_TIRS_TENTES);
						}
					}
				#endregion

				#region Concaténation des records des rebonds
					if (record.TYPE_RECORD_REBONDS.Count > 0)
					{
						if (TYPE_RECORD_REBONDS.Count == 0 || TYPE_RECORD_REBONDS[0].Valeur <= record.TYPE_RECORD_REBONDS[0].Valeur)
						{
							if (TYPE_RECORD_REBONDS.Count > 0 && TYPE_RECORD_REBONDS[0].Valeur < record.TYPE_RECORD_REBONDS[0].Valeur)
							{
								TYPE_RECORD_REBONDS.Clear();
							}

							TYPE_RECORD_REBONDS.AddRange(record.TYPE_RECORD_REBONDS);
						}
					}
				#endregion

				#region Concaténation des evaluations
					// Evaluation is the last category handled. If an earlier block throws, this
					// one is not reached and keeps its previous content.
					if (record.TYPE_RECORD_EVALUATION.Count > 0)
					{
						if (TYPE_RECORD_EVALUATION.Count == 0 || TYPE_RECORD_EVALUATION[0].Valeur <= record.TYPE_RECORD_EVALUATION[0].Valeur)
						{
							if (TYPE_RECORD_EVALUATION.Count > 0 && TYPE_RECORD_EVALUATION[0].Valeur < record.TYPE_RECORD_EVALUATION[0].Valeur)
							{
								TYPE_RECORD_EVALUATION.Clear();
							}

							TYPE_RECORD_EVALUATION.AddRange(record.TYPE_RECORD_EVALUATION);
						}
					}
				#endregion
			}
			catch(Exception ex)
			{
				// The error is reported through Monitoring.Exception, with this type's name and
				// the method name as context. It is not rethrown, so callers get no signal that
				// the merge stopped early.
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("MergerLesRecords") );
			}
		}

		#region Les getters setters
			/// <summary>
			/// Returns the idCompetition
			/// </summary>
			public int IdCompetition
			{
				// Reading and writing the identifier has no effect on the stored record lists.
				get { return _idCompetition; }
				// Changing the identifier only relabels this object. Records already collected for
				// the previous competition stay in the lists.
				set { _idCompetition = value; }
			}

			/// <summary>
			/// Returns the idPhase
			/// </summary>
			public int IdPhase
			{
				// Like IdCompetition, this value is only a label. Updates and merges never look at
				// it.
				get { return _idPhase; }
				// Setting a new phase keeps every existing record. Build a new instance to start
				// the records empty for another phase.
				set { _idPhase = value; }
			}

			/// <summary>
			/// Retourne la liste des records de temps de jeu des joueurs
			/// </summary>
			public List<StatistiquesRecordJoueur> RecordTempsDeJeu { get { return TYPE_RECORD_TEMPS_JEU; } }

			/// <summary>
			/// Retourne la liste des records de points des joueurs
			/// </summary>
			public List<StatistiquesRecordJoueur> RecordPoints { get { return TYPE_RECORD_POINTS; } }

			/// <summary>
			/// Retourne la liste des records de rebonds des joueurs
			/// </summary>
			public List<StatistiquesRecordJoueur> RecordRebonds { get { return TYPE_RECORD_REBONDS; } }

			/// <summary>
			/// Retourne la liste des records de rebonds defensifs des joueurs
			/// </summary>
			public List<StatistiquesRecordJoueur> RecordRebondsDefensifs { get { return TYPE_RECORD_REBOND_DEFENSIF; } }

			/// <summary>
			/// Retourne la liste des records de rebonds offensifs des joueurs
			/// </summary>
			public List<StatistiquesRecordJoueur> RecordRebondsOffensifs { get { return TYPE_RECORD_REBOND_OFFENSIF; } }

			/// <summary>
			/// Retourne la liste des records de passes décisives des joueurs
			/// </summary>
			public List<StatistiquesRecordJoueur> RecordPassesDecisives { get { return TYPE_RECORD_PASSES_DECISIVES; } }

			/// <summary>
			/// Retourne la liste des records d'interceptions des joueurs
			/// </summary>
			public List<StatistiquesRecordJoueur> RecordInterceptions { get { return TYPE_RECORD_INTERCEPTIONS; } }

			/// <summary>
			/// Retourne la liste des records de contres des joueurs
			/// </summary>
			public List<StatistiquesRecordJoueur> RecordContres { get { return TYPE_RECORD_CONTRES; } }

			/// <summary>
			/// Retourne la liste des records de tirs réussies des joueurs
			/// </summary>
			public List<StatistiquesRecordJoueur> RecordTirsReussis { get { return TYPE_RECORD_TIRS_REUSSIS; } }

			/// <summary>
			/// Retourne la liste des records de tirs tentes des joueurs
			/// </summary>
			public List<StatistiquesRecordJoueur> RecordTirsTentes { get { return TYPE_RECORD_TIRS_TENTES; } }

			/// <summary>
			/// Retourne la liste des records de 3pts reussis des joueurs
			/// </summary>
			public List<StatistiquesRecordJoueur> Record3ptsReussis { get { return TYPE_RECORD_3PTS_REUSSIS; } }

			/// <summary>
			/// Retourne la liste des records de 3pts tentes
			/// </summary>
			public List<StatistiquesRecordJoueur> Record3ptsTentes { get { return TYPE_RECORD_3PTS_TENTES; } }

			/// <summary>
			/// Retourne la liste des records de lancers francs réussis des joueurs
			/// </summary>
			public List<StatistiquesRecordJoueur> RecordLfReussis { get { return TYPE_RECORD_LF_REUSSIS; } }

			/// <summary>
			/// Retourne la liste des records de lancers francs tentés des joueurs
			/// </summary>
			public List<StatistiquesRecordJoueur> RecordLfTentes { get { return TYPE_RECORD_LF_TENTES; } }

			/// <summary>
			/// Retourne la liste des records de balles perdus des joueurs
			/// </summary>
			public List<StatistiquesRecordJoueur> RecordBallesPerdues { get { return TYPE_RECORD_BALLES_PERDUES; } }

			/// <summary>
			/// Retourne la liste des records d'evaluations des joueurs
			/// </summary>
			public List<StatistiquesRecordJoueur> RecordEvaluation { get { return TYPE_RECORD_EVALUATION; } }
		#endregion

	}
}
