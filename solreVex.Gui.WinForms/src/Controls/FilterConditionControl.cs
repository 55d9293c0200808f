using solreVex.Gui.WinForms.Utils;
using solreVex.Shared.Conditions;
using solreVex.Shared.Entities;

namespace solreVex.Gui.WinForms.Controls
{
    /// <summary>
    /// Erlaubt die Eingabe von Filtereinstellungen
    /// </summary>
    internal class FilterConditionControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Die Wurzel im konstruierten Filter-Baum. Falls vorher eine einfache Bedingung definiert war, wird
        /// sie in eine Zusammengesetzte Bedingung umgewandelt.
        /// </summary>
        public CompositeCondition RootCondition { get; private set; }

        public FilterConditionControl()
        {
            InitializeComponent();
        }

        public void SetModel(DataSource model)
        {
            SuspendLayout();

            // Default for a data source without a filter, or with a condition of any other type:
            // an empty AND group.
            RootCondition = CompositeCondition.And();
            if (model.FilterCondition is CompositeCondition composite)
            {
                RootCondition = composite;
            }
            else if (model.FilterCondition is SimpleCondition condition)
            {
                // A single condition becomes the only member of a new AND group, so the editor
                // always works on a group.
                RootCondition = CompositeCondition.And(condition);
            }

            // The model is changed in place: even without edits it now holds the composite root.
            model.FilterCondition = RootCondition;

            // The control is built from the root just assigned, so its edits reach the model's
            // condition tree.
            var control = ConditionUtils.BuildControl(model.FilterCondition, model);
            control.Location = new System.Drawing.Point(0, 0);
            control.Dock = System.Windows.Forms.DockStyle.Fill;

            // Calling SetModel again replaces the previous editor instead of stacking controls.
            Controls.Clear();
            Controls.Add(control);

            ResumeLayout(true);
        }

        #region Designer

        private System.ComponentModel.IContainer? components = null;


        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // FilterConditionControl
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "FilterConditionControl";
            Size = new System.Drawing.Size(537, 296);
            ResumeLayout(false);
        }

        #endregion
        #endregion
    }
}
