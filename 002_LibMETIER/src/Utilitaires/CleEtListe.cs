namespace LibMETIER.Utilitaires
{
    /// <summary>
    /// Une clé et la liste des éléments qui la partagent
    /// </summary>
    public class CleEtListe<TCle, TListe>
    {
        public CleEtListe(TCle cle, TListe liste)
        {
            Cle = cle;
            Liste = liste;
        }

        public TCle Cle { get; private set; }

        public TListe Liste { get; private set; }
    }
}
