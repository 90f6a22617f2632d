/*
 * Holds Coupe_SVC, a class with no members.
 */
namespace LibSVC.Competitions.Clubs
{
  public class Coupe_SVC
  {
  }
}
