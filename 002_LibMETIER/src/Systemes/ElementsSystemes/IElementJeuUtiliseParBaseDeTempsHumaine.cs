/*
 * Empty marker interface: implementers gain only a type tag, no members.
 */
namespace LibMETIER.Systemes.ElementsSystemes
{
    public interface IElementJeuUtiliseParBaseDeTempsHumaine { }
}
