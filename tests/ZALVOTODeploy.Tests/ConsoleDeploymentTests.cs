using System;
using DevExpress.Data.Filtering;
using QuabeNix.ZALVOTODeploy.Deployments;
using Xunit;

namespace ZALVOTODeploy.Tests
{
    public class ConsoleDeploymentTests
    {
        [Fact]
        public void TheHistoryFilterTranslatesTheGridsColumnFilters()
        {
            var status = new InOperator { LeftOperand = new OperandProperty { PropertyName = "RowData.Row.Status" } };
            status.Operands.Add(new OperandValue { Value = "Failed" });
            status.Operands.Add(new OperandValue { Value = "Running" });
            var name = new FunctionOperator { OperatorType = FunctionOperatorType.Contains };
            name.Operands.Add(new OperandProperty { PropertyName = "PackageName" });
            name.Operands.Add(new OperandValue { Value = "%Zip%" });
            var folderIsNull = new FunctionOperator { OperatorType = FunctionOperatorType.IsNull };
            folderIsNull.Operands.Add(new OperandProperty { PropertyName = "FolderPath" });
            var criteria = new GroupOperator();
            criteria.Operands.Add(status);
            criteria.Operands.Add(name);
            criteria.Operands.Add(new BinaryOperator("ComputerCounts.Failed", 2) { OperatorType = BinaryOperatorType.Greater });
            criteria.Operands.Add(new BinaryOperator("Created", new DateTime(2026, 12, 1)) { OperatorType = BinaryOperatorType.GreaterOrEqual });
            criteria.Operands.Add(new UnaryOperator { OperatorType = UnaryOperatorType.Not, Operand = folderIsNull });
            criteria.Operands.Add(new BinaryOperator("DeployConsole", string.Empty));

            var filter = DeploymentHistoryFilterTranslator.Translate(criteria);

            Assert.Equal(new[] { "Failed", "Running" }, filter.Statuses);
            Assert.Equal("Zip", filter.PackageNameLike);
            Assert.Equal(3, filter.FailedCountMin);
            Assert.Null(filter.FailedCountMax);
            Assert.Equal(new DateTime(2026, 12, 1), filter.CreatedFrom);
            Assert.Null(filter.CreatedTo);
            Assert.True(filter.FoldersExcludeBlanks);
            Assert.False(filter.FoldersIncludeBlanks);
            Assert.True(filter.DeployConsolesIncludeBlanks);
            Assert.Empty(DeploymentHistoryFilterTranslator.Translate(null).Statuses);
        }
    }
}
