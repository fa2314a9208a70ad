/*
 * Unit tests for how RequiredBoundField fills a grid cell. In an editing cell the first control is
 * a TextBox whose ID is the DataField, and the second is a RequiredFieldValidator. A
 * CompareValidator is added only when NumericType asks for a number. Validators appear only in
 * cells that can be edited in a row that is being edited. A real GridView bound to Demo entities
 * shows the bound value in the edit row's text box and as plain text in the other rows.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Web.UI.WebControls;
using RequiredBoundFieldDemo.Controls;
using RequiredBoundFieldDemo.DataAccess;
using Xunit;

namespace RequiredBoundFieldDemo.Tests
{
    public class RequiredBoundFieldTests
    {
        /// <summary>
        /// Builds one data cell directly, with no grid around it, passing the given row state and
        /// row index 0.
        /// </summary>
        private static DataControlFieldCell Cell(RequiredBoundField field, DataControlRowState rowState)
        {
            DataControlFieldCell cell = new DataControlFieldCell(field);
            field.InitializeCell(cell, DataControlCellType.DataCell, rowState, 0);
            return cell;
        }

        [Theory]
        [InlineData(NumbericFieldType.Undefined, null)]
        [InlineData(NumbericFieldType.Integer, ValidationDataType.Integer)]
        [InlineData(NumbericFieldType.Decimal, ValidationDataType.Double)]
        public void EditCellGetsTheTextBoxAndItsValidators(NumbericFieldType numericType, ValidationDataType? compareType)
        {
            RequiredBoundField field = new RequiredBoundField { DataField = "RequiredInteger", NumericType = numericType, ErrorForeColor = Color.Blue };
            DataControlFieldCell cell = Cell(field, DataControlRowState.Edit);

            Assert.Equal("RequiredInteger", Assert.IsType<TextBox>(cell.Controls[0]).ID);
            RequiredFieldValidator required = Assert.IsType<RequiredFieldValidator>(cell.Controls[1]);
            // The three properties are joined so one assertion checks them all; Color.Blue prints
            // as "Color [Blue]", which shows that ErrorForeColor reaches the validator's
            // ForeColor.
            Assert.Equal("* RequiredInteger Color [Blue]", required.ErrorMessage + " " + required.ControlToValidate + " " + required.ForeColor);
            // For Undefined the expected sequence is empty, meaning no CompareValidator at all;
            // Integer maps to ValidationDataType.Integer and Decimal to Double.
            Assert.Equal(compareType == null ? new string[0] : new[] { compareType + " DataTypeCheck Must be numeric Color [Blue]" },
                cell.Controls.OfType<CompareValidator>().Select(c => c.Type + " " + c.Operator + " " + c.ErrorMessage + " " + c.ForeColor));
        }

        /// <summary>
        /// Alternate | Edit is the state of an odd row being edited; that case expects validators,
        /// so the Edit flag must be found inside combined states and not by equality.
        /// </summary>
        [Theory]
        [InlineData(true, DataControlRowState.Edit, false)]
        [InlineData(false, DataControlRowState.Normal, false)]
        [InlineData(false, DataControlRowState.Alternate | DataControlRowState.Edit, true)]
        public void OnlyEditableCellsOfEditingRowsGetValidators(bool readOnly, DataControlRowState rowState, bool validated)
        {
            RequiredBoundField field = new RequiredBoundField { DataField = "RequiredText", ReadOnly = readOnly, NumericType = NumbericFieldType.Integer };
            Assert.Equal(validated, Cell(field, rowState).Controls.OfType<BaseValidator>().Any());
        }

        [Fact]
        public void GridEditRowTextBoxHoldsTheBoundValueBesideItsValidators()
        {
            // EditIndex 1 puts the second row into edit mode, while row 0 renders its value as
            // cell text.
            GridView grid = new GridView { AutoGenerateColumns = false, EditIndex = 1 };
            grid.Columns.Add(new RequiredBoundField { DataField = "RequiredDecimal", NumericType = NumbericFieldType.Decimal });
            grid.DataSource = new[] { 1.5m, 2.25m }.Select(d => Demo.CreateDemo(1, "Text", 1, d, "tester", DateTime.Now));
            grid.DataBind();

            TableCell cell = grid.Rows[1].Cells[0];
            Assert.Equal("2.25", Assert.IsType<TextBox>(cell.Controls[0]).Text);
            Assert.Equal(2, cell.Controls.OfType<BaseValidator>().Count());
            // 1.5m renders as "1.5" and 2.25m as "2.25", because decimal keeps the scale it was
            // written with.
            Assert.Equal("1.5", grid.Rows[0].Cells[0].Text);
        }
    }
}
