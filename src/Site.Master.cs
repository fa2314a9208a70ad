/*
 * Code-behind for the site master page; its load handler does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RequiredBoundFieldDemo
{
  public partial class SiteMaster : MasterPage {
    protected void Page_Load(object sender, EventArgs e) {
    }
  }
}
