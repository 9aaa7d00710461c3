/*
 * Walks a DevExpress criteria tree from a grid filter and folds each recognized condition into one
 * DeploymentHistoryFilter. Translate starts the recursive Apply, which descends through group
 * operands and hands each leaf operator to a handler chosen by its kind. Each handler resolves the
 * field with GetPropertyName, which strips the row path prefix, and reads the constant with
 * GetValue; a condition on an unknown field or with an unsupported operator is dropped without
 * error. Blank checks (null, empty string, IsNull forms and their negations) become include or
 * exclude flags, but only for the folder and deploy console fields. All handlers write into the
 * same filter, so list values accumulate while a later condition overwrites a date bound, count
 * bound or like text set by an earlier one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DateTime = System.DateTime;

namespace QuabeNix.ZALVOTODeploy.Deployments;

/// <summary>
///     Translates grid column filter criteria into a <see cref="DeploymentHistoryFilter" />.
///     A grid row data field path (RowData.Row.X) is read as the field X.
/// </summary>
internal static class DeploymentHistoryFilterTranslator
{
    /// <summary>
    /// Field names as they look after GetPropertyName removes RowPathPrefix; the switches compare
    /// them exactly, so any other spelling matches no case.
    /// </summary>
    private const string StatusField = "Status";
    private const string PackageNameField = "PackageName";
    private const string CreatedField = "Created";
    /// <summary>
    /// Dotted paths name nested count properties and are matched as whole strings, not split on the
    /// dot.
    /// </summary>
    private const string TargetCountField = "ComputerCounts.Count";
    private const string FailedCountField = "ComputerCounts.Failed";
    private const string SuccessfulCountField = "ComputerCounts.Successful";
    private const string PrioritizedCountField = "ComputerCounts.PrioritizedDisplay";
    private const string FolderField = "FolderPath";
    private const string DeployConsoleField = "DeployConsole";
    private const string DeployConsoleUserField = "DeployConsoleUserDisplay";
    private const string RowPathPrefix = "RowData.Row.";

    /// <summary>
    /// A null criteria returns a freshly constructed filter with nothing applied.
    /// </summary>
    public static DeploymentHistoryFilter Translate(CriteriaOperator criteria)
    {
        var filter = new DeploymentHistoryFilter();
        if (criteria != null)
            Apply(criteria, filter);

        return filter;
    }

    private static void Apply(CriteriaOperator op, DeploymentHistoryFilter filter)
    {
        // Any operator kind not listed here is ignored along with everything beneath it.
        switch (op)
        {
            // The group's operator type is never checked, so the operands of an OR group are
            // applied exactly like those of an AND group.
            case GroupOperator group:
                foreach (var operand in group.Operands)
                    Apply(operand, filter);

                break;
            case InOperator inOp:
                ApplyIn(inOp, filter);
                break;
            case BinaryOperator binary:
                ApplyBinary(binary, filter);
                break;
            case FunctionOperator func:
                ApplyFunction(func, filter);
                break;
            case UnaryOperator unary:
                ApplyUnary(unary, filter);
                break;
        }
    }

    /// <summary>
    /// For example, FolderPath In (null, "A", "B") sets FoldersIncludeBlanks and appends "A" and
    /// "B" to FoldersIn.
    /// </summary>
    private static void ApplyIn(InOperator inOp, DeploymentHistoryFilter filter)
    {
        var field = GetPropertyName(inOp.LeftOperand);
        if (field == null)
            return;

        // An operand that is not a constant yields null from GetValue and is therefore counted as
        // a blank entry.
        var values = inOp.Operands.Select(GetValue).ToList();
        if (values.Any(IsBlankValue))
            SetIncludeBlanks(field, filter);

        // Values are kept as strings, so a count of 5 is added to a count list as "5".
        var included = values.Where(v => !IsBlankValue(v)).Select(v => v.ToString()!).ToList();
        if (included.Count == 0)
            return;

        switch (field)
        {
            case StatusField:
                filter.Statuses.AddRange(included);
                break;
            case PackageNameField:
                filter.PackageNamesIn.AddRange(included);
                break;
            case TargetCountField:
                filter.TargetCountIn.AddRange(included);
                break;
            case FailedCountField:
                filter.FailedCountIn.AddRange(included);
                break;
            case SuccessfulCountField:
                filter.SuccessfulCountIn.AddRange(included);
                break;
            case PrioritizedCountField:
                filter.PrioritizedCountIn.AddRange(included);
                break;
            case FolderField:
                filter.FoldersIn.AddRange(included);
                break;
            case DeployConsoleField:
                filter.DeployConsolesIn.AddRange(included);
                break;
            case DeployConsoleUserField:
                filter.DeployConsoleUsersIn.AddRange(included);
                break;
        }
    }

    private static void ApplyBinary(BinaryOperator binary, DeploymentHistoryFilter filter)
    {
        // The property may stand on either side of the comparison; the value is then taken from
        // the right side first, falling back to the left.
        var field = GetPropertyName(binary.LeftOperand) ?? GetPropertyName(binary.RightOperand);
        if (field == null)
            return;

        var value = GetValue(binary.RightOperand) ?? GetValue(binary.LeftOperand);
        // Equal to a blank means include blanks, NotEqual means exclude them, and any other
        // comparison against a blank is dropped.
        if (IsBlankValue(value))
        {
            if (binary.OperatorType == BinaryOperatorType.Equal)
                SetIncludeBlanks(field, filter);
            else if (binary.OperatorType == BinaryOperatorType.NotEqual)
                SetExcludeBlanks(field, filter);

            return;
        }

        switch (field)
        {
            // The when guards make a non-equality operator or a non-string value match no case, so
            // such a condition is skipped.
            case PackageNameField when binary.OperatorType == BinaryOperatorType.Equal
                                       && value is string packageName:
                filter.PackageNamesIn.Add(packageName);
                break;
            // Greater and GreaterOrEqual both put the same date into CreatedFrom, and Less and
            // LessOrEqual into CreatedTo; Equal sets both bounds to that one date.
            case CreatedField when value is DateTime date:
                switch (binary.OperatorType)
                {
                    case BinaryOperatorType.GreaterOrEqual:
                    case BinaryOperatorType.Greater:
                        filter.CreatedFrom = date;
                        break;
                    case BinaryOperatorType.LessOrEqual:
                    case BinaryOperatorType.Less:
                        filter.CreatedTo = date;
                        break;
                    case BinaryOperatorType.Equal:
                        filter.CreatedFrom = date;
                        filter.CreatedTo = date;
                        break;
                }

                break;
            case TargetCountField:
            case FailedCountField:
            case SuccessfulCountField:
            case PrioritizedCountField:
                ApplyCountBinary(field, binary.OperatorType, value, filter);
                break;
            case FolderField when binary.OperatorType == BinaryOperatorType.Equal
                                  && value is string path:
                filter.FoldersIn.Add(path);
                break;
            case DeployConsoleField when binary.OperatorType == BinaryOperatorType.Equal
                                         && value is string console:
                filter.DeployConsolesIn.Add(console);
                break;
            case DeployConsoleUserField when binary.OperatorType == BinaryOperatorType.Equal
                                             && value is string user:
                filter.DeployConsoleUsersIn.Add(user);
                break;
        }
    }

    /// <summary>
    /// IsNull and IsNullOrEmpty on a field become include-blanks; the text functions only affect
    /// the package name.
    /// </summary>
    private static void ApplyFunction(FunctionOperator func, DeploymentHistoryFilter filter)
    {
        if (func.OperatorType == FunctionOperatorType.IsNull || func.OperatorType == FunctionOperatorType.IsNullOrEmpty)
        {
            var field = GetPropertyName(func.Operands.ElementAtOrDefault(0));
            if (field != null)
                SetIncludeBlanks(field, filter);

            return;
        }

        if (func.OperatorType != FunctionOperatorType.Contains
            && func.OperatorType != FunctionOperatorType.StartsWith
            && func.OperatorType != FunctionOperatorType.EndsWith)
        {
            return;
        }

        var operands = func.Operands;
        var propertyName = GetPropertyName(operands.ElementAtOrDefault(0));
        var text = GetValue(operands.ElementAtOrDefault(1)) as string;
        if (propertyName == null || text == null)
            return;

        // Contains, StartsWith and EndsWith all store the same trimmed text, so "%abc%" becomes
        // PackageNameLike "abc" whichever function was used.
        var value = StripWildcards(text);
        if (propertyName == PackageNameField)
            filter.PackageNameLike = value;
    }

    /// <summary>
    /// Not is understood only when it wraps an IsNull unary or an IsNull or IsNullOrEmpty function;
    /// any other negated condition is dropped.
    /// </summary>
    private static void ApplyUnary(UnaryOperator unary, DeploymentHistoryFilter filter)
    {
        switch (unary.OperatorType)
        {
            case UnaryOperatorType.Not:
            {
                string? field = null;
                if (unary.Operand is UnaryOperator { OperatorType: UnaryOperatorType.IsNull } nullCheck)
                    field = GetPropertyName(nullCheck.Operand);
                else if (unary.Operand is FunctionOperator
                         {
                             OperatorType: FunctionOperatorType.IsNull or FunctionOperatorType.IsNullOrEmpty
                         } nullFunc)
                    field = GetPropertyName(nullFunc.Operands.ElementAtOrDefault(0));

                if (field != null)
                    SetExcludeBlanks(field, filter);

                break;
            }
            case UnaryOperatorType.IsNull:
            {
                var field = GetPropertyName(unary.Operand);
                if (field != null)
                    SetIncludeBlanks(field, filter);

                break;
            }
        }
    }

    /// <summary>
    /// Only the folder, deploy console and deploy console user fields carry blank flags; blank
    /// conditions on other fields change nothing.
    /// </summary>
    private static void SetIncludeBlanks(string field, DeploymentHistoryFilter filter)
    {
        switch (field)
        {
            case FolderField:
                filter.FoldersIncludeBlanks = true;
                break;
            case DeployConsoleField:
                filter.DeployConsolesIncludeBlanks = true;
                break;
            case DeployConsoleUserField:
                filter.DeployConsoleUsersIncludeBlanks = true;
                break;
        }
    }

    private static void SetExcludeBlanks(string field, DeploymentHistoryFilter filter)
    {
        switch (field)
        {
            case FolderField:
                filter.FoldersExcludeBlanks = true;
                break;
            case DeployConsoleField:
                filter.DeployConsolesExcludeBlanks = true;
                break;
            case DeployConsoleUserField:
                filter.DeployConsoleUsersExcludeBlanks = true;
                break;
        }
    }

    /// <summary>
    /// A whitespace-only string is not treated as blank.
    /// </summary>
    private static bool IsBlankValue(object? value)
    {
        return value == null || value as string == string.Empty;
    }

    /// <summary>
    /// Count comparisons become inclusive whole-number bounds on the matching Min and Max
    /// properties.
    /// </summary>
    private static void ApplyCountBinary(string field, BinaryOperatorType type, object value,
        DeploymentHistoryFilter filter)
    {
        long count;
        try
        {
            // A value that cannot be converted, such as non-numeric text or one out of the long
            // range, throws here and the condition is dropped.
            count = Convert.ToInt64(value);
        }
        catch
        {
            return;
        }

        long? min = null;
        long? max = null;
        switch (type)
        {
            case BinaryOperatorType.Equal:
                min = count;
                max = count;
                break;
            case BinaryOperatorType.Greater:
                // Counts are whole numbers, so a strict bound moves by one: Failed > 3 gives
                // FailedCountMin 4, and Failed < 3 gives FailedCountMax 2.
                min = count + 1;
                break;
            case BinaryOperatorType.GreaterOrEqual:
                min = count;
                break;
            case BinaryOperatorType.Less:
                max = count - 1;
                break;
            case BinaryOperatorType.LessOrEqual:
                max = count;
                break;
            default:
                // NotEqual and other operators leave the filter unchanged.
                return;
        }

        // Only bounds that were set are assigned, so Count >= 2 followed by Count <= 5 leaves min
        // 2 and max 5, while Equal sets both.
        switch (field)
        {
            case TargetCountField:
                if (min.HasValue)
                    filter.TargetCountMin = min;
                if (max.HasValue)
                    filter.TargetCountMax = max;
                break;
            case FailedCountField:
                if (min.HasValue)
                    filter.FailedCountMin = min;
                if (max.HasValue)
                    filter.FailedCountMax = max;
                break;
            case SuccessfulCountField:
                if (min.HasValue)
                    filter.SuccessfulCountMin = min;
                if (max.HasValue)
                    filter.SuccessfulCountMax = max;
                break;
            case PrioritizedCountField:
                if (min.HasValue)
                    filter.PrioritizedCountMin = min;
                if (max.HasValue)
                    filter.PrioritizedCountMax = max;
                break;
        }
    }

    /// <summary>
    /// A non-property operand gives null; a name without the prefix is returned as is, and
    /// "RowData.Row.Status" becomes "Status".
    /// </summary>
    private static string? GetPropertyName(CriteriaOperator? op)
    {
        var name = (op as OperandProperty)?.PropertyName;
        if (name != null && name.StartsWith(RowPathPrefix, StringComparison.Ordinal))
            name = name.Substring(RowPathPrefix.Length);

        return name;
    }

    /// <summary>
    /// Returns null for any operand that is not a constant, which callers then treat as blank.
    /// </summary>
    private static object? GetValue(CriteriaOperator? op)
    {
        return (op as OperandValue)?.Value;
    }

    /// <summary>
    /// Trim removes only leading and trailing percent signs; percent signs inside the text and
    /// other characters are kept.
    /// </summary>
    private static string? StripWildcards(string? value)
    {
        return value?.Trim('%');
    }
}
