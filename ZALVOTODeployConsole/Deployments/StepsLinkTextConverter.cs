using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace QuabeNix.ZALVOTODeploy.Deployments
{
    internal class StepsLinkTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A true parameter asks for the long tooltip text; otherwise the short link text is
            // returned.
            var longText = parameter.Reflect().AsBool();
            // In long mode this starts as null, so the explanatory messages below can fill it in.
            object notSameText = longText ? null : "(varies)";
            // Expected order: [0] item, [1] target count, [2] selected count, [3] targets. With
            // fewer values, short mode gives "(varies)" and long mode gives null.
            if(values.Length < 4) { return notSameText; }
            // A count that is not a boxed int counts as 0.
            var targetCount = values[1] as int? ?? 0;
            var selectedCount = values[2] as int? ?? 0;
            if(selectedCount == 1 && targetCount > 0)
            {
                if(values[3] is TargetsViewModel targets)
                {
                    // Start with parent, then check all of its children are the same step
                    // If so, clone parent step to target if needed
                    var parent = targets.OfType<TargetPackageComputerViewModel>().FirstOrDefault();
                    var parentStep = parent?.StartStep;
                    if(values[0] is TargetPackageComputerViewModel item && targets.OfType<TargetPackageComputerViewModel>().All(i => i.StartStep == parentStep))
                    {
                        // This acts like a converter.Convert and converter.ConvertBack rolled into one, where the item is the target, and the parent is the source.
                        if(item.StartStep != parentStep)
                        {
                            item.SetPackage(parent?.PackageId, parentStep, parent?.Parents);
                        }
                        notSameText = longText ? parent?.ToolTip : parent?.StartStepDisplay;
                    }
                }
            }

            // The single-package message takes priority when both conditions fail.
            if(longText && notSameText == null && selectedCount != 1)
            {
                notSameText = "This feature is only available when deploying a single package";
            }
            else if(longText && notSameText == null && targetCount == 0)
            {
                notSameText = "At least one target is required";
            }

            return notSameText;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
