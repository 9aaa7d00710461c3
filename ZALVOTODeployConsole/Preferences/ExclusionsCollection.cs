/*
 * Fixes the generic TableGridSelectedObjects base to ExclusionViewModel items, adding no members.
 */
using System.Windows;
using System.Windows.Controls;

namespace QuabeNix.ZALVOTODeploy.Preferences
{
   public class ExclusionsCollection : DevEx.TableGridSelectedObjects<ExclusionViewModel>
   {
      public ExclusionsCollection()
      {
      }
   }
}
