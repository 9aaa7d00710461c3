/*
 * Version-text grid column preset as an unbound string column whose field name is Version.
 */
using System;
using QuabeNix.DevEx;
using DevExpress.Data;

namespace QuabeNix.ZALVOTODeploy.Library
{
    public sealed class ScheduleVersionColumn : GridColumnVersionText
    {
        public ScheduleVersionColumn()
        {
            UnboundType = UnboundColumnType.String;
            FieldName = "Version";
        }
    }
}
