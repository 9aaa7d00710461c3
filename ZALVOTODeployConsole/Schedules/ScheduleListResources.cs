/*
 * Loads one XAML resource dictionary from the console assembly and exposes seven of its templates
 * as static read-only properties. The static constructor fills every field on first use of the
 * class, so columns that read a template in their Loaded handler trigger the dictionary load at
 * that point rather than at construction. Each entry is cast to its declared template type; an
 * entry of another type throws in the static constructor, and a missing key yields a null
 * template.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace QuabeNix.ZALVOTODeploy.Schedules
{
    [PublicAPI]
    public class ScheduleListResources
    {
        private static readonly DataTemplate     _schedulePackageDetailsGridColumnCellTemplate;
        private static readonly ControlTemplate  __ScheduleIdColumn_ControlTemplate;
        private static readonly DataTemplate     _scheduleIdColumn_CellTemplate;
        private static readonly DataTemplate     _scheduleEnabledColumn_CellTemplate;
        private static readonly DataTemplate     _scheduleNextRunColumn_CellTemplate;
        private static readonly DataTemplate     _scheduleLastRunColumn_CellTemplate;
        private static readonly ControlTemplate  _scheduleLastErrorMessageColumn_DisplayTemplate;

        public static DataTemplate SchedulePackageDetailsGridColumnCellTemplate
        {
            get { return _schedulePackageDetailsGridColumnCellTemplate; }
        }

        public static ControlTemplate _ScheduleIdColumn_ControlTemplate
        {
            get { return __ScheduleIdColumn_ControlTemplate; }
        }

        public static DataTemplate ScheduleIdColumn_CellTemplate
        {
            get { return _scheduleIdColumn_CellTemplate; }
        }

        public static DataTemplate ScheduleEnabledColumn_CellTemplate
        {
            get { return _scheduleEnabledColumn_CellTemplate; }
        }

        public static DataTemplate ScheduleNextRunColumn_CellTemplate
        {
            get { return _scheduleNextRunColumn_CellTemplate; }
        }

        public static DataTemplate ScheduleLastRunColumn_CellTemplate
        {
            get { return _scheduleLastRunColumn_CellTemplate; }
        }

        public static ControlTemplate ScheduleLastErrorMessageColumn_DisplayTemplate
        {
            get { return _scheduleLastErrorMessageColumn_DisplayTemplate; }
        }

        static ScheduleListResources()
        {
            // Pack URI to the XAML component inside the console assembly; the resource keys below
            // must match that file's x:Key values exactly.
            var uri = new Uri( "pack://application:,,,/ZALVOTODeployConsole;component/Schedules/_ScheduleList/ScheduleListResources.xaml", UriKind.RelativeOrAbsolute );
            // Setting Source loads and parses the dictionary immediately, once for the lifetime of
            // the class.
            var resources = new ResourceDictionary { Source = uri };

            _schedulePackageDetailsGridColumnCellTemplate = (DataTemplate)resources[ "SchedulePackageDetailsGridColumnCellTemplate" ];
            __ScheduleIdColumn_ControlTemplate            = (ControlTemplate)resources[ "_ScheduleIdColumn_ControlTemplate" ];
            _scheduleIdColumn_CellTemplate                = (DataTemplate)resources[ "ScheduleIdColumn_CellTemplate" ];
            _scheduleEnabledColumn_CellTemplate           = (DataTemplate)resources[ "ScheduleEnabledColumn_CellTemplate" ];
            _scheduleNextRunColumn_CellTemplate           = (DataTemplate)resources[ "ScheduleNextRunColumn_CellTemplate" ];
            _scheduleLastRunColumn_CellTemplate           = (DataTemplate)resources[ "ScheduleLastRunColumn_CellTemplate" ];
            _scheduleLastErrorMessageColumn_DisplayTemplate = (ControlTemplate)resources[ "ScheduleLastErrorMessageColumn_DisplayTemplate" ];
        }
    }
}
