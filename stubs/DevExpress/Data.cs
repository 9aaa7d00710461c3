// Stand-in for DevExpress, a commercial UI suite not available here. Holds only what the console's
// code names from DevExpress.Data, DevExpress.Data.Filtering and DevExpress.XtraGrid.

using System.Collections.Generic;

namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        Ascending
    }

    public enum UnboundColumnType
    {
        String
    }
}

namespace DevExpress.Data.Filtering
{
    public abstract class CriteriaOperator
    {
    }

    public enum BinaryOperatorType
    {
        Equal,
        NotEqual,
        Greater,
        GreaterOrEqual,
        Less,
        LessOrEqual
    }

    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator()
        {
        }

        public BinaryOperator(string propertyName, object value)
        {
            LeftOperand = new OperandProperty { PropertyName = propertyName };
            RightOperand = new OperandValue { Value = value };
            OperatorType = BinaryOperatorType.Equal;
        }

        public CriteriaOperator LeftOperand { get; set; }

        public CriteriaOperator RightOperand { get; set; }

        public BinaryOperatorType OperatorType { get; set; }
    }

    public class GroupOperator : CriteriaOperator
    {
        public List<CriteriaOperator> Operands { get; } = new List<CriteriaOperator>();
    }

    public class InOperator : CriteriaOperator
    {
        public CriteriaOperator LeftOperand { get; set; }

        public List<CriteriaOperator> Operands { get; } = new List<CriteriaOperator>();
    }

    public enum FunctionOperatorType
    {
        IsNull,
        IsNullOrEmpty,
        Contains,
        StartsWith,
        EndsWith
    }

    public class FunctionOperator : CriteriaOperator
    {
        public FunctionOperatorType OperatorType { get; set; }

        public List<CriteriaOperator> Operands { get; } = new List<CriteriaOperator>();
    }

    public enum UnaryOperatorType
    {
        Not,
        IsNull
    }

    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperatorType OperatorType { get; set; }

        public CriteriaOperator Operand { get; set; }
    }

    public class OperandProperty : CriteriaOperator
    {
        public string PropertyName { get; set; }
    }

    public class OperandValue : CriteriaOperator
    {
        public object Value { get; set; }
    }
}

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode
    {
        DisplayText,
        Custom
    }
}
