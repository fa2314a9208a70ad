/*
 * Home page that lists Demo rows in a GridView and saves in-place row edits through the entity
 * context.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using RequiredBoundFieldDemo.DataAccess;

namespace RequiredBoundFieldDemo {
	public partial class _Default : System.Web.UI.Page {
		/// <summary>
		/// The data source is set on every request so the edit and cancel handlers can rebind, but
		/// only the first load binds.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e) {
			using (var context = new SampleEntities()) {
				sampleGridView.DataSource = context.Demoes.ToList();
			}

			if (!Page.IsPostBack) {
				sampleGridView.DataBind();
			}
		}

		protected void sampleGridView_RowUpdating(object sender, GridViewUpdateEventArgs e) {
			var selectedId = (int)e.Keys["Id"];
			using (var entities = new SampleEntities()) {
                var demo = entities.Demoes.FirstOrDefault(i => i.Id == selectedId);
				// Values from the grid are converted to each property's type before SaveChanges
				// writes them.
				demo.RequiredText = Convert.ToString(e.NewValues["RequiredText"]);
				demo.RequiredInteger = Convert.ToInt32(e.NewValues["RequiredInteger"]);
				demo.RequiredDecimal = Convert.ToDecimal(e.NewValues["RequiredDecimal"]);
				entities.SaveChanges();
				sampleGridView.DataSource = entities.Demoes.ToList();
				// EditIndex -1 leaves edit mode, and the rebind shows the saved rows.
				sampleGridView.EditIndex = -1;
				sampleGridView.DataBind();
			}
		}

		protected void sampleGridView_RowEditing(object sender, GridViewEditEventArgs e) {
			sampleGridView.EditIndex = e.NewEditIndex;
			sampleGridView.DataBind();
		}

		protected void sampleGridView_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e) {
			sampleGridView.EditIndex = -1;
			sampleGridView.DataBind();
		}
	}
}
