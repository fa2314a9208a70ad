/*
 * A GridView bound column that adds validators to the edit TextBox of a writable field. It always
 * adds a required-value validator, and adds a data-type compare validator when NumericType is
 * Integer or Decimal. Both settings live in ViewState so they survive postbacks, and changing
 * either calls OnFieldChanged. InitializeDataCell lets the base put the TextBox first in the cell
 * and then appends the validators, and OnDataBindField relies on that order to hand the TextBox to
 * the base.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;

namespace RequiredBoundFieldDemo.Controls
{
    /// <summary>
    /// Chooses which data-type check, if any, is added to edit cells; Undefined adds none.
    /// </summary>
    public enum NumbericFieldType
    {
        Undefined,
        Integer,
        Decimal
    }

    public class RequiredBoundField : BoundField
    {
        #region Private Const

        private const string NumericOnlyString = "NumericOnly";
        private const string ErrorForeColorString = "ErrorForeColor";
        private const string RequiredFieldErrorText = "*";
        private const string NumericOnlyMessage = "Must be numeric";

        #endregion

        #region Public Props

        /// <summary>
        /// Colour of both validators' messages, read from ViewState on each get and falling back to
        /// red when never set.
        /// </summary>
        public virtual System.Drawing.Color ErrorForeColor
        {
            get
            {
                object errorForeColor = this.ViewState[ErrorForeColorString];
                if (errorForeColor != null)
                {
                    return (Color)errorForeColor;
                }

                return Color.Red;
            }
            set
            {
                this.ViewState[ErrorForeColorString] = value;
                OnFieldChanged();
            }
        }

        /// <summary>
        /// Stored in ViewState under the NumericOnly key; when unset it reads as Undefined, so only
        /// the required check runs.
        /// </summary>
        public virtual NumbericFieldType NumericType
        {
            get
            {
                object numericOnly = this.ViewState[NumericOnlyString];

                if (numericOnly != null)
                {
                    return (NumbericFieldType)numericOnly;
                }

                return NumbericFieldType.Undefined;
            }
            set
            {
                this.ViewState[NumericOnlyString] = value;
                OnFieldChanged();
            }
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Lets the framework build a field of this type, not a plain BoundField, when the field is
        /// cloned.
        /// </summary>
        protected override DataControlField CreateField()
        {
            return new RequiredBoundField();
        }

        protected override void InitializeDataCell(DataControlFieldCell cell, DataControlRowState rowState)
        {
            //should be here, otherwise on post would see it as no postback data
            base.InitializeDataCell(cell, rowState);

            // Masking with Edit gives zero (Normal) for any row not being edited: Alternate|Edit
            // gives Edit, but Insert alone gives Normal, so insert rows get no validators.
            DataControlRowState editingFlag = rowState & DataControlRowState.Edit;
            if (!ReadOnly && editingFlag != DataControlRowState.Normal)
            {
                TextBox textbox = cell.Controls[0] as TextBox;

                // The TextBox takes the DataField name as its ID so both validators can find it
                // through ControlToValidate.
                textbox.ID = this.DataField;

                RequiredFieldValidator requiredError = new RequiredFieldValidator();
                requiredError.ControlToValidate = this.DataField;
                requiredError.ErrorMessage = RequiredFieldErrorText;
                requiredError.ForeColor = ErrorForeColor;
                cell.Controls.Add(requiredError);

                if (this.NumericType != NumbericFieldType.Undefined)
                {
                    CompareValidator numberTypeError = new CompareValidator();
                    numberTypeError.ControlToValidate = DataField;
                    numberTypeError.ErrorMessage = NumericOnlyMessage;
                    numberTypeError.ForeColor = ErrorForeColor;
                    numberTypeError.Operator = ValidationCompareOperator.DataTypeCheck;
                    // DataTypeCheck only tests whether the text converts. With Integer, 12 passes
                    // and 1.5 fails; Decimal maps to Double, so 1.5 passes.
                    switch (NumericType)
                    {
                        case NumbericFieldType.Integer:
                            numberTypeError.Type = ValidationDataType.Integer;
                            break;
                        case NumbericFieldType.Decimal:
                            numberTypeError.Type = ValidationDataType.Double;
                            break;

                    }
                    cell.Controls.Add(numberTypeError);
                }
            }
        }

        /// <summary>
        /// Mono's BoundField fills the edit TextBox only when it is alone in the cell; with the
        /// validators beside it, the TextBox itself is handed to the base to be filled.
        /// </summary>
        protected override void OnDataBindField(object sender, EventArgs e)
        {
            Control cell = (Control)sender;
            if (cell.Controls.Count > 1 && cell.Controls[0] is TextBox)
            {
                sender = cell.Controls[0];
            }
            base.OnDataBindField(sender, e);
        }
        #endregion
    }

}
