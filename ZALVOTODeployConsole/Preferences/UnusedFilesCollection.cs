/*
 * Fixes the generic TableGridSelectedObjects base to UnusedFileViewModel items, adding no members.
 */
using System.Windows;
using System.Windows.Controls;

namespace QuabeNix.ZALVOTODeploy.Preferences
{
   public class UnusedFilesCollection : DevEx.TableGridSelectedObjects<UnusedFileViewModel>
   {
      public UnusedFilesCollection()
      {
      }
   }
}
